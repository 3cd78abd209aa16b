using System;
using System.Collections.Generic;
using PlayerIOClient;
using LitJson;
using UnityEngine;



/// <summary>
/// Turns a JSON test file into Player.IO DatabaseObject trees, keyed by each top-level property
/// name.
/// </summary>
public class DataGenerator
{
    
	public Dictionary<string, DatabaseObject> testData = new Dictionary<string, DatabaseObject>();
	

	/// <summary>
	/// Every top-level value must be a JSON object; other values are only logged and skipped. A
	/// duplicate key already in testData makes Add throw.
	/// </summary>
	public void toDataBase(string jsonData, Dictionary<string, DatabaseObject> testData)
	{

        JsonData tempData = JsonMapper.ToObject(jsonData);
        foreach (string dataName in tempData.Inst_Object.Keys)
        {
            if (tempData[dataName].IsObject)
            { 
                testData.Add(dataName, TraverseObject(tempData[dataName])); 
            }
            else
            { 
                Debug.Log("有错误！");
            }
        }
	}
	
	public DatabaseObject TraverseObject(JsonData data)
	{
		DatabaseObject temp = new DatabaseObject();
		foreach (string str in data.Inst_Object.Keys)
		{
			// JSON null becomes an empty DatabaseObject, so the key is still present.
			if(data[str]==null)
			{
				temp.Set(str, new DatabaseObject());	
			}
			else if(data[str].IsArray)
			{
				temp.Set(str, TraverseArray(data[str]));	
			}
			else if(data[str].IsBoolean)
			{
				temp.Set(str,(bool)data[str]);	
			}
			else if(data[str].IsDouble)
			{
				// Doubles are narrowed to float, so values beyond float precision lose digits.
				temp.Set(str,(float)(double)data[str]);	
			}
			else if(data[str].IsInt)
			{
				temp.Set(str,(int)data[str]);	
			}
			else if(data[str].IsLong)
			{
				temp.Set(str,(Int64)data[str]);	
			}
			else if(data[str].IsObject)
			{
				temp.Set(str, TraverseObject(data[str]));	
			}
			else if(data[str].IsString)
			{
				temp.Set(str,(string)data[str]);	
			}
		}
		
		return temp;
	}
	
	/// <summary>
	/// Array elements keep their order. Null elements are skipped, so later
	/// indexes shift down.
	/// </summary>
	public DatabaseArray TraverseArray(JsonData data)
	{
		DatabaseArray temp = new DatabaseArray();
		for(int i = 0;i<data.Count;i++)
		{
			if(data[i]==null)
			{
				continue;
			}
			if(data[i].IsArray)
			{
				temp.Add(TraverseArray(data[i]));	
			}
			else if(data[i].IsBoolean)
			{
				temp.Add((bool)data[i]);	
			}
			else if(data[i].IsDouble)
			{
				temp.Add((float)(double)data[i]);	
			}
			else if(data[i].IsInt)
			{
				temp.Add((int)data[i]);	
			}
			else if(data[i].IsLong)
			{
				temp.Add((Int64)data[i]);	
			}
			else if(data[i].IsObject)
			{
				temp.Add(TraverseObject(data[i]));	
			}
			else if(data[i].IsString)
			{
				temp.Add((string)data[i]);	
			}
		}
		
		return temp;
	}

    /// <summary>
    /// The path and file name go to FileHelper unchanged, and the loaded entries are added to
    /// testData.
    /// </summary>
    public void CreateBaseData(string path,string flieName)
    {
        toDataBase(FileHelper.OpenFile(path, flieName), testData);
    }
	
	
	
}
