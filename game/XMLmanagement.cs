/*
 * Parses an XML file from persistentDataPath with no external resolver and discards the result.
 */
using UnityEngine;
using System.Xml; 

public class XMLmanagement 
{
	public void LoadXml(string FireName)
	{	
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(Application.persistentDataPath+"//"+FireName);
	}
}
