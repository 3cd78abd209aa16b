using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail panel of one unit: its model, level and attributes, and its four add-on attributes, whose
/// IDs are the unit ID plus "E001" to "E004" (damage, armour, health, speed). The selected add-on is
/// levelled here through the server's "UpA"; the unit itself is levelled in UnitLevelUpSubmit.
/// </summary>
public class UnitDetail : MonoBehaviour
{
    public Text unitNameText;
    public Text unitDescripText;
    public ProcessBarTool levelProcess;

    public Text damageText;
    public Text armourText;
    public Text healthText;
    public Text speedText;
    public Text viewRangeText;
    public Text fireRangeText;
    public Text reloadSpeedText;

    public Button unitLevelupButton;
    public Text unitLevelupButtonText;

    public Text attributeNameText;
    public ProcessBarTool attributeLevelProcess;
    public Text attributeAddText;
    public Text attributeLevelupGoldText;
    public Button attributeLevelupButton;
    public Text attributeLevelupButtonText;

    public AttributeLevelUpUIEffect attributeLevelUpEffect;
    public AttributeLevelUpNoticeUIEffect attributeLevelUpNotice;

    private string _nodeID = string.Empty;
    private bool _isTechTree;
    private int _unitLevel;
    private int _attributeIndex = 0;

    private string[] _attributeKey = new string[4] { "E001", "E002", "E003", "E004" };
    private string[] _attributeName = new string[4] { "MENU_DAMGE", "MENU_DEFENSE", "MENU_HEALTH", "MENU_SPEED" };
    private UnitDataType[] _attributePreview = new UnitDataType[4] { UnitDataType.DATA_ATTRIBUTE_DAMAGE_P, UnitDataType.DATA_ATTRIBUTE_ARMOUR_P, UnitDataType.DATA_ATTRIBUTE_HEALTH_P, UnitDataType.DATA_ATTRIBUTE_SPEED_P };

    public UnitDetail()
    { }

    void Awake()
    {
        attributeLevelupButtonText.text = multiLanguageText.instance.Get("MENU_LEVELUP");
    }

    /// <summary>
    /// isTechTree is true when opened inside the tech tree, whose background then turns back to the
    /// front on closing.
    /// </summary>
    public void SetNodeID(string nodeID, bool isTechTree)
    {
        _nodeID = nodeID;
        _isTechTree = isTechTree;
        _attributeIndex = 0;
        UnitModelCamera.instance.SetUnitModel(_nodeID);
        UpdateNodeData();
        // Removing before adding keeps one subscription however often the panel is reopened;
        // OnDisable drops it. While shown, every server update
        // (TechUpdateManager.UpDateEnableUIInfo) refreshes the panel.
        TechUpdateManager.instance.updateUINodeInfo -= UpdateNodeData;
        TechUpdateManager.instance.updateUINodeInfo += UpdateNodeData;
        gameObject.SetActive(true);
    }

    public void UpdateNodeData()
    {
        unitNameText.text = multiLanguageText.instance.GetUatName(_nodeID);
        unitDescripText.text = multiLanguageText.instance.GetUatDescribe(_nodeID);

        _unitLevel = (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_LEVEL);
        int maxLevel = (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_UPDATE_MAX);
        levelProcess.SetProcessText(_unitLevel + "/" + maxLevel);
        levelProcess.SetSliderValue((float)_unitLevel / maxLevel, true);

        damageText.text = AttributeText("MENU_DAMGE", UnitDataType.DATA_ATTRIBUTE_DAMAGE);
        armourText.text = AttributeText("MENU_DEFENSE", UnitDataType.DATA_ATTRIBUTE_ARMOUR);
        healthText.text = AttributeText("MENU_HEALTH", UnitDataType.DATA_ATTRIBUTE_HEALTH);
        speedText.text = AttributeText("MENU_SPEED", UnitDataType.DATA_ATTRIBUTE_SPEED);
        viewRangeText.text = AttributeText("MENU_VIEWRANGE", UnitDataType.DATA_ATTRIBUTE_VIEWRANGE);
        fireRangeText.text = AttributeText("MENU_ATTACKRANGE", UnitDataType.DATA_ATTRIBUTE_FIRERANGE);
        reloadSpeedText.text = AttributeText("MENU_RELOADTIME", UnitDataType.DATA_ATTRIBUTE_RELOAD_SPEED);

        // The unit cannot be levelled at its cap, nor while its upgrade timer runs.
        unitLevelupButton.interactable = true;
        unitLevelupButtonText.text = multiLanguageText.instance.Get("MENU_LEVELUP");
        if (_unitLevel >= maxLevel)
        {
            unitLevelupButton.interactable = false;
            unitLevelupButtonText.text = multiLanguageText.instance.Get("MENU_MAX_LEVEL");
        }
        else if ((int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_STATE) == (int)UnitState.UNIT_UPDATE)
        {
            unitLevelupButton.interactable = false;
        }

        RefreshAttribute();
    }

