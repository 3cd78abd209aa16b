// Seeds the online service stand-in from the shipped data, as the live service would hold it:
// the BigDB tables (game/Data/tables.json names the JSON file of each table;
// each file goes through the game's own DataGenerator, one object a top-level key) and the
// running rooms that the game lists and joins (Data/rooms.json, else the rooms the code names).
using System.Collections.Generic;
using System.IO;
using LitJson;
using PlayerIOClient;

public static class Seed
{
	/// <summary>game/Data/: the folder above the service's file store.</summary>
	public static string DataFolder => Path.GetDirectoryName(GameFS.Folder.TrimEnd('/', '\\'));

	public static void All()
	{
		// ManagerInitDataTools reads its fixtures from the folder that this setting names.
		if (System.Environment.GetEnvironmentVariable("GAME_FIXTURES_PATH") == null)
			System.Environment.SetEnvironmentVariable("GAME_FIXTURES_PATH", DataFolder);
		Tables();
		Rooms();
	}

	public static void Tables()
	{
		Dictionary<string, string> files = new Dictionary<string, string> { { "GameData", "unitytestgame.json" }, { "TasksState", "TasksState.json" } };
		string list = Path.Combine(DataFolder, "tables.json");
		if (File.Exists(list))
		{
			files.Clear();
			JsonData map = JsonMapper.ToObject(File.ReadAllText(list));
			foreach (string table in map.Keys) files[table] = (string)map[table];
		}
		foreach (KeyValuePair<string, string> pair in files)
		{
			string file = Path.Combine(DataFolder, pair.Value);
			if (!File.Exists(file))
			{
				System.Console.WriteLine("Seed: no data file " + file);
				continue;
			}
			Dictionary<string, DatabaseObject> objects = new Dictionary<string, DatabaseObject>();
			new DataGenerator().toDataBase(File.ReadAllText(file), objects);
			foreach (KeyValuePair<string, DatabaseObject> obj in objects) BigDB.Seed(pair.Key, obj.Key, obj.Value);
		}
	}

	// rooms.json: [ { "id": ..., "type": ..., "onlineUsers": n, "roomData": { "RoomName": ..., ... } }, ... ]
	public static void Rooms()
	{
		string file = Path.Combine(DataFolder, "rooms.json");
		if (!File.Exists(file))
		{
			// The server list (yahooNetwork.RefreshServer "ServerRoom", names from RoomData "RoomName";
			// one user online, as the UserState table lists for Server01),
			// the login room (LoginInitialServers) and the research room (DataManger.joinRAD).
			Multiplayer.SeedRoom("Server01", R.Server.ServerRoomType, 1, new Dictionary<string, string> { { "RoomName", "Server 01" } });
			Multiplayer.SeedRoom("InitialData", "InitialData", 0, null);
			Multiplayer.SeedRoom("ResearchAndDevelopment", "ResearchAndDevelopment", 0, null);
			return;
		}
		foreach (JsonData room in JsonMapper.ToObject(File.ReadAllText(file)))
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			if (room.ContainsKey("roomData"))
				foreach (string key in room["roomData"].Keys) data[key] = room["roomData"][key].ToString();
			int users = room.ContainsKey("onlineUsers") ? (int)room["onlineUsers"] : 0;
			Multiplayer.SeedRoom((string)room["id"], (string)room["type"], users, data);
		}
	}
}
