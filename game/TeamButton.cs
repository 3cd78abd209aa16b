/*
 * A team selection button that tints gray while its team is selected and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamButton : MonoBehaviour
{
    public teamControl teamController = null;
	private Button _myButton;

    void Start ()
    {
		_myButton = GetComponent<Button>();
		if (transform.parent != null)
		{
			// Widens both the parent and the grandparent by 53 for each button. OnDestroy
			// subtracts the same amount, so the lists shrink back when the button is removed.
			transform.parent.GetComponent<RectTransform>().sizeDelta += new Vector2(53f, 0f);
			transform.parent.parent.GetComponent<RectTransform>().sizeDelta += new Vector2(53f, 0f);
		}
	}

    void Update()
    {
        if (teamController != null)
        {
            if ( teamController.IsSelected)
            {
				_myButton.image.color = Color.gray;
			}
            else
            {
				_myButton.image.color = Color.white;
			}
        }
    }

	void OnDestroy () 
	{
		if (transform.parent != null)
		{
			transform.parent.GetComponent<RectTransform>().sizeDelta -= new Vector2(53f, 0f);
			transform.parent.parent.GetComponent<RectTransform>().sizeDelta -= new Vector2(53f, 0f);
		}
	}
}
