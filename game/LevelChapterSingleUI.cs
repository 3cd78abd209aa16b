using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tile for one chapter in the chapter panel. It shows the chapter's icon and completed/total task
/// count, and selecting it loads the chapter's data before opening its sub panel.
/// </summary>
public class LevelChapterSingleUI : MonoBehaviour
{
	public Text chapterNameText;
	public Image chapterIcon;
	public ProcessBarTool chapterProcess;
	public Button chapterButton;

	private string _chapterID = string.Empty;

	public void SetChapterID(string chapterID)
	{
		this._chapterID = chapterID;
		chapterNameText.text = multiLanguageText.instance.Get(_chapterID);
		chapterIcon.sprite = UILevelSelect.instance.GetChapterSpriteByID(_chapterID);
		RefreshChapter();
	}

	/// <summary>
	/// Locked chapters stay non-interactive and gray. The record must hold the chapter, as it does
	/// for every chapter the chapter list names.
	/// </summary>
	public void RefreshChapter()
	{
		int[] integrity = TaskDataManage.instance.GetIntegrity(_chapterID);
		chapterProcess.SetProcessText(integrity[0] + "/" + integrity[1]);
		chapterProcess.SetSliderValue((float)integrity[0] / integrity[1], false);

		if (TaskDataManage.instance.isUnlock(_chapterID))
		{
			chapterButton.interactable = true;
			chapterIcon.color = Color.white;
		}
		else
		{
			chapterButton.interactable = false;
			chapterIcon.color = Color.gray;
		}
	}

	public void ClickChapterButton()
	{
		// The sub panel reads the chapter's task list and its level names, so both are loaded
		// first. A failed load leaves the chapter panel open.
		multiLanguageText.instance.OpenChapterData(_chapterID);
		TaskDataManage.instance.loadChapterData(_chapterID, (key) =>
		{
			if (key == "OK")
			{
				UILevelSelect.instance.OpenLevelSubPanel(_chapterID);
			}
			else
			{
				Debug.Log("章节数据加载失败 : " + _chapterID);
			}
		});
	}
}
