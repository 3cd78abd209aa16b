/*
 * Singleton that, in non-network games, turns TaskDataManage's way config JSON into named arrays
 * of Vector3 during Awake. LoadWayPointByIndex returns one array by name. Each top-level key names
 * a route whose entries are keyed by index strings and hold PosX, PosY and PosZ as strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

public class SceneWayPointManager : MonoBehaviour
{
    static public SceneWayPointManager instance;

    private JsonData _wayPointData; 

    public Dictionary<string, Vector3[]> wayPoint = new Dictionary<string, Vector3[]>();

    void Awake()
    {
        instance = this;
        LoadSceneWayPoint();
    }

    public void LoadSceneWayPoint()
    {
        // In network mode, or with no config, the dictionary stays empty and every lookup throws
        // KeyNotFoundException.
        if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network || TaskDataManage.instance.GetWayConfig() == null)
        {
            return;
        }

        _wayPointData = TaskDataManage.instance.GetWayConfig();

        foreach(string name in ((IDictionary)_wayPointData).Keys)
        {
            int count = 0;
            // The array size is the entry count, so the index keys must be exactly 0..count-1.
            // Keys "0","1","2" give length 3, while keys "0","1","3" throw
            // IndexOutOfRangeException at "3".
            count = ((ICollection)_wayPointData[name]).Count;

            Vector3[] vTemp = new Vector3[count];
            foreach(string t_pos in ((IDictionary)_wayPointData[name]).Keys)
            {
                Vector3 posTemp = Vector3.zero;
                // The stored numbers are written with a decimal point, whatever the device's culture.
                posTemp.x = float.Parse((string)_wayPointData[name][t_pos]["PosX"], CultureInfo.InvariantCulture);
                posTemp.y = float.Parse((string)_wayPointData[name][t_pos]["PosY"], CultureInfo.InvariantCulture);
                posTemp.z = float.Parse((string)_wayPointData[name][t_pos]["PosZ"], CultureInfo.InvariantCulture);

                vTemp[int.Parse(t_pos)] = posTemp;                        
            }

            // Add throws on a name that is already present, so calling LoadSceneWayPoint a second
            // time throws ArgumentException.
            wayPoint.Add(name,vTemp);
        }
    }

    public Vector3[] LoadWayPointByIndex(string wayName)
    {
        // Throws KeyNotFoundException for an unknown route name.
        return wayPoint [wayName];
    }
}
