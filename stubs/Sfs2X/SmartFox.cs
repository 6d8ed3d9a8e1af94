// Stand-in for the SmartFox 2X client library (Sfs2X): the client, talking to the SmartFoxServer stand-in over TCP.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Sfs2X.Bitswarm;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		private readonly Queue<Action> queue = new Queue<Action>();
		private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		private readonly Dictionary<int, User> users = new Dictionary<int, User>();
		private BitSwarmClient socket;

		public bool Debug { get; private set; }
		public Logger Logger { get; private set; }
		public bool IsConnected { get; private set; }
		public User MySelf { get; private set; }
		public Room LastJoinedRoom { get; private set; }
		public RoomManager RoomManager { get; private set; } = new RoomManager();
		public UserManager UserManager { get; private set; } = new UserManager();

		public SmartFox() : this(false) { }
		public SmartFox(bool debug) { Debug = debug; Logger = new Logger(this); }

		public void AddEventListener(string type, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> list;
			if (!listeners.TryGetValue(type, out list)) listeners[type] = list = new List<EventListenerDelegate>();
			list.Add(listener);
		}
		public void RemoveAllEventListeners() { listeners.Clear(); }
		public void AddLogListener(LogLevel level, EventListenerDelegate listener) { AddEventListener(Logger.EventType(level), listener); }

		// Everything the socket thread hears is queued here and applied and dispatched by ProcessEvents on the caller's thread.
		internal void Enqueue(Action a) { lock (queue) queue.Enqueue(a); }

		public void ProcessEvents()
		{
			Action[] batch;
			lock (queue) { batch = queue.ToArray(); queue.Clear(); }
			foreach (Action a in batch) a();
		}

		internal void Dispatch(BaseEvent evt)
		{
			List<EventListenerDelegate> list;
			if (!listeners.TryGetValue(evt.Type, out list)) return;
			foreach (EventListenerDelegate l in list.ToArray()) l(evt);
		}

		private void Dispatch(string type, params object[] kv)
		{
			Hashtable args = new Hashtable();
			for (int i = 0; i < kv.Length; i += 2) args[kv[i]] = kv[i + 1];
			Dispatch(new SFSEvent(type, args));
		}

		public void Connect(string host, int port)
		{
			if (socket != null) socket.Close();
			Logger.Log(LogLevel.DEBUG, "Connecting to " + host + ":" + port);
			BitSwarmClient s = socket = new BitSwarmClient();
			s.Connect(host, port,
				(ok, error) => Enqueue(() =>
				{
					if (socket != s) return;
					IsConnected = ok;
					if (!ok) socket = null;
					Dispatch(SFSEvent.CONNECTION, "success", ok, "errorMessage", error ?? "");
				}),
				line => Enqueue(() => { if (socket == s) Handle(JsonNode.Parse(line).AsObject()); }),
				() => Enqueue(() => { if (socket == s) Lost("unknown", true); }));
		}

		public void Disconnect()
		{
			if (socket == null) return;
			socket.Close();
			Lost("manual", false);
		}

		// On a dropped socket (already inside ProcessEvents) the event goes out at once; after Disconnect() at the next ProcessEvents.
		private void Lost(string reason, bool now)
		{
			socket = null;
			IsConnected = false;
			Clear();
			Logger.Log(LogLevel.DEBUG, "Connection lost: " + reason);
			if (now) Dispatch(SFSEvent.CONNECTION_LOST);
			else Enqueue(() => Dispatch(SFSEvent.CONNECTION_LOST));
		}

		private void Clear()
		{
			MySelf = null;
			LastJoinedRoom = null;
			RoomManager.rooms.Clear();
			users.Clear();
			UserManager.UserCount = 0;
		}

		public void Send(BaseRequest request)
		{
			if (socket == null || !IsConnected) return;
			JsonObject m = request.Message();
			Logger.Log(LogLevel.DEBUG, "Sending " + request.GetType().Name);
			socket.Send(m.ToJsonString());
		}

		private User GetUser(JsonNode n)
		{
			int id = (int)n["id"];
			User u;
			if (!users.TryGetValue(id, out u)) users[id] = u = new User();
			u.Name = (string)n["name"];
			return u;
		}

		private Room GetRoom(JsonNode n)
		{
			int id = (int)n["id"];
			Room r = RoomManager.GetRoomById(id);
			if (r == null) { r = new Room { Id = id }; RoomManager.rooms.Add(r); }
			r.Name = (string)n["name"];
			r.GroupId = (string)n["group"];
			r.UserCount = (int)n["count"];
			return r;
		}

		// Applies one server message to the client's state, then dispatches the events the game listens to.
		private void Handle(JsonObject m)
		{
			Room room;
			User user;
			switch ((string)m["t"])
			{
				case "login":
					if (!(bool)m["ok"])
					{
						Dispatch(SFSEvent.LOGIN_ERROR, "errorMessage", (string)m["err"]);
						break;
					}
					Clear();
					MySelf = GetUser(m["user"]);
					foreach (JsonNode r in m["rooms"].AsArray()) GetRoom(r);
					UserManager.UserCount = (int)m["zoneUsers"];
					Dispatch(SFSEvent.LOGIN);
					break;
				case "logout":
					Clear();
					Dispatch(SFSEvent.LOGOUT);
					break;
				case "zone":
					UserManager.UserCount = (int)m["users"];
					break;
				case "roomAdd":
					GetRoom(m["room"]);
					break;
				case "roomRemove":
					RoomManager.rooms.Remove(RoomManager.GetRoomById((int)m["room"]));
					break;
				case "join":
					room = GetRoom(m["room"]);
					room.UserList.Clear();
					foreach (JsonNode u in m["room"]["users"].AsArray()) room.UserList.Add(GetUser(u));
					LastJoinedRoom = room;
					Dispatch(SFSEvent.ROOM_JOIN, "room", room);
					break;
				case "joinError":
					Dispatch(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", (string)m["err"]);
					break;
				case "createError":
					Dispatch(SFSEvent.ROOM_CREATION_ERROR, "errorMessage", (string)m["err"]);
					break;
				case "enter":
					room = RoomManager.GetRoomById((int)m["room"]);
					user = GetUser(m["user"]);
					if (room == null) break;
					if (!room.UserList.Contains(user)) room.UserList.Add(user);
					break;
				case "exit":
					room = RoomManager.GetRoomById((int)m["room"]);
					user = GetUser(m["user"]);
					if (room == null) break;
					room.UserList.Remove(user);
					if (user == MySelf)
					{
						room.UserList.Clear();
						if (LastJoinedRoom == room) LastJoinedRoom = null;
					}
					break;
				case "count":
					room = RoomManager.GetRoomById((int)m["room"]);
					if (room != null) room.UserCount = (int)m["count"];
					break;
				case "pub":
					Dispatch(SFSEvent.PUBLIC_MESSAGE, "sender", GetUser(m["sender"]), "message", (string)m["msg"]);
					break;
				case "ext":
					Dispatch(SFSEvent.EXTENSION_RESPONSE, "cmd", (string)m["cmd"], "params", SFSCodec.Decode(m["params"] as JsonObject));
					break;
			}
		}
	}
}
