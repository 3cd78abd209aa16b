/*
 * Rebuilds the player's state from one database object. userUnitData is cleared and refilled with
 * an entry for every UID listed under "Unit", "Science" and "Extend" in unitList. An entry is
 * unlocked at the stored level when the matching database sub-object contains that UID, and locked
 * otherwise. Running developments are then marked UNIT_UPDATE with their local end times,
 * resources are copied, and the team list is replaced when present. ComparisonData later reads
 * these entries.
 */
using UnityEngine; 
using PlayerIOClient;
using System;
using System.Collections.Generic;

namespace NetworkDataManagement
{
	public class UserDataParsing 
	{
	    public UserDataParsing(Dictionary<string,List<string>> unitList,
	                             Dictionary<string,DateTime> EndTime,
	                             Dictionary<string, int> userResourceData,
	                             Dictionary<string,UserUnitData> userUnitData,
	                            List<string> Teamlist,
	                             DatabaseObject obj)
	    {
	        DataParsing(unitList, EndTime, userResourceData, userUnitData, Teamlist, obj);
	    }

	    private void DataParsing(Dictionary<string, List<string>> unitList,
	                             Dictionary<string, DateTime> EndTime,
	                             Dictionary<string, int> userResourceData,
	                             Dictionary<string, UserUnitData> userUnitData,
	                             List<string> Teamlist,
		                         DatabaseObject obj)
	    {
	        if (userUnitData.Count > 0)
	        {
	            userUnitData.Clear();
	        }
	        // unitList must hold all three of these keys. A UID listed under two categories makes
	        // the second Add throw.
	        string[] typeName = new string[3] { "Unit", "Science", "Extend" };

	        foreach (string name in typeName)
	        {
	            List<string> items = unitList[name];
	            DatabaseObject singleObj = obj.GetObject(name);

	            for (int count = 0; count < items.Count; count++)
	                CreateItem(items[count], name, userUnitData, singleObj);
	        }

            foreach (KeyValuePair<string, object> value in obj.GetObject("DevelopmentTime"))
	        {
	            // Key "R003" is not marked as updating, but its end time is still recorded below.
	            // Every other key must already be in userUnitData.
	            if (!value.Key.Equals("R003"))
	            {
	                userUnitData[value.Key].UnitState = (int)UnitState.UNIT_UPDATE;
	            }
	                // EndTime and userResourceData are not cleared, unlike userUnitData, so keys
	                // already present make Add throw ArgumentException.
	                EndTime.Add(value.Key,((DateTime) value.Value).ToLocalTime());
	        }


            foreach (KeyValuePair<string, object> value in obj.GetObject("Resource"))
	        {
	            // The cast unboxes, so each resource value must be stored as an int.
	            userResourceData.Add(value.Key, (int)value.Value);
	        }
            if (obj.Contains("Teamlist"))
            {
                DatabaseArray IDList = obj.GetArray("Teamlist");
                // Teamlist keeps its old contents when the object has no "Teamlist" field.
                Teamlist.Clear();
                for (int i = 0; i < IDList.Count; i++)
                {
                    Teamlist.Add(IDList.GetString(i));
                }
            }
	    }

	    public void CreateItem(string UID, string Type, Dictionary<string, UserUnitData> userUnitData, DatabaseObject SingleObj)
	    {
	        UserUnitData unitData = new UserUnitData();


	        if (SingleObj.Contains(UID))
	        {
	            // Locked entries keep the default Level, since only unlocked ones read a level
	            // from the database.
	            unitData.UnlockState = 1;
	            unitData.Level = SingleObj.GetInt(UID); 
	        }
	        else
	            unitData.UnlockState = 0;

	        userUnitData.Add(UID, unitData);
	    }
	}
}
