/*
 * Pauses and resumes the game. Clicks on this object's button and on the PauseMask button send
 * pause or resume messages through UIGeneratorControll.temp. GamePause shows the dialog, then a
 * second later zeroes Time.timeScale and shows the mask naming the player. ResetGame restores the
 * saved scale and hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PauseUI : MonoBehaviour {

	public Text pauseButtonText;
	public Text continueButtonText;
	public GameObject pauseUI;
	public Text noticeText;
	public Animator dialog;
	private float _timeScale;

	void Awake(){

		// Saved so ResetGame restores the scale in effect at startup, not an assumed 1.
		_timeScale = Time.timeScale;

		pauseButtonText.text = multiLanguageText.instance.Get("MENU_PAUSE");
		continueButtonText.text = multiLanguageText.instance.Get("MENU_CONTINUE");
	}

	private void Start () {

		pauseUI = GameObject.Find ("PauseMask");
		pauseUI.GetComponentInChildren<Button> ().onClick.AddListener (delegate {
			UIGeneratorControll.temp.SendPauseGameMessage (false);
		});

		dialog = GameObject.Find ("NetChatWindow_Dialog").GetComponent<Animator> ();
		noticeText = GameObject.Find ("PauseNoticeText").GetComponent<Text> ();

		// Looked up before hiding, since GameObject.Find skips inactive objects.
		pauseUI.SetActive (false);
	
		this.GetComponent<Button> ().onClick.AddListener (delegate {
			UIGeneratorControll.temp.SendPauseGameMessage (true);
		});
	}

	public float TimeScale{
		get { return _timeScale; }
	}

	public void GamePause(string playerID){
		dialog.SetBool ("isShowDialog", true);
		StartCoroutine (PauseWait (1, playerID));
	}

	IEnumerator PauseWait(float t, string playerID){

		yield return new WaitForSeconds (t);
		Time.timeScale = 0;

		// Drops the first six characters, so IDs shorter than six throw.
		noticeText.text = playerID.Substring(6,playerID.Length-6) + " "+ multiLanguageText.instance.Get("MENU_PAUSE") + "!";
		pauseUI.SetActive (true);
	}

	public void ResetGame(){
		Time.timeScale = _timeScale;
		dialog.SetBool ("isShowDialog", false);
		pauseUI.SetActive (false);
	}

}
