/*
 * Builds the end-of-match screen. SetGameOverPanel stops the music, fills in the victory or defeat
 * texts and spawns the victory effect in front of the camera. It also stores the result and reward
 * on a GameOverData object that survives the scene change. ShowGameOverPanel shows the panel and
 * pauses the game after 2.5 seconds, while the continue button appears only when TaskDataManage
 * raises its event. ContinueButton restores the time scale captured in Awake, leaves the network
 * room in network play, and loads the main menu.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
	public Text gameoverText;

	public Text gameoverText_sub;

	public GameObject gameOverButton;

	public Text gameoverButtonText;

	public GameObject victoryEffectPref;

	public GameObject victoryEffectObj;

	/// <summary>
	/// Time scale captured at Awake; ContinueButton restores it after the pause set in
	/// WaitForAnimOver.
	/// </summary>
	private float _timeScale;

	private string _isvictory = string.Empty;

	private void Awake()
	{
		this._timeScale = Time.timeScale;
		// The handler is removed again in OnDestroy, so the singleton does not keep calling a
		// destroyed panel.
		TaskDataManage.instance.ListeningHandler += new TaskDataManage.EventHandler(this.ShowGameOverButton);
	}

	public void SetGameOverPanel(bool isVictory)
	{
		musicPlaylist.instance.StopMusicOrVoice(false, 0);
		// DontDestroyOnLoad keeps this result holder alive into the next scene.
		GameObject gameOverDataObj = new GameObject();
		gameOverDataObj.name = "GameOverData";
		UnityEngine.Object.DontDestroyOnLoad(gameOverDataObj);
		object[] reward = new object[2];
		if (isVictory)
		{
			this._isvictory = "VICTORY";
			this.victoryEffectObj.SetActive(true);
			GameObject victoryEffect = UnityEngine.Object.Instantiate(this.victoryEffectPref, this.victoryEffectPref.transform.position, Quaternion.identity) as GameObject;
			victoryEffect.transform.parent = Camera.main.transform;
			victoryEffect.transform.localPosition = new Vector3(0f, 0f, 20f);
			victoryEffect.transform.rotation = Camera.main.transform.rotation;
			victoryEffect.transform.localScale = Vector3.one;
			if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
			{
				this.gameoverText_sub.text = multiLanguageText.instance.Get("MENU_MISSION_COMPLETE");
			}
			else
			{
				this.gameoverText_sub.text = multiLanguageText.instance.Get("PROMPT_WIN");
			}
			// Single-player missions other than "CH000XA" take their reward from getAdditional.
			// That mission gives 6200, and any other case, such as a network win, gives 500. The
			// second entry is 0 in both fixed cases.
			if (TaskDataManage.instance.Mission != "CH000XA" && GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
			{
				reward = TaskDataManage.instance.getAdditional();
			}
			else if (TaskDataManage.instance.Mission == "CH000XA")
			{
				reward[0] = 6200;
				reward[1] = 0;
			}
			else
			{
				reward[0] = 500;
				reward[1] = 0;
			}
			this.gameoverText.text = multiLanguageText.instance.Get("MENU_VICTORY");
			// The (int) casts unbox the reward entries and throw if an entry holds any other type.
			gameOverDataObj.AddComponent<GameOverData>().SetGameOverData(this.gameoverText.text, (int)reward[0], (int)reward[1], 0);
		}
		else
		{
			this._isvictory = "DEFEAT";
			this.victoryEffectObj.SetActive(false);
			if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
			{
				this.gameoverText_sub.text = multiLanguageText.instance.Get("MENU_MISSION_FAILED");
			}
			else
			{
				this.gameoverText_sub.text = multiLanguageText.instance.Get("PROMPT_LOST");
			}
			this.gameoverText.text = multiLanguageText.instance.Get("MENU_DEFEAT");
			gameOverDataObj.AddComponent<GameOverData>().SetGameOverData(this.gameoverText.text, 0, 0, 0);
		}
		musicPlaylist.instance.PlayVoiceByName(this._isvictory, false);
		this.gameoverButtonText.text = multiLanguageText.instance.Get("MENU_CONTINUE");
	}

	/// <summary>
	/// t of 0 and any other value log different messages, but the button is shown in both cases.
	/// </summary>
	public void ShowGameOverButton(int t)
	{
		if (t == 0)
		{
			Debug.Log("修改成功");
		}
		else
		{
			Debug.Log("修改失败");
		}
		this.gameOverButton.SetActive(true);
	}

	public void ShowGameOverPanel()
	{
		base.gameObject.SetActive(true);
		base.StartCoroutine(this.WaitForAnimOver(2.5f));
	}

	private IEnumerator WaitForAnimOver(float t)
	{
		yield return new WaitForSeconds(t);
		if (this.victoryEffectObj.activeInHierarchy)
		{
			this.victoryEffectObj.SetActive(false);
		}
		// WaitForSeconds counts scaled time, so setting timeScale to 0 only after the wait does
		// not stall it.
		Time.timeScale = 0f;
	}

	public void ContinueButton()
	{
		Time.timeScale = this._timeScale;
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
		{
			YaHooNetworkManager.instance.LeftRoom();
		}
		Application.LoadLevel("GameMainMenu");
	}

	private void OnDestroy()
	{
		TaskDataManage.instance.ListeningHandler -= new TaskDataManage.EventHandler(this.ShowGameOverButton);
	}
}
