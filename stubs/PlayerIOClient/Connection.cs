// Stand-in for the online game service's room connection (not the service's code): nothing is
// sent anywhere. Each message sent is printed ("Send" lines) and recorded in Connection.Sent; the
// host plays the game server by handing messages to Connection.Deliver, which raises OnMessage on
// every open connection as the real server's messages would (DeliverTo: on one room's connections).
// OnDisconnect comes in the next frame's Update, as the service's client raises the events it
// receives from the frame loop, never inside the call that closed the connection.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayerIOClient
{
	public delegate void MessageReceivedEventHandler(object sender, Message e);
	public delegate void DisconnectEventHandler(object sender, string reason);

	public class Connection
	{
		/// <summary>Every message sent by any connection, oldest first (the host and tests may read or clear it).</summary>
		public static readonly List<Message> Sent = new List<Message>();
		/// <summary>The connections still open.</summary>
		public static readonly List<Connection> Open = new List<Connection>();

		public event MessageReceivedEventHandler OnMessage;
		public event DisconnectEventHandler OnDisconnect;

		/// <summary>The room this connection joined.</summary>
		public RoomInfo Room { get; }
		public bool Connected { get; private set; }

		internal Connection(RoomInfo room)
		{
			Room = room;
			Connected = true;
			Open.Add(this);
		}

		public void Send(string type, params object[] parameters)
		{
			Send(Message.Create(type, parameters));
		}

		public void Send(Message message)
		{
			Sent.Add(message);
			Console.WriteLine(">> server [" + Room.Id + "]: " + message);
		}

		/// <summary>Closes the connection, leaves the room (closing a started room left empty); OnDisconnect follows.</summary>
		public void Disconnect()
		{
			Close("Disconnected by client");
		}

		/// <summary>The server ends the connection with the given reason.</summary>
		public void Close(string reason)
		{
			if (!Connected)
				return;
			Connected = false;
			Open.Remove(this);
			Room.OnlineUsers--;
			if (Room.OnlineUsers == 0 && Room.ClosesWhenEmpty)
				Multiplayer.Rooms.Remove(Room.Id);
			GameObject events = new GameObject("PlayerIO");
			UnityEngine.Object.DontDestroyOnLoad(events);
			events.AddComponent<DisconnectEvent>().raise = () => OnDisconnect?.Invoke(this, reason);
		}

		class DisconnectEvent : MonoBehaviour
		{
			internal Action raise;

			void Update()
			{
				Destroy(gameObject);
				raise();
			}
		}

		/// <summary>Hands a message from the game server to every open connection.</summary>
		public static void Deliver(Message message)
		{
			Console.WriteLine("<< server: " + message);
			foreach (Connection connection in Open.ToArray())
				if (connection.Connected && connection.OnMessage != null)
					connection.OnMessage(connection, message);
		}

		public static void Deliver(string type, params object[] parameters)
		{
			Deliver(Message.Create(type, parameters));
		}

		/// <summary>Hands a message from the game server of one room (its id or room type) to the open connections to that room.</summary>
		public static void DeliverTo(string room, Message message)
		{
			Console.WriteLine("<< server [" + room + "]: " + message);
			foreach (Connection connection in Open.ToArray())
				if (connection.Connected && connection.OnMessage != null && (connection.Room.Id == room || connection.Room.RoomType == room))
					connection.OnMessage(connection, message);
		}
	}
}
