/*
 * Displays one fighting-room row in a list. setInitialize sets the localized join label, fills the
 * row through setAttribute and attaches a join listener. setAttribute can be called again later to
 * refresh occupancy. The join handler reads the key field at click time, so a later setAttribute
 * changes which key is reported.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightingRoomItem : ItemBasis {

	public Text numberText;
	public Text roomName;
	public Text explainText;
	public Button JoinButton;
	public Text JoinButtonText;

	private string key;
	private string Name;
	private int number;
	
	public override void setInitialize(string key, string Name, int number,int maxNumber,string Describe, CallBack callback)
	{
		JoinButtonText.text = multiLanguageText.instance.Get("MENU_JOIN");
		setAttribute (key, Name, number,maxNumber,Describe);
		// Passes 0 as the second argument, where ServerItem passes the name and TopUpItem passes
		// 1.
		JoinButton.onClick.AddListener (	() => {
			callback (this.key, 0);
		}
		);
	}
	
	public override void setAttribute(string key, string Name, int number,int maxNumber,string Describe)
	{
		this.key = key;
		this.Name = Name;
		this.number = number;
		roomName.text = this.Name;

		// This handles maxNumber values the switch has no case for; for 2, 4 and 6 the cases below
		// set the same state again.
		if (number == maxNumber) {
			JoinButton.interactable = false;
		} else {
			JoinButton.interactable = true;
		}

		// Team size is half of maxNumber, so 4 gives 2V2. With number 3 the row shows 3/4 and
		// stays joinable; with 4 it shows the busy text and joining is disabled. Other sizes leave
		// explainText and numberText unchanged.
		switch(maxNumber){
		case 2:
			explainText.text="1V1";
			if(number == maxNumber ){
				JoinButton.interactable = false;
				numberText.text = string.Format ("<color=#FF0033>"+multiLanguageText.instance.Get("PROMPT_BUSY")+"</color>");
			}else{
				JoinButton.interactable = true;
				numberText.text = string.Format ("<color=#99CC66>{0}/2</color>",number);
			}
			break;
		case 4:
			explainText.text="2V2";
			if(number == maxNumber){
				JoinButton.interactable = false;
				numberText.text = string.Format ("<color=#FF0033>"+multiLanguageText.instance.Get("PROMPT_BUSY")+"</color>");
			}else{
				JoinButton.interactable = true;
				numberText.text = string.Format ("<color=#99CC66>{0}/4</color>",number);
			}
			break;
		case 6:
			explainText.text="3V3";
			if(number == maxNumber){
				JoinButton.interactable = false;
				numberText.text = string.Format ("<color=#FF0033>"+multiLanguageText.instance.Get("PROMPT_BUSY")+"</color>");
			}else{
				JoinButton.interactable = true;
				numberText.text = string.Format ("<color=#99CC66>{0}/6</color>",number);
			}
			break;
		default:
			break;
		}
	}

	public override void setButtonDisable(bool isEnable){
		JoinButton.interactable = isEnable;
	}
}
