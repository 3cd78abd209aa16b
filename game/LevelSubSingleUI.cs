/*
 * One entry in the level-select list. SetSubID shows the localized name and enables the button
 * only for unlocked levels. It then either selects an unfinished level at once, or, for a finished
 * one, asks for the accomplished-missions list and adds an effect if this level appears in it.
 * ClickLevelButton opens the sub-detail or the detail panel depending on the layer index, then
 * lights the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerIOClient;
using google.protobuf.cs;

public class LevelSubSingleUI : MonoBehaviour
{
    public Text levelNameText;
	public Button levelButton;
	/// <summary>
	/// The Image on this same object; Awake must fill it before SetHeightLight is called.
	/// </summary>
	private Image _buttonLight;
	
	private string _subID = string.Empty;
	private int _layerIndex = 1;
	
	void Awake()
	{
		_buttonLight = GetComponent<Image>();
	}
	
	public void SetSubID(string subID,int layerIndex)
	{
		this._subID = subID;
		this._layerIndex = layerIndex;
		levelNameText.text = multiLanguageText.instance.GetLATName(_subID);
		SetHeightLight(0);
		if(!TaskDataManage.instance.isUnlock(_subID)) //if the level is not unlock,set the level button interact=false;
		{
			levelButton.interactable = false; // ! unlocked
		}
		else
		{
			levelButton.interactable = true; // unlocked
			if (!TaskDataManage.instance.isComplete(_subID))
			{
				// An unlocked but unfinished level is selected automatically, opening its panel as
				// if it had been clicked.
				this.ClickLevelButton();
			}
			else if (TaskDataManage.instance.isComplete(_subID)) 
			{
				DataManger.instance.GetMissionAccomplished(new Callbacks(
					(string[] mc) =>
					{
						if(mc != null)
						{
							for(int i = 0;i < mc.Length; i ++)
							{
								if(mc[i] == _subID)
								{
									// The effect index is this entry's position in the
									// level-select list; IndexOf gives -1 if the entry is not in
									// that list.
									UILevelSelect.instance.AddLevelSubEffect(UILevelSelect.instance.LevelSubList.IndexOf(this));
								}
							}
						}
					}));
			}	
		}	
	}
	
	public void SetHeightLight(float a)
	{
		// Keeps RGB and replaces only alpha, so 0 hides the highlight and 1 shows it fully.
		_buttonLight.color = new Color(_buttonLight.color.r,_buttonLight.color.g,_buttonLight.color.b,a);
	}
	
	public void ClickLevelButton()
	{
        // A layer index other than 1 or 2 opens no panel, but the entry is still highlighted.
        switch (this._layerIndex)
		{
		case 1:
			UILevelSelect.instance.OpenLevelSubDetailPanel(_subID);
			break;
		case 2:
			UILevelSelect.instance.OpenLevelDetailPanel(_subID);
			break;
		}
		
		this.SetHeightLight(1);
	}
}
