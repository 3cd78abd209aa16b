// Stand-in for the online game service's database (not the service's code): tables of
// DatabaseObjects kept in memory, shared by every client, seeded by the host. Loads hand out
// copies; DatabaseObject.Save writes them back. Callbacks run at once, on the caller's thread.
using System.Collections.Generic;

namespace PlayerIOClient
{
	public class BigDB
	{
		/// <summary>The table that holds each user's player object, keyed by ConnectUserId.</summary>
		public const string PlayerObjectsTable = "PlayerObjects";

		/// <summary>Every table by name, each holding its objects by key (the host and tests may read it).</summary>
		public static readonly Dictionary<string, Dictionary<string, DatabaseObject>> Tables = new Dictionary<string, Dictionary<string, DatabaseObject>>();

		private readonly Client client;

		internal BigDB(Client client)
		{
			this.client = client;
		}

		/// <summary>Stores a copy of obj in table under key, making the table if needed.</summary>
		public static void Seed(string table, string key, DatabaseObject obj)
		{
			Store(table, key, obj);
		}

		internal static void Store(string table, string key, DatabaseObject obj)
		{
			Dictionary<string, DatabaseObject> objects;
			if (!Tables.TryGetValue(table, out objects))
			{
				objects = new Dictionary<string, DatabaseObject>();
				Tables.Add(table, objects);
			}
			DatabaseObject copy = obj.Copy();
			copy.Table = table;
			copy.Key = key;
			objects[key] = copy;
		}

		/// <summary>Answers a copy of the object, or null when the table has no such key.</summary>
		public void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
		{
			Dictionary<string, DatabaseObject> objects;
			if (!TryTable(table, out objects, errorCallback))
				return;
			successCallback(Find(objects, key));
		}

		/// <summary>Answers copies of the objects in the order of the keys, null for a missing key.</summary>
		public void LoadKeys(string table, string[] keys, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback)
		{
			Dictionary<string, DatabaseObject> objects;
			if (!TryTable(table, out objects, errorCallback))
				return;
			DatabaseObject[] result = new DatabaseObject[keys.Length];
			for (int i = 0; i < keys.Length; i++)
				result[i] = Find(objects, keys[i]);
			successCallback(result);
		}

		/// <summary>Answers the connected user's player object; a user without one gets a new, empty one.</summary>
		public void LoadMyPlayerObject(Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
		{
			Dictionary<string, DatabaseObject> objects;
			DatabaseObject obj = null;
			if (Tables.TryGetValue(PlayerObjectsTable, out objects))
				obj = Find(objects, client.ConnectUserId);
			if (obj == null)
				obj = new DatabaseObject { Table = PlayerObjectsTable, Key = client.ConnectUserId };
			successCallback(obj);
		}

		private static bool TryTable(string table, out Dictionary<string, DatabaseObject> objects, Callback<PlayerIOError> errorCallback)
		{
			if (Tables.TryGetValue(table, out objects))
				return true;
			errorCallback(new PlayerIOError(ErrorCode.UnknownTable, "The table does not exist: " + table));
			return false;
		}

		private static DatabaseObject Find(Dictionary<string, DatabaseObject> objects, string key)
		{
			DatabaseObject obj;
			return objects.TryGetValue(key, out obj) ? obj.Copy() : null;
		}
	}
}
