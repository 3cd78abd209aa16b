using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Confirm panel for levelling a unit, opened over UnitDetail. It shows the price, the upgrade time
/// and what the next unit level adds to each attribute, and sends the request as a type 1 (unit)
/// upgrade.
/// </summary>
public class UnitLevelUpSubmit : MonoBehaviour
{
    public Text nodeNameText;
    public Image nodeIcon;
    public ProcessBarTool levelProcess;
    public Text nodeLevelupGoldText;
    public Text nodeLevelupTimeText;
    public Button nodeLevelupButton;
    public Text levelupButtonText;

    public Text nextLevelText;
    public Text damageAddText;
    public Text armourAddText;
    public Text healthAddText;
    public Text speedAddText;

    private string _nodeID = string.Empty;

    public UnitLevelUpSubmit()
    { }

    void Awake()
    {
        levelupButtonText.text = multiLanguageText.instance.Get("MENU_LEVELUP");
        nextLevelText.text = multiLanguageText.instance.Get("MENU_NEXT_LEVEL_BASE");
    }

    /// <summary>
    /// Every call resets the button to interactable. The checks below can only disable it again.
    /// </summary>
    public void SetNodeID(string nodeID)
    {
        nodeLevelupButton.interactable = true;
        _nodeID = nodeID;
        nodeNameText.text = multiLanguageText.instance.GetUatName(_nodeID);
        nodeIcon.sprite = UILobby.instance.GetBottomTabUnitIconByUnitID(_nodeID);

        int level = (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_LEVEL);
        int maxLevel = (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_UPDATE_MAX);
        levelProcess.SetProcessText(level + "/" + maxLevel);
        levelProcess.SetSliderValue((float)level / maxLevel, true);

        damageAddText.text = AddText("MENU_DAMGE", UnitDataType.DATA_ATTRIBUTE_DAMAGE_N);
        armourAddText.text = AddText("MENU_DEFENSE", UnitDataType.DATA_ATTRIBUTE_ARMOUR_N);
        healthAddText.text = AddText("MENU_HEALTH", UnitDataType.DATA_ATTRIBUTE_HEALTH_N);
        speedAddText.text = AddText("MENU_SPEED", UnitDataType.DATA_ATTRIBUTE_SPEED_N);

        // Unit upgrade times are in seconds. Shown like the tech tree countdown: "1:5:3", or whole
        // days.
        TimeSpan span = TimeSpan.FromSeconds((int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_UPDATE_TIME));
        if (span.Days <= 0)
        {
            nodeLevelupTimeText.text = span.Hours + ":" + span.Minutes + ":" + span.Seconds;
        }
        else
        {
            nodeLevelupTimeText.text = span.Days + "Days";
        }

        if (UITechTree.instance.IsMoneyEnough(_nodeID, 1))
        {
            nodeLevelupGoldText.text = "<color=#09F738>" + (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_PRICES) + "</color>";
        }
        else
        {
            nodeLevelupGoldText.text = "<color=#EE1111>" + (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_PRICES) + "</color>";
            nodeLevelupButton.interactable = false;
        }

        // At the cap the dashes replace the price text and the button is disabled.
        if (level >= maxLevel)
        {
            nodeLevelupGoldText.text = "<color=#09F738>----</color>";
            nodeLevelupButton.interactable = false;
        }

        gameObject.SetActive(true);
    }

    private string AddText(string nameKey, UnitDataType type)
    {
        return multiLanguageText.instance.Get(nameKey) + ": <color=#09F738>+" + string.Format("{0:F}", DataManger.instance.getData(_nodeID, type)) + "</color>";
    }

    public void LevelupButton()
    {
        // The waiting UI is shown before the request is sent. The panel closes without waiting for
        // a reply; UnitDetail stays open beneath it.
        TechUpdateManager.instance.AddWaitingUI(true);
        DataManger.instance.UpgradeInstruction(_nodeID, 1);
        ClosePanel();
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
