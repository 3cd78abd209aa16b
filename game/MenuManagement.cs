/*
 * Handles the main menu. Level toggles pick a scene, and animator parameters drive the menu
 * states. On_Start_Game works in two steps. The first press opens level selection by setting
 * isStart_Game and clearing the toggles. A second press, with that flag set, shows loading, logs
 * the scene to analytics and loads it asynchronously after 2 seconds. On_Back leaves the selection
 * or tips screens, and On_Lan_Button switches to network mode and loads the network scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuManagement : MonoBehaviour
{
	public Animator anim;

	public GameObject loading;

	public Button startGame;

	public ToggleGroup tog;

	private AsyncOperation async;

	public int _levelIndex;

	private string _levelSceneName = string.Empty;

	public void SelectLevel(int index)
	{
		// Picking the current level again deselects it: the index becomes 0 and start is disabled.
		// For example, SelectLevel(2) called twice leaves _levelIndex at 0.
		if (this._levelIndex == index)
		{
			this.startGame.interactable = false;
			this._levelIndex = 0;
		}
		else
		{
			this.startGame.interactable = true;
			this._levelIndex = index;
		}
		switch (this._levelIndex)
		{
		// Index 0, or any index above 3, leaves _levelSceneName unchanged.
		case 0:
			break;
		case 1:
			this._levelSceneName = "Level 5";
			break;
		case 2:
			this._levelSceneName = "Level 6";
			break;
		case 3:
			this._levelSceneName = "Level 7";
			break;
		}
	}

	public void On_Menu_go_out()
	{
		this.anim.SetTrigger("go_out");
	}

	public void On_Menu_pop_up()
	{
		this.anim.SetTrigger("pop_up");
		this.anim.SetBool("isStart_Game", false);
	}

	public void On_Start_Game()
	{
		if (this.anim.GetBool("isStart_Game"))
		{
			this.loading.SetActive(true);
			base.GetComponent<Image>().sprite = (Resources.Load("UIButton/LevelDiscribe_BG", typeof(Sprite)) as Sprite);
			this.anim.SetBool("isStart", true);
			base.StartCoroutine(this.Wait(2f, this._levelSceneName));
		}
		else
		{
			// Clears the toggles and disables start, so a level must be picked before the second
			// press can load it.
			this.tog.SetAllTogglesOff();
			this.startGame.interactable = false;
			this.anim.SetBool("isStart_Game", true);
		}
	}

	public void On_Back()
	{
		if (this.anim.GetBool("isStart_Game"))
		{
			this.startGame.interactable = true;
			this.anim.SetBool("isStart_Game", false);
		}
		if (this.anim.GetBool("isTips_Game"))
		{
			base.GetComponent<Image>().sprite = (Resources.Load("UIButton/StartMenu_BG", typeof(Sprite)) as Sprite);
			this.anim.SetBool("isTips_Game", false);
		}
	}

	public void On_Game_Tips()
	{
		this.anim.SetTrigger("go_out");
		this.anim.SetBool("isTips_Game", true);
		base.GetComponent<Image>().sprite = (Resources.Load("UIButton/LevelDiscribe_BG", typeof(Sprite)) as Sprite);
	}

	public void On_Exit_Game()
	{
		Application.Quit();
	}

	public void On_Lan_Button()
	{
		GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Network;
		Application.LoadLevel("TestNetwork");
	}

	private IEnumerator Wait(float t, string sceneName)
	{
		GoogleAnalyticsV3.getInstance().LogScreen(sceneName);
		yield return new WaitForSeconds(t);
		this.loading.SetActive(true);
		// Yielding the AsyncOperation resumes the coroutine only after the scene has finished
		// loading.
		this.async = Application.LoadLevelAsync(sceneName);
		yield return this.async;
	}
}
