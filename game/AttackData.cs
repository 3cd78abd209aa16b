/*
 * Builds a protobuf-serializable record of one user's (ID, Other) integer pairs, keyed by
 * insertion order.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class AttackData
{
	[ProtoMember(2, IsRequired = true)]
	public string userID;
	
	private Dictionary<string, int> data;
	
	[ProtoMember(1, IsRequired = true)]
	public Dictionary<int, Dictionary<string, int>> messages = new Dictionary<int, Dictionary<string, int>>();
	
	public AttackData ()
	{
	}


	
	public void setUserID(string userID){
		this.userID = userID ;
	}
	
	
	public void setData(int id, int other){
		// A fresh dictionary on each call keeps earlier entries from sharing one map.
		data = new Dictionary<string, int>() ;
		data.Add("ID", id) ;
		data.Add ("Other", other);
		
		// Keys follow Count, so entries get 0, 1, 2 and so on, and numbering restarts at 0 after
		// ClearIndex.
		messages.Add(messages.Count, data);
		
	}



	public void ClearIndex(){
		messages.Clear();
	}

}
