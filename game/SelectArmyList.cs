/*
 * Keeps one shared copy of the team slot list, where each entry is a unit ID or the marker "Lock"
 * or "Empty", and syncs it with the server through DataManger. LoadServerList subscribes to
 * ServerResponse once, resets the list to the maximum slot count, then replays a Teamlist OK reply
 * to copy the current team. Writes go through ModifiArmyArray, and the local list changes only
 * when a Teamlist or UnlockGrid reply arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectArmyList
{
    public static SelectArmyList instance = new SelectArmyList();

    private GameObject _waitCallback;
    private List<string> _selectArmyArray = new List<string>();
    /// <summary>
    /// Keeps repeated LoadServerList calls from adding duplicate response handlers.
    /// </summary>
    private bool _isListen = false;

    public bool IsEquipmentArmy(string UID)
    {
        for (int i = 0; i < _selectArmyArray.Count; i++)
        {
            if (_selectArmyArray[i] == UID)
            {
                return true;
            }
        }
        return false;
    }

    public void AddArmyToEmpty(string UID)
    {
        for (int i = 0; i < _selectArmyArray.Count; i++)
        {
            if (_selectArmyArray[i] == "Empty")
            {
                ModifiArmyArray(i, UID);
                return;
            }
        }
    }


    public void ModifiArmyArray(int index, string selectID)
    {
        // The local list is not changed here; it is updated when the server replies.
        DataManger.instance.setTeamlist(selectID, index);
        TechUpdateManager.instance.AddWaitingUI(true);
    }

    public void LoadServerList()
    {
        if (!_isListen)
        {
            DataManger.instance.ServerResponse += new DataManger.EventHandlerTwo(UpdateSelectArmyArray);
            _isListen = true;
        }
        int maxCount = (int)DataManger.instance.getData(string.Empty, UnitDataType.DATA_UNIT_TEAM_LIST_MAX);
        // Refilling with "Lock" gives exactly maxCount slots before the indexed copy; with max 5
        // and 3 team entries, slots 0–2 are copied and 3–4 stay "Lock".
        _selectArmyArray.Clear();

        for (int i = 0; i < maxCount; i++)
        {
            _selectArmyArray.Add("Lock");
        }
        TechUpdateManager.instance.AddWaitingUI(true);
        // This direct call acts as an OK reply, copying the data already held and closing the
        // waiting UI opened just above.
        UpdateSelectArmyArray("Teamlist", "OK");
    }

    public void UpdateSelectArmyArray(string key, string value)
    {
        // Closes the waiting UI on every reply, including keys not handled below.
        TechUpdateManager.instance.CloseWaitingUI();

        switch (key)
        {
            case "Teamlist":
            case "UnlockGrid":
                switch (value)
                {
                    case "OK":
                        List<string> teamList = DataManger.instance.getTeamlist();
                        // teamList must not be longer than the slot list sized in LoadServerList,
                        // or the indexed write throws ArgumentOutOfRangeException.
                        for (int i = 0; i < teamList.Count; i++)
                        {
                            _selectArmyArray[i] = teamList[i];
                        }
                        UILobby.instance.UpdateButtomTab();
                        UIInventoryAndShop.instance.LoadInventoryList();
                        TechUpdateManager.instance.UpDateEnableUIInfo();
                        Debug.Log("修改装备兵种成功 :" + key + " : " + value);
                        if (GuideManager.instance != null)
                        {
                            GuideManager.instance.WaitForNetworkOver();
                        }
                        break;
                    case "NO":
                        Debug.Log("修改装备兵种失败 ;" + key + " : " + value);
                        break;
                    case "error":
                        Debug.Log("修改装备兵种失败 ;" + key + " : " + value);
                        break;
                }
                break;

        }
    }
    /// <summary>
    /// Returns the live list, so callers see and share every later change.
    /// </summary>
    public List<string> SelectArmyArray
    {
        get { return _selectArmyArray; }
    }

}
