// Stand-in for two JsonData members that the game's own LitJson build had and LitJson 0.19.0 lacks
// (not that build's code): Inst_Object, the members of a JSON object by name, and Contains(name).
// The extensions are declared outside any namespace so that they reach every caller, as members of
// JsonData would: PVPCommandJsonManage names LitJson.JsonData in full and has no `using LitJson`.
using System.Collections.Generic;
using LitJson;

public static class JsonDataExtensions
{
	extension(JsonData d)
	{
		// The object's members in their order, as a copy: callers read it (Keys, [name],
		// ContainsKey) and never write through it.
		public IDictionary<string, JsonData> Inst_Object
		{
			get
			{
				Dictionary<string, JsonData> members = new Dictionary<string, JsonData>();
				foreach (string key in d.Keys)
				{
					members.Add(key, d[key]);
				}
				return members;
			}
		}

		// Whether the JSON object has a member of that name.
		public bool Contains(string key)
		{
			return d.ContainsKey(key);
		}
	}
}
