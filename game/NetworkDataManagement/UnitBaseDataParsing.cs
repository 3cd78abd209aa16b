/*
 * Turns each child of the given database object into a UnitBaseData and adds it to
 * unitBaseDataCollection under that child's key. Scalar fields are read directly. The display name
 * is looked up through an icon index into IconName, and the two database arrays are copied into
 * new C# arrays.
 */
using PlayerIOClient;
using System;
using System.Collections.Generic;

namespace NetworkDataManagement
{
    public class UnitBaseDataParsing
	{
	    public UnitBaseDataParsing( List<string> IconName, Dictionary<string, UnitBaseData> unitBaseDataCollection,DatabaseObject obj)
	    {
	        DataParsing(IconName, unitBaseDataCollection, obj);
	    }

	    private void DataParsing(List<string> IconName, Dictionary<string, UnitBaseData> unitBaseDataCollection,DatabaseObject obj)
	    {
	        foreach (KeyValuePair<string, object> item in obj)
	        {
	            DatabaseObject Singleobj = (DatabaseObject) item.Value;
                UnitBaseData data = new UnitBaseData();

	            data.UID = Singleobj.GetString("UID");
	            data.Cost = Singleobj.GetInt("Cost");
	            data.BuildTime = Singleobj.GetInt("BuildTime");
	            data.ModelName = Singleobj.GetString("ModelName");
	            data.TeamUnit = Singleobj.GetInt("TeamUnit");
	            data.isFriend = Singleobj.GetBool("FriendState");
	            // IconIndex is a position in IconName; a value outside the list throws
	            // ArgumentOutOfRangeException.
	            data.name = IconName[Singleobj.GetInt("IconIndex")];
                data.isTeamUnit = Singleobj.GetBool("isTeamUnit");
                data.UnitType = Singleobj.GetInt("UnitArmType");
	            data.isRotateTuret = Singleobj.GetBool("RotateTuret");
	            // Convert.ChangeType accepts any convertible numeric stored value, whichever
	            // numeric type the database kept.
	            data.turretSpeed = (float)Convert.ChangeType(Singleobj.GetValue("TurretSpeed"), typeof (float));

                DatabaseArray arr = Singleobj.GetArray("AttackSchema");
	            data.AttackSchema = new string[arr.Count];
	            for (int i = 0; i < arr.Count; i++)
	            {
	                data.AttackSchema[i] = arr.GetString(i);
	            }
                arr = Singleobj.GetArray("Weights");
	            data.Weights = new int[arr.Count];
	            for (int i = 0; i < arr.Count; i++)
	            {
	                data.Weights[i] = arr.GetInt(i);
	            }
	            // Add throws ArgumentException if the collection already holds this key.
	            unitBaseDataCollection.Add(item.Key, data);
	        }
	    }
	}
}
