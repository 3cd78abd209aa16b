/*
 * Displays one seat in a room. An empty seat ("Waiting") shows a join button that reports the seat
 * location, while a locked seat or a player name hides the button. A star marks the room owner.
 * Update runs two animations: a red stroke blink started by gridFlash and a repeating radial fill
 * on the star.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserItem : MonoBehaviour {

	public Text userName;

	public Image userColor;

	public Button JoinButton;

	public Text JoinButtonText;

	public Image strokeImg;

	public Image starImage;

	public GameObject ReadyImage;

	private string Name;
	private int location;
	private float timer;
	private int flashingNumber;
	private bool isFlash;

	private float maxTimer = 0.25f;
	private int maxFlashingNumber = 6;

	public void setButtonDisable(bool isEnable){
		JoinButton.interactable = isEnable;
	}

	public void setInitialize(string Name,int location, string homeowners, Callback callback){ 
		JoinButtonText.text = JoinButtonText.text = multiLanguageText.instance.Get("MENU_JOIN");
		this.location = location; 
		setAttribute (Name, false, homeowners);
		JoinButton.onClick.AddListener (	() => {
			callback (null, this.location);
		}
		);
	}

	public void setAttribute(string Name,bool stroke,string Homeowners){
		// Homeowners must be non-null, because Equals is called on it.
		if (Homeowners.Equals (Name)) {
			starImage.gameObject.SetActive(true);
		} else {
			starImage.gameObject.SetActive(false);
		}

		this.Name = Name;	

		// "Waiting" and "Lock" are sentinel names that are replaced by localized text; any other
		// value is shown as the player's name.
		if (this.Name.Equals ("Waiting")) {
				JoinButton.gameObject.SetActive(true);
				if(ReadyImage.activeInHierarchy){
					ReadyImage.SetActive(false);	
				}
				userName.text = multiLanguageText.instance.Get("MENU_WAITING");
		}else if(this.Name.Equals ("Lock")){
			JoinButton.gameObject.SetActive (false);
			userName.text = multiLanguageText.instance.Get("MENU_LOCKED");
		}else {
			JoinButton.gameObject.SetActive (false);
			userName.text = this.Name;	
		}

		if (stroke) {
			strokeImg.color= new Color(0.27450982f,0.54901963f,0.54901963f);
			strokeImg.gameObject.SetActive(true);
		}else{
			strokeImg.gameObject.SetActive(false);
		}

	} 

	public void gridFlash(){
		isFlash = true;
		strokeImg.gameObject.SetActive (true);
	}

	public void setReadyImage(bool isReady){
		ReadyImage.SetActive (isReady);
	}

	void Update(){
		if (isFlash) {
			// Each time more than 0.25 seconds have passed, the alpha alternates through
			// flashingNumber % 2, giving 0, 1, 0, 1, 0, 1 over six steps. After that the stroke
			// hides and the counter resets, so a blink lasts about 1.75 seconds.
			if(timer > maxTimer ){
				if(flashingNumber < maxFlashingNumber){
					strokeImg.color = new Color(1.0f,0.0f,0.0f,(flashingNumber % 2) );
					flashingNumber ++;
				}else{
					strokeImg.gameObject.SetActive(false);
					isFlash = false;
					flashingNumber = 0;
				}
				timer = 0f;
			}else{
				timer += Time.deltaTime;
			}
		}

		if (starImage.gameObject.activeInHierarchy) {

			// fillAmount grows by half of deltaTime, so the star fills in about two seconds. Image
			// clamps the value at 1, which this equality check catches to restart from 0.
			if (starImage.fillAmount == 1) {
				starImage.fillAmount = 0;		
			} else {
				starImage.fillAmount = starImage.fillAmount + Time.deltaTime * 0.5f;
			}
		}
	}

}
