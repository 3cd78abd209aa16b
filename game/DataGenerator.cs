/*
 * Turns JSON text into PlayerIO DatabaseObject trees. CreateBaseData reads a file through
 * FileHelper and hands the text to toDataBase. toDataBase parses a top-level JSON object and
 * stores each object-valued entry in the dictionary under its key. TraverseObject and
 * TraverseArray call each other recursively and map every JSON value kind to the matching
 * DatabaseObject or DatabaseArray setter.
 */
using System;
using System.Collections.Generic;
using PlayerIOClient;
using LitJson;
using UnityEngine;



public class DataGenerator
{
    
	/// <summary>
	/// CreateBaseData fills this dictionary, and callers then read the entries by their top-level
	/// JSON key.
	/// </summary>
	public Dictionary<string, DatabaseObject> testData = new Dictionary<string, DatabaseObject>();
	

	public void toDataBase(string jsonData, Dictionary<string, DatabaseObject> testData)
	{

        JsonData tempData = JsonMapper.ToObject(jsonData);
        // The parsed root must be a JSON object, because its keys are read through Inst_Object.
        foreach (string dataName in tempData.Inst_Object.Keys)
        {
            if (tempData[dataName].IsObject)
            { 
                // Dictionary.Add throws if the key is already present, for example when the same
                // file is loaded twice into one generator.
                testData.Add(dataName, TraverseObject(tempData[dataName])); 
            }
            else
            { 
                // Top-level values that are not objects are skipped, and only a log line is
                // written.
                Debug.Log("有错误！");
            }
        }
	}
	
	public DatabaseObject TraverseObject(JsonData data)
	{
		DatabaseObject result = new DatabaseObject();
		foreach (string key in data.Inst_Object.Keys)
		{
			// A JSON null becomes an empty DatabaseObject instead of being left out.
			if(data[key]==null)
			{
				result.Set(key, new DatabaseObject());	
			}
			else if(data[key].IsArray)
			{
				result.Set(key, TraverseArray(data[key]));	
			}
			else if(data[key].IsBoolean)
			{
				result.Set(key,(bool)data[key]);	
			}
			else if(data[key].IsDouble)
			{
				// Doubles are narrowed to float, so digits beyond about seven significant figures
				// are lost. For example, 0.123456789 is stored as roughly 0.1234568.
				result.Set(key,(float)(double)data[key]);	
			}
			else if(data[key].IsInt)
			{
				result.Set(key,(int)data[key]);	
			}
			else if(data[key].IsLong)
			{
				result.Set(key,(Int64)data[key]);	
			}
			else if(data[key].IsObject)
			{
				result.Set(key, TraverseObject(data[key]));	
			}
			else if(data[key].IsString)
			{
				result.Set(key,(string)data[key]);	
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Array elements keep their order. Null elements are skipped, so later
	/// indexes shift down.
	/// </summary>
	public DatabaseArray TraverseArray(JsonData data)
	{
		DatabaseArray result = new DatabaseArray();
		for(int i = 0;i<data.Count;i++)
		{
			if(data[i]==null)
			{
				continue;
			}
			if(data[i].IsArray)
			{
				result.Add(TraverseArray(data[i]));	
			}
			else if(data[i].IsBoolean)
			{
				result.Add((bool)data[i]);	
			}
			else if(data[i].IsDouble)
			{
				result.Add((float)(double)data[i]);	
			}
			else if(data[i].IsInt)
			{
				result.Add((int)data[i]);	
			}
			else if(data[i].IsLong)
			{
				result.Add((Int64)data[i]);	
			}
			else if(data[i].IsObject)
			{
				result.Add(TraverseObject(data[i]));	
			}
			else if(data[i].IsString)
			{
				result.Add((string)data[i]);	
			}
		}
		
		return result;
	}

    public void CreateBaseData(string path,string flieName)
    {
        // path and flieName are passed unchanged to FileHelper.OpenFile.
        toDataBase(FileHelper.OpenFile(path, flieName), testData);
    }
	
	
	
}
