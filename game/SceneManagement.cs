/*
 * Starts single-player levels in two steps. SceneChange checks the unlock, sets up level data,
 * switches the game type to single and asks DataManger to reduce fatigue. The server's answer
 * comes back through ServerResponse, which either loads the fight scene asynchronously or closes
 * the fade and shows a localized error dialog. Awake subscribes to the response event and
 * OnDestroy unsubscribes, so the handler is live only while this object exists.
 */
using UnityEngine;
using System.Collections;

public class SceneManagement : MonoBehaviour {
	
	public static SceneManagement temp;
	
	AsyncOperation async;
	
	public void Awake ()
	{
		DataManger.instance.ServerResponse += ServerResponse;
		
		temp=this;
	}
	
	public void OnDestroy()
	{
		DataManger.instance.ServerResponse -= ServerResponse;
	}
	
	public void ServerResponse(string type,string key)
	{
		switch (type) {
		case "ReduceFatigue": 
			if(key.Equals("OK"))
			{
				// Loads the fixed scene name "FightScene", not the name that was passed to
				// SceneChange.
				StartCoroutine(LoadScene("FightScene"));
			}
			else if(key.Equals("NO"))
			{
				GetComponent<LoadSceneFadeTool>().CloseSelf();
				UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_LOAD_SCENE"),multiLanguageText.instance.Get("FIGHTING_WITH_LESS_THAN"),false,true);
			}
			else if(key.Equals("ERROR"))
			{
				GetComponent<LoadSceneFadeTool>().CloseSelf();
				UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_LOAD_SCENE"),multiLanguageText.instance.Get("FAILED_TO_LOAD_DATA"),false,true);
			}
			break;
		}
	}
	
	public bool SceneChange(string SceneName)
	{
		GetComponent<LoadSceneFadeTool>().InitLoadSceneFadeTool();
		
		if(TaskDataManage.instance.isUnlock(SceneName))
		{
			TaskDataManage.instance.setLevelData(SceneName);
			
			TaskDataManage.instance.OpenSceneConfig(SceneName);
			
			GameNetworkType.instance.gameType=GameNetworkType.GNType.Type_Single;
			
			// Returning true means only that the fatigue request was sent. Loading waits for the
			// "OK" response.
			DataManger.instance.ReduceFatigue();
			return true;
		}
		else
		{
			GetComponent<LoadSceneFadeTool>().CloseSelf();
			UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("MENU_LOAD_SCENE"),multiLanguageText.instance.Get("FAILED_TO_LOAD_DATA"),false,true);
			return false;
		}
	}
	
	IEnumerator LoadScene(string SceneName)
	{
		async=Application.LoadLevelAsync(SceneName);
		
		yield return async;
		
		UImanage.instance.hideDialog();
	}
	
	IEnumerator LoadNetScene(string SceneName)
	{
		ScenePath sp=TaskDataManage.instance.GetScenePath()[SceneName];
		
		// The cached bundle is reused when its version matches sp.version. Otherwise it is
		// downloaded again.
		WWW download=WWW.LoadFromCacheOrDownload(sp.Path,sp.version);
		
		yield return download;
		
		AssetBundle bundle=download.assetBundle;
		async=Application.LoadLevelAsync(SceneName);
		
		yield return async;
		
		UImanage.instance.hideDialog();
	}
}
