/*
 * Shakes a camera transform for a set duration. Other code calls SetShake on the static instance,
 * and Update jitters the local X and Z position every frame until the time runs out, then sets
 * those two axes back to zero. Y is never changed.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;
    public Transform shakeCamera;
    private float _shakeTime;
    private bool _isShake;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    private Vector2 _newPosition = Vector2.zero;
    void Awake()
    {
        instance = this;
        if(shakeCamera == null)
        {
            shakeCamera = Camera.main.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(_isShake)
        {
            if(_shakeTime > 0)
            {
                _newPosition = Random.insideUnitCircle * shakeAmount;
                shakeCamera.localPosition = new Vector3(_newPosition.x, shakeCamera.localPosition.y, _newPosition.y);
                // decreaseFactor scales how fast the time drains: a duration of 1 with a factor of
                // 2 shakes for about 0.5 seconds.
                _shakeTime -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                _isShake = false;
                shakeCamera.localPosition = new Vector3(0, shakeCamera.localPosition.y, 0);
            }
        }
    }

    /// <summary>
    /// A call during a shake replaces the remaining time rather than adding to it.
    /// </summary>
    public void SetShake(float duration)
    {
        _isShake = true;
        _shakeTime = duration;
    }
}
