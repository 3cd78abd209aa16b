/*
 * Displays one server row and shows a localized load label chosen from the player count. When the
 * join button is pressed, the handler reports the server's key and name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerItem : ItemBasis 
{
	public Text numberText;
	public Text roomName;
	public Button JoinButton;
	public Text JoinButtonText;

	private string key;
	private string Name;
	private int number;
	
	public override void setInitialize(string key, string Name, int number,int maxNumber,string Describe, CallBack callback)
	{
		JoinButtonText.text = multiLanguageText.instance.Get("MENU_JOIN");
		setAttribute (key, Name, number,maxNumber,Describe);
		JoinButton.onClick.AddListener (	() => {
			callback (this.key,this.Name);
		}
		);
	}
	
	public override void setAttribute(string key, string Name, int number,int maxNumber,string Describe)
	{
		this.key = key;
		this.Name = Name;
		this.number = number;
		roomName.text = this.Name;
		// Thresholds are checked in order: 120 gives PROMPT_WELL, 160 gives PROMPT_BUSY and 190
		// gives PROMPT_FILL. At 200 or more no branch matches, and numberText keeps its previous
		// text.
		if (this.number < 150) {
			numberText.text = string.Format ("<color=#99CC66>" + multiLanguageText.instance.Get ("PROMPT_WELL") + "</color>");
		} else if (this.number  < 185) {
			numberText.text = string.Format ("<color=#FF6600>" + multiLanguageText.instance.Get ("PROMPT_BUSY") + "</color>");
		} else if (this.number  < 200) {
			numberText.text = string.Format ("<color=#FF0033>" + multiLanguageText.instance.Get ("PROMPT_FILL") + "</color>");
		}
		
	}
	
	public override void setButtonDisable(bool isEnable){
		JoinButton.interactable = isEnable;
	}
}
