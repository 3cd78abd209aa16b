/*
 * Keeps one player's networked objects and applies incoming network commands to them by network
 * view ID. Start registers the instance in YaHooNetworkManager's NetAI map under playerID, and
 * OnDestroy removes it, which is how ManagerNetwork's handlers find it. Move, damage, occupation
 * and method-call requests each search the unit list in order and act on the first unit with the
 * matching ID. Team controllers are created on demand as extra components on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NetworkAImanager : MonoBehaviour {

    public String playerID = string.Empty;

    //玩家擁有的所有網路物件
    private List<NetworkViewOBJ> _unitList = new List<NetworkViewOBJ>();

    private List<NetworkTeamControll> _teamControlList = new List<NetworkTeamControll>();

    public List<NetworkViewOBJ> UnitList
    {

        get { return _unitList; }

    }

    public List<NetworkTeamControll> TeamControlList
    {

        get { return _teamControlList; }

    }


    public NetworkViewOBJ getUnitOBj(int myID)
    {
        for (int i = 0; i < _unitList.Count; i++)
        {
            if (_unitList[i].networkViewID == myID)
            {
                return _unitList[i];
            }
        }

        return null;

    }

    /// <summary>
    /// Returns the controller for teamID; the first request for an ID adds a new
    /// NetworkTeamControll owned by this player, and later requests for that ID return the same
    /// component.
    /// </summary>
    public NetworkTeamControll GetTeamControlOBJ(int teamID)
    {

        for (int i = 0; i < _teamControlList.Count; i++)
        {
            if (_teamControlList[i].teamID == teamID)
            {
                return _teamControlList[i];
            }
        }

        NetworkTeamControll nowTeam = this.gameObject.AddComponent<NetworkTeamControll>();
        nowTeam.teamID = teamID;
        nowTeam.owenrID = this.playerID;
        _teamControlList.Add(nowTeam);

        return nowTeam;
    }

    public void setMove(int id, float X, float Y, float Z)
    {
        for (int i = 0; i < _unitList.Count; i++)
        {
            if (_unitList[i].networkViewID == id)
            {
                Vector3 movePoint = new Vector3(X, Y, Z);
                _unitList[i].setUnitMove(movePoint);
                break;
            }
        }
    }

    /// <summary>
    /// Damages the first live unit whose ID matches; null entries left by destroyed units are
    /// logged and skipped, and an ID with no match is logged as an old message.
    /// </summary>
    public void SetDamageInfo(int id, float damage, string attackName)
    {
        bool isMessageOld = true;
        for (int i = 0; i < _unitList.Count; i++)
        {
            if (_unitList[i] != null && _unitList[i].networkViewID == id)
            {
                _unitList[i].TakeDamageNetwork(damage, attackName);
                isMessageOld = false;
                break;
            }
            else if (_unitList[i] == null)
            {
                Debug.Log("已销毁 ：" + _unitList[i]);
            }
        }

        if (isMessageOld)
        {
            Debug.Log("Old message, unit ID : " + id + " has destroyed!!");
        }

    }


    void Awake()
    {

    }

    void Start()
    {
        // Dictionary.Add throws on a duplicate key, so only one manager per playerID may be
        // registered at a time.
        YaHooNetworkManager.instance.NetAI.Add(playerID, this);

        //进入游戏开始赋予编号
        if (playerID == "Master")
        {
            // Only the Master player numbers its units here, in list order, so the unit at index 0
            // gets ID 0; units added after Start are not numbered by this loop.
            int numberForGiveID = 0;
            foreach (NetworkViewOBJ item in _unitList)
            {
                item.networkViewID = numberForGiveID;
                numberForGiveID++;

            }
        }
    }

    public void SetOccupation(int netID, string methodName, string playerID, bool isholding)
    {
        if (getUnitOBj(netID) == null)
        {
            return;
        }

        if (methodName == "Back")
        {
            getUnitOBj(netID).GetComponent<holdTrigger>().Back();
        }
        else if (methodName == "Holding")
        {
            getUnitOBj(netID).GetComponent<holdTrigger>().Holding(playerID, isholding);
        }
        else if (methodName == "SetHoldedName")
        {
            getUnitOBj(netID).GetComponent<holdTrigger>().SetHoldedName(playerID, isholding);
        }
    }

    /// <summary>
    /// objID must box an int or the cast throws; param goes to the first matching unit as one
    /// object[] argument, and DontRequireReceiver means a missing method is ignored.
    /// </summary>
    public void CallMethod(object objID, object methodName, object[] param)
    {

        int _id = (int)objID;

        foreach (NetworkViewOBJ networkOBJ in _unitList)
        {
            if (_id == networkOBJ.networkViewID)
            {

                if (param != null)
                {
                    networkOBJ.SendMessage(methodName.ToString(), param, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    networkOBJ.SendMessage(methodName.ToString(), SendMessageOptions.DontRequireReceiver);
                }

                break;
            }
        }

    }

    //當使用者離線的時候, 將所有的單位都清空
    public void DestroyAllObj()
    {
        Debug.Log(playerID);

        foreach (NetworkViewOBJ unit in _unitList)
        {
            Debug.Log(unit.networkViewID);
            if (unit != null && unit.objType == NetworkViewOBJ.ObjType.Type_Unit)
            {
                unit.GetComponent<unitManager>().Death();
            }
            else if (unit != null && unit.objType == NetworkViewOBJ.ObjType.Type_Building)
            {
                unit.GetComponent<building>().DestroyUnit();
            }

        }

        // The list is cleared before the delayed destroy, so ID lookups find nothing during the 4
        // s wait; the GameObject is then destroyed, and its OnDestroy unregisters this player.
        _unitList.Clear();
        StartCoroutine(wait(4f));
    }


    IEnumerator wait(float t)
    {
        yield return new WaitForSeconds(t);
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        YaHooNetworkManager.instance.NetAI.Remove(playerID);
    }

    
}
