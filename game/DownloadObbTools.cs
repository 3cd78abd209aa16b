/*
 * Gates startup on Android expansion (OBB) files. Each frame, Update asks GooglePlayDownloader for
 * the expansion directory and shows which OBB files are present. If storage is unavailable, or a
 * required file is missing (main when isMain, patch when isPatch), the notice panel is shown.
 * Otherwise the menu scene loads after two seconds. On other platforms Update returns at once and
 * nothing happens. The panel's buttons call StartDownLoadOBB or Exit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DownloadObbTools : MonoBehaviour 
{
	public GameObject noticeObj;
	public Text noticeText;
	/// <summary>
	/// This flag makes ShowNoticeAndDownloadButton run only once, and nothing resets it.
	/// </summary>
	private bool _showNoticeAndDownloadButton = false;
    public Text Prompt;
    public Text Title;
    public Text ContinueButton;
    public Text ExitButton;
	private static string _menuSceneName = "GameMainMenu";
    public bool isMain;
    public bool isPatch;

    void Awake()
    {
        
            Prompt.text = "Need to download game data, do you want to download it?(recommended to use WIFI to download)";
            this.Title.text = "Notice";
            this.ContinueButton.text = "Continue";
            this.ExitButton.text = "Exit";
            noticeText.text = " ";
        
	}


	private void Update()
	{
		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			return;
		}
		
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			if(!_showNoticeAndDownloadButton)
			{
				ShowNoticeAndDownloadButton();
				noticeText.text = "External storage is not available!";
			}
		}
		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
            
			// Paths are shown relative to expPath. For example, an expPath of "/x" and a mainPath
			// of "/x/main.obb" display as "Main = .../main.obb".
			noticeText.text = 
					   	   "Main = ..." +((mainPath == null)?(" NOT AVAILABLE"):(mainPath.Substring(expPath.Length))) +
							"\nPatch = ..." +((patchPath == null)?(" NOT AVAILABLE"):(patchPath.Substring(expPath.Length)));
			
			// A missing file blocks startup only when its isMain or isPatch flag is set.
			if(((mainPath == null)&&isMain)||((patchPath == null)&&isPatch))
			{
				
				if(!_showNoticeAndDownloadButton)
				{
					ShowNoticeAndDownloadButton();
				}
			}
			else
			{
				
				StartCoroutine(StartMenuScene());
			}
		}
	}
	
	
	public void ShowNoticeAndDownloadButton()
	{
		
		_showNoticeAndDownloadButton = true;
		noticeObj.SetActive(true);
	}
	
	
	
	public void StartDownLoadOBB()
	{
		GooglePlayDownloader.FetchOBB();
	}
	
	
	private IEnumerator StartMenuScene()
	{
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(_menuSceneName);
	}


    public void Exit()
    {
        Application.Quit();
    }
	
}
