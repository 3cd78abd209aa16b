using UnityEngine;

/// <summary>
/// Overlay (prefab models/UI/WaitingForCallback) that blocks the lobby while a request to the
/// upgrade server waits for its reply. TechUpdateManager keeps one and closes it on every server
/// reply; if no reply comes within waitTime seconds it closes itself.
/// </summary>
public class WaitingForCallback : MonoBehaviour
{
    public GameObject loadingIcon;
    public float waitTime = 10f;

    private bool _isWaiting;
    private float _currentTime;

    public WaitingForCallback()
    { }

    /// <summary>
    /// Shows the overlay and starts the time-up count again. isShow false keeps the loading icon
    /// hidden, for screens that show their own loading display (UITechTree.ShowTechAllPanel).
    /// </summary>
    public void SetTimeUp(bool isShow)
    {
        gameObject.SetActive(true);
        loadingIcon.SetActive(isShow);
        _currentTime = 0f;
        _isWaiting = true;
    }

    void Update()
    {
        if (_isWaiting)
        {
            if (_currentTime >= waitTime)
            {
                CloseSelf();
            }
            else
            {
                _currentTime += Time.deltaTime;
            }
        }
    }

    public void CloseSelf()
    {
        _isWaiting = false;
        gameObject.SetActive(false);
    }
}
