/*
 * Displays one top-up offer row. The shared number argument is shown as the price, and the button
 * reports the item key with 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopUpItem : ItemBasis {

    public Text itemName;
	public Text itemMoney;
	public Text itemDescribe;
	public Button TopUpButton;	

	private string key;
	private string Name;
	private int Money;
	private string Describe;

	public override void setInitialize(string key, string Name, int number,int maxNumber,string Describe, CallBack callback)
	{
		setAttribute (key, Name, number,maxNumber,Describe);
		TopUpButton.onClick.AddListener (	() => {
			callback (this.key, 1);
		}
		);
	}
	
	public override void setAttribute(string key, string Name, int number,int maxNumber,string Describe)
	{
		this.key = key;
		this.Name = Name;
		// The number parameter becomes Money and is shown through ToString, so 300 shows as 300.
		this.Money = number;
		this.Describe = Describe;
		itemName.text = this.Name;
		itemMoney.text = this.Money.ToString();
		itemDescribe.text = this.Describe;
	}
	
	public override void setButtonDisable(bool isEnable){
		TopUpButton.interactable = isEnable;
	}
}
