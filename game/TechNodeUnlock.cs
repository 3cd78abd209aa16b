/*
 * Fills the unlock panel for a locked tech node and sends the unlock request. SetNodeID shows the
 * name, description, prerequisite and unlock price. It disables the button and greys the icon if
 * the price is unaffordable or the unlock condition is unmet; either check alone is enough.
 * NodeUnlock shows a waiting UI, asks DataManger to unlock the node with its stored type and
 * closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechNodeUnlock : MonoBehaviour
{
    public Image nodeIcon;
    public Text nodeNameText;
    public Text nodeDescriptText;
    public GameObject nodeUnlockBy;
    public Text nodeUnlockByText;
    public Image nodeUnlockGoldImage;
    public Text nodeUnlockGoldText;
    public Button nodeUnlockButton;
    public Text nodeUnlockNoticeText;
    public Text UnlockButtonText;

    public Sprite[] unlockIcon;

    private string _nodeID = string.Empty;

    private int _nodeType = 0;

    public TechNodeUnlock()
    { }

    void Awake()
    {
        nodeUnlockNoticeText.text = multiLanguageText.instance.Get("MENU_UNLOCK_BY");
        UnlockButtonText.text = multiLanguageText.instance.Get("MENU_UNLOCK");
    }

    public void SetNodeID(string nodeID, int nodeType, Sprite nodeicon)
    {
        // The button and icon colour are reset first so state left by a previously shown node does
        // not persist.
        nodeUnlockButton.interactable = true;
        _nodeID = nodeID;
        _nodeType = nodeType;
        nodeNameText.text = multiLanguageText.instance.GetUatName(_nodeID);
        nodeDescriptText.text = multiLanguageText.instance.GetUatDescribe(_nodeID);
        nodeIcon.sprite = nodeicon;
        nodeIcon.color = Color.white;
        // Only type-2 nodes whose ID starts with "S1" use the second unlock icon; Substring(0, 2)
        // needs an ID of at least two characters.
        if (_nodeType == 2 && _nodeID.Substring(0, 2) == "S1")//判断 是科技树的某一节点 是升级 解锁 buff
        {
            nodeUnlockGoldImage.sprite = unlockIcon[1];
        }
        else
        {
            nodeUnlockGoldImage.sprite = unlockIcon[0];
        }
        nodeUnlockByText.text = DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_PRE).ToString();
        // A prerequisite of "no" hides the unlock-by row; any other value is shown as text.
        if (nodeUnlockByText.text == "no")
        {
            nodeUnlockBy.SetActive(false);
        }
        else
        {
            nodeUnlockBy.SetActive(true);
        }

        if (UITechTree.instance.IsMoneyEnough(nodeID, 2))//判断未解锁节点有否钱解锁
        {
            nodeUnlockGoldText.text = "<color=#09F738>" + (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_UNLOCK_PRICES) + "</color>";
        }
        else
        {
            nodeIcon.color = Color.gray;
            nodeUnlockButton.interactable = false;
            nodeUnlockGoldText.text = "<color=#EE1111>" + (int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_UNLOCK_PRICES) + "</color>";
        }

        // Runs after the price check, so an unmet condition disables the button even when money
        // suffices.
        if ((int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_STATE) == (int)UnitState.UNIT_NO_MEET)//判断这个科技树的解锁条件是否满足
        {
            nodeUnlockButton.interactable = false;                                                                        //如果没有满足 不能解锁 按钮不能用
            nodeIcon.color = Color.gray;                                                                                  //图标置灰
        }

        gameObject.SetActive(true);
    }


    public void NodeUnlock()
    {
        TechUpdateManager.instance.AddWaitingUI(true);
        DataManger.instance.UnlockU(_nodeID, _nodeType);
        // Closing restores the tech tree background through the same ClosePanel used by the close
        // button.
        ClosePanel();
    }

    public void ClosePanel()
    {
        UITechTree.instance.TechTreeBGAnimation(true);
        gameObject.SetActive(false);
    }
}
