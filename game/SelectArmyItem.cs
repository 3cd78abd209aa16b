/*
 * Drives one slot of a unit-selection bar by switching among three mutually exclusive panels
 * (locked, empty or holding a unit), chosen by the string passed to SetInventroyTabData. The
 * button handlers forward to UILobby and UITechTree using the slot's IndexID and the unit ID
 * stored on the last fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 解锁，空格模式下的按键
/// </summary>
public class SelectArmyItem : MonoBehaviour
{
	public Text armyNameText;				// 兵种姓名
	public Image armyLevel;				// 兵种等级
	public Image armyIcon;					// 解锁状态
	public Text addArmyButtonText;			// 装备兵种文本说明
	public Text unlockButtonText;			// 解锁文本说明

	public GameObject lockStatePanel;		// 对应锁定状态
	public GameObject emptyStatePanel;		// 对应空状态
	public GameObject equipmentStatePanel;	// 对应兵种状态
	public GameObject clearButtonObj;		// 清空按钮

	/// <summary>
	/// The slot's position, passed to UILobby.ClearSelectButton; this class never sets it, so the
	/// code that creates the slot must assign it.
	/// </summary>
	private int _indexID;
	public int IndexID
	{
		get
		{
			return _indexID;
		}
		set
		{
			_indexID = value;
		}
	}

	/// <summary>
	/// Stays empty until SetInventroyTabData gets a unit ID, so ShowUnitDetailPanel on a locked or
	/// empty slot passes an empty string.
	/// </summary>
	private string _armyID = string.Empty;

	/// <summary>
	/// Labels are set once here, so multiLanguageText.instance must already exist when the slot
	/// wakes.
	/// </summary>
	private void Awake()
	{
		addArmyButtonText.text = multiLanguageText.instance.Get("MENU_ADD_EKZOBOT");
		unlockButtonText.text = multiLanguageText.instance.Get("MENU_BUY_A_SLOT");
	}

	/// <summary>
	/// "Lock" and "Empty" are reserved values; any other string, including one with a different
	/// case, is treated as a unit ID.
	/// </summary>
	public void SetInventroyTabData(string tabType)
	{
		if (tabType == "Lock")
		{
			lockStatePanel.SetActive(true);
			emptyStatePanel.SetActive(false);
			equipmentStatePanel.SetActive(false);
		}	
		else if (tabType == "Empty")
		{
			emptyStatePanel.SetActive(true);
			equipmentStatePanel.SetActive(false);
			lockStatePanel.SetActive(false);
		}
		else
		{
			equipmentStatePanel.SetActive(true);
			lockStatePanel.SetActive(false);
			emptyStatePanel.SetActive(false);

			// Kept so the detail button can later show this unit.
			_armyID = tabType;

			armyNameText.text = multiLanguageText.instance.GetUatName(_armyID);
			armyLevel.sprite = UILobby.instance.GetBottomTabUnitLvIconByUnitLv((int)DataManger.instance.getData(tabType, UnitDataType.DATA_UNIT_LEVEL));
			armyIcon.sprite = UILobby.instance.GetBottomTabUnitIconByUnitID(tabType);
			// Filling a slot always hides the clear button; ShowClearSelectButton is the only way
			// to show it again.
			clearButtonObj.SetActive(false);
		}
	}

	public void UnlockTabButton()
	{
		Debug.Log("解锁格子");
		UILobby.instance.UnlockButtomTab();
	}

	public void AddArmyButton()
	{
		Debug.Log("进入仓库选择添加兵种");
		UILobby.instance.EquipmentUnit();
	}

	public void ShowUnitDetailPanel()
	{
		Debug.Log("显示详细属性");
        UITechTree.instance.ShowUnitDetailUI(_armyID);
	}

	public void ClearSelectButton()
	{
		// Clearing is keyed by slot position, not by unit ID.
		UILobby.instance.ClearSelectButton(_indexID);
		Debug.Log("清空：" + _indexID);
	}

	public void ShowClearSelectButton(bool ishow)
	{
		clearButtonObj.SetActive(ishow);
	}

}
