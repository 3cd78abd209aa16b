/*
 * Fills the level-up confirmation panel for one tech node and sends the upgrade request. SetNodeID
 * reads the node's level, cap and price from DataManger and picks the currency icon. It disables
 * the button when money is short or the level is capped. LevelupButton shows a waiting UI,
 * requests the upgrade and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechLevelUpSubmit : MonoBehaviour
{
    public Text nodeNameText;
    public Text nodeDescripText;
    public Image nodeIcon;
    public ProcessBarTool levelProcess;
    public Image nodeLevelupGoldImage;
    public Text nodeLevelupGoldText;
    public Button nodeLevelupButton;
    public Text levelupButtonText;

    public Sprite[] levelGoldIcon;

    private string _nodeID = string.Empty;

    public TechLevelUpSubmit()
    { }

    void Awake()
    {
        levelupButtonText.text = multiLanguageText.instance.Get("MENU_LEVELUP");
    }

    public void SetNodeID(string nodeID,  Sprite nodeicon)
    {
        // Re-enabled on every call so that a button disabled for a previous node does not carry
        // over.
        nodeLevelupButton.interactable = true;
        _nodeID = nodeID;
        nodeNameText.text = multiLanguageText.instance.GetUatName(_nodeID);
        nodeDescripText.text = multiLanguageText.instance.GetUatDescribe(_nodeID);
        nodeIcon.sprite = nodeicon;

        // IDs containing "S1" use the second sprite in levelGoldIcon and all others the first, so
        // the array needs at least two entries.
        if (_nodeID.Contains("S1"))
        {
            nodeLevelupGoldImage.sprite = levelGoldIcon[1];
        }
        else
        {
            nodeLevelupGoldImage.sprite = levelGoldIcon[0];
        }

        // currentLevel holds DATA_UNIT_LEVEL and maxLevel holds DATA_UNIT_UPDATE_MAX (the cap).
        // Example: 3 and 10 show "3/10" and a slider at 0.3.
        int currentLevel = (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_LEVEL);
        int maxLevel = (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_UPDATE_MAX);

        levelProcess.SetProcessText(currentLevel + "/" + maxLevel);
        // The float cast avoids integer division, which would give 0 for every level below the
        // cap.
        levelProcess.SetSliderValue((float)currentLevel / maxLevel, true);


        // An affordable price shows in green; otherwise it shows in red and the button is
        // disabled.
        if (UITechTree.instance.IsMoneyEnough(_nodeID, 1))
        {
            nodeLevelupGoldText.text = "<color=#09F738>" +  (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_PRICES) + "</color>";
        }
        else 
        {
            nodeLevelupGoldText.text = "<color=#EE1111>" + (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_PRICES) + "</color>";
            nodeLevelupButton.interactable = false;
        }

        // Checked after the price, so a capped node always shows "----" and stays disabled even
        // when affordable.
        if (currentLevel >= maxLevel)
        {
            nodeLevelupGoldText.text = "<color=#09F738>----</color>";
            nodeLevelupButton.interactable = false;
        }

        gameObject.SetActive(true);
    }


    public void LevelupButton() 
    {
        TechUpdateManager.instance.AddWaitingUI(true);
        DataManger.instance.UpgradeInstruction(_nodeID, 2);
        ClosePanel();
    }

    public void ClosePanel()
    {
        // Passing true to TechTreeBGAnimation goes with closing this panel; NodeUnlock's
        // ClosePanel makes the same call.
        UITechTree.instance.TechTreeBGAnimation(true);
        gameObject.SetActive(false);
    }
}
