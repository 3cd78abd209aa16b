/*
 * Sets the text shown by a UI Text element to the string passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionText : MonoBehaviour {
    
    public Text missionText;
    	
	public void SetText(string t)
	{
		missionText.text = t;
	}
}