    private string AttributeText(string nameKey, UnitDataType type)
    {
        return multiLanguageText.instance.Get(nameKey) + ": " + string.Format("{0:F}", DataManger.instance.getData(_nodeID, type));
    }

    /// <summary>
    /// An add-on's cap is the unit level + 2, the attribute level at which FormulaCollection's
    /// formula 2 hands out the unit level's whole growth.
    /// </summary>
    private void RefreshAttribute()
    {
        string attributeID = _nodeID + _attributeKey[_attributeIndex];
        attributeLevelupButton.interactable = true;
        attributeNameText.text = multiLanguageText.instance.Get(_attributeName[_attributeIndex]);

        // A unit without the add-on (only E004 may be missing) reads level -1 and has nothing to
        // level.
        int attributeLevel = (int)DataManger.instance.getData(attributeID, UnitDataType.DATA_UNIT_LEVEL);
        if (attributeLevel < 0)
        {
            attributeLevelProcess.SetProcessText("----");
            attributeLevelProcess.SetSliderValue(0f, false);
            attributeAddText.text = string.Empty;
            attributeLevelupGoldText.text = "<color=#09F738>----</color>";
            attributeLevelupButton.interactable = false;
            return;
        }

        int attributeMaxLevel = _unitLevel + 2;
        attributeLevelProcess.SetProcessText(attributeLevel + "/" + attributeMaxLevel);
        attributeLevelProcess.SetSliderValue((float)attributeLevel / attributeMaxLevel, true);
        attributeAddText.text = "<color=#09F738>+" + string.Format("{0:F}", DataManger.instance.getData(_nodeID, _attributePreview[_attributeIndex])) + "</color>";

        if (UITechTree.instance.IsMoneyEnough(attributeID, 1))
        {
            attributeLevelupGoldText.text = "<color=#09F738>" + (int)DataManger.instance.getData(attributeID, UnitDataType.DATA_UNIT_PRICES_A) + "</color>";
        }
        else
        {
            attributeLevelupGoldText.text = "<color=#EE1111>" + (int)DataManger.instance.getData(attributeID, UnitDataType.DATA_UNIT_PRICES_A) + "</color>";
            attributeLevelupButton.interactable = false;
        }

        if (attributeLevel >= attributeMaxLevel)
        {
            attributeAddText.text = multiLanguageText.instance.Get("MENU_EQUIPMENT_MAX_LV");
            attributeLevelupGoldText.text = "<color=#09F738>----</color>";
            attributeLevelupButton.interactable = false;
        }
    }

    /// <summary>
    /// 0 damage, 1 armour, 2 health, 3 speed.
    /// </summary>
    public void SelectAttribute(int attributeIndex)
    {
        _attributeIndex = attributeIndex;
        RefreshAttribute();
    }

    public void AttributeLevelupButton()
    {
        // The panel stays open: the "UpA" reply plays the effect and refreshes it.
        TechUpdateManager.instance.AddWaitingUI(true);
        DataManger.instance.UpgradeAttribute(_nodeID + _attributeKey[_attributeIndex]);
    }

    public void UnitLevelupButton()
    {
        UITechTree.instance.ShowUnitLevelupUI(_nodeID);
    }

    public void AttributeLevelupEffect()
    {
        attributeLevelUpEffect.SetData();
        attributeLevelUpNotice.SetData();
    }

    public void ClosePanel()
    {
        if (_isTechTree)
        {
            UITechTree.instance.TechTreeBGAnimation(true);
        }
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        TechUpdateManager.instance.updateUINodeInfo -= UpdateNodeData;
    }
}
