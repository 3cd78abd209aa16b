/*
 * A tech-tree node button that reflects a node's lock and upgrade state and opens the matching
 * panel when clicked. InitData reads the unlock and unit state from DataManger and sets the icon
 * colour. For a node being upgraded, it also records the end time and registers it with
 * TechUpdateManager. Update then counts that time down in lockTime. While enabled, the node
 * listens to updateUINodeInfo, so each broadcast reruns InitData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TechTreeNodeBase : MonoBehaviour
{
    private DateTime _developTime;
    private bool _isLevelup = false;
    private bool _isUnLock = false;

    public Text nodeNameText;
    public Image nodeIcon;
    public Text lockTime;

    public string nodeID = string.Empty;
    /// <summary>
    /// Set from the inspector nodeID on the first InitData and kept afterwards, so a later change
    /// to nodeID does not take effect.
    /// </summary>
    private string _nodeID = string.Empty;

    public int nodeType = 1; //1.attribute  2.build

    void Awake()
    {
        nodeNameText.text = multiLanguageText.instance.GetUatName(nodeID);
    }

    /// <summary>
    /// A locked node opens the unlock panel. An unlocked type-1 node opens the unit detail, and an
    /// unlocked type-2 node opens the level-up panel unless an upgrade is running. Other types do
    /// nothing.
    /// </summary>
    public void ShowDescription()
    {
        if (_isUnLock)
        {
            switch (nodeType)
            {
                case 1:
                    UITechTree.instance.ShowUnitDetailUI(_nodeID);
                    break;
                case 2:
                    if (_isLevelup)
                    {
                        return;
                    }
                    UITechTree.instance.ShowTechLevelupUI(_nodeID, nodeIcon.sprite);
                    break;
            }
        }
        else
        {
            UITechTree.instance.ShowNodeUnlockUI(_nodeID, nodeType, nodeIcon.sprite);
        }
    }

    void Update()
    {
        if (_isLevelup)
        {
            // Once the end time passes, the countdown text is cleared; the grey icon stays until
            // InitData runs again.
            if (_developTime < DateTime.Now)
            {
                _isLevelup = false;
                lockTime.text = string.Empty;
                return;
            }
            TimeSpan span = (_developTime - DateTime.Now);
            // Under a day the text is h:m:s without zero padding, e.g. 1 h 5 min 9 s shows
            // "1:5:9"; otherwise only whole days show, e.g. "2Days".
            if (span.Days <= 0)
            {
                lockTime.text = span.Hours + ":" + span.Minutes + ":" + span.Seconds;
            }
            else
            {
                lockTime.text = span.Days + "Days";
            }
        }
    }

    public void InitData()
    {
        if (_nodeID == string.Empty)
        {
            _nodeID = nodeID;
        }
      
           
            // Unlock states other than 0 and 1 leave the node unchanged, and in state 0 a unit
            // state other than the two listed leaves lockTime as it was.
            switch ((int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_UNLOCK_STATE))     //根据解锁状态判断是否解锁
            {
                case 0:
                    _isUnLock = false;
                    nodeIcon.color = Color.gray;
                    switch ((int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_STATE))
                    {
                        case (int)UnitState.UNIT_MEET:
                            lockTime.text = multiLanguageText.instance.Get("MENU_CAN_UNLOCK");   //未解锁 显示当前状态
                            break;
                        case (int)UnitState.UNIT_NO_MEET:
                            lockTime.text = multiLanguageText.instance.Get("MENU_NOT_UNLOCK");
                            break;
                    }
                    break;
                case 1:
                    _isUnLock = true;                                                               //解锁成功
                    if ((int)DataManger.instance.getData(_nodeID, UnitDataType.DATA_UNIT_STATE) == (int)UnitState.UNIT_UPDATE)       //判断当前刷新状态
                    {
                        _isLevelup = true;
                        nodeIcon.color = Color.gray;
                        // GetEndTime must contain this node's ID whenever its state is
                        // UNIT_UPDATE.
                        _developTime = DataManger.instance.GetEndTime()[_nodeID];
                        TechUpdateManager.instance.AddUpdateTime(_nodeID,nodeType, _developTime);
                    }
                    else
                    {
                        _isLevelup = false;
                        nodeIcon.color = Color.white;
                        lockTime.text = string.Empty;
                    }
                    break;
            }
        
        
    }

    public void UpdateNodeData()
    {
        InitData();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means inactive nodes are not refreshed
        // and re-enabling adds no duplicate handler.
        TechUpdateManager.instance.updateUINodeInfo += UpdateNodeData;
    }

    private void OnDisable()
    {
        TechUpdateManager.instance.updateUINodeInfo -= UpdateNodeData;
    }
}
