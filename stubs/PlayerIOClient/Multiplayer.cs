// Stand-in for the online game service's multiplayer rooms (not the service's code): rooms kept in
// memory, shared by every client, seeded by the host; joining answers a Connection that reaches no
// server (see Connection). The development-server address is only stored. Callbacks run at once.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
	/// <summary>An address of a game server; stored only, nothing connects to it.</summary>
	public class ServerEndpoint
	{
		public string Address { get; }
		public int Port { get; }

		public ServerEndpoint(string address, int port)
		{
			Address = address;
			Port = port;
		}

		public override string ToString()
		{
			return Address + ":" + Port;
		}
	}

	/// <summary>A running room as listed.</summary>
	public class RoomInfo
	{
		public string Id { get; internal set; }
		public string RoomType { get; internal set; }
		public int OnlineUsers { get; internal set; }
		public Dictionary<string, string> RoomData { get; internal set; }
		internal bool Visible;
		/// <summary>A room a client started closes when its last user leaves; the seeded ones keep running.</summary>
		internal bool ClosesWhenEmpty;

		internal RoomInfo Snapshot()
		{
			return new RoomInfo { Id = Id, RoomType = RoomType, OnlineUsers = OnlineUsers, RoomData = new Dictionary<string, string>(RoomData), Visible = Visible };
		}
	}

	public class Multiplayer
	{
		/// <summary>Every running room by id (the host and tests may read it).</summary>
		public static readonly Dictionary<string, RoomInfo> Rooms = new Dictionary<string, RoomInfo>();

		private readonly Client client;

		/// <summary>Where rooms would be served during development; only stored.</summary>
		public ServerEndpoint DevelopmentServer { get; set; }

		internal Multiplayer(Client client)
		{
			this.client = client;
		}

		/// <summary>Starts a visible room (or replaces one with the same id) with the given users online and room data.</summary>
		public static RoomInfo SeedRoom(string id, string roomType, int onlineUsers, Dictionary<string, string> roomData)
		{
			RoomInfo room = new RoomInfo { Id = id, RoomType = roomType, OnlineUsers = onlineUsers, RoomData = new Dictionary<string, string>(roomData ?? new Dictionary<string, string>()), Visible = true };
			Rooms[id] = room;
			return room;
		}

		/// <summary>Lists the visible rooms of a type whose room data holds every search pair, skipping resultOffset and answering at most resultLimit.</summary>
		public void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Callback<RoomInfo[]> successCallback, Callback<PlayerIOError> errorCallback)
		{
			List<RoomInfo> found = new List<RoomInfo>();
			int skipped = 0;
			foreach (RoomInfo room in Rooms.Values)
			{
				if (!room.Visible || room.RoomType != roomType || !Matches(room, searchCriteria))
					continue;
				if (skipped++ < resultOffset)
					continue;
				if (resultLimit > 0 && found.Count >= resultLimit)
					break;
				found.Add(room.Snapshot());
			}
			successCallback(found.ToArray());
		}

		/// <summary>Joins the room with that id, starting it first if it is not running (a null id picks a new one).</summary>
		public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (roomId == null)
				roomId = Guid.NewGuid().ToString("N");
			RoomInfo room;
			if (!Rooms.TryGetValue(roomId, out room))
			{
				room = new RoomInfo { Id = roomId, RoomType = roomType, OnlineUsers = 0, RoomData = new Dictionary<string, string>(roomData ?? new Dictionary<string, string>()), Visible = visible, ClosesWhenEmpty = true };
				Rooms.Add(roomId, room);
			}
			successCallback(Join(room));
		}

		/// <summary>Joins a running room; an id that no room has is refused.</summary>
		public void JoinRoom(string roomId, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
		{
			RoomInfo room;
			if (roomId == null || !Rooms.TryGetValue(roomId, out room))
			{
				errorCallback(new PlayerIOError(ErrorCode.UnknownRoom, "Unknown room id: " + roomId));
				return;
			}
			successCallback(Join(room));
		}

		private Connection Join(RoomInfo room)
		{
			room.OnlineUsers++;
			return new Connection(room);
		}

		private static bool Matches(RoomInfo room, Dictionary<string, string> searchCriteria)
		{
			if (searchCriteria == null)
				return true;
			foreach (KeyValuePair<string, string> pair in searchCriteria)
			{
				string value;
				if (!room.RoomData.TryGetValue(pair.Key, out value) || value != pair.Value)
					return false;
			}
			return true;
		}
	}
}
