// Stand-in for the SmartFoxServer 2X game server: zone "Basketball", guest login, rooms, public messages, extension relay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

// Protocol: one JSON object per line each way, "t" naming the message (see Handle and the client's Sfs2X.SmartFox.Handle).
public class SmartFoxServer
{
	public const string Zone = "Basketball";

	private class Client
	{
		public TcpClient Tcp;
		public StreamWriter Writer;
		public int Id;
		public string Name;
		public bool LoggedIn;
		public Room Room;
	}

	private class Room
	{
		public int Id, MaxUsers, MaxSpectators;
		public string Name, Group;
		public bool IsGame;
		public readonly List<Client> Users = new List<Client>();
	}

	private readonly object gate = new object();
	private readonly List<Client> clients = new List<Client>();
	private readonly List<Room> rooms = new List<Room>();
	private TcpListener listener;
	private int nextUserId = 1, nextRoomId = 1;

	public int Port { get; private set; }
	public bool Verbose = true;

	public static void Main(string[] args)
	{
		SmartFoxServer server = new SmartFoxServer();
		server.Start(args.Length > 0 ? int.Parse(args[0]) : 9933);
		Console.WriteLine("SmartFoxServer stand-in: zone " + Zone + " on 127.0.0.1:" + server.Port + " (Ctrl+C stops)");
		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		stop.WaitOne();
		server.Stop();
	}

	// Port 0 picks a free port; returns the port listened on.
	public int Start(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Thread t = new Thread(Accept);
		t.IsBackground = true;
		t.Start();
		return Port;
	}

	public void Stop()
	{
		listener.Stop();
		lock (gate) foreach (Client c in clients.ToArray()) c.Tcp.Close();
	}

	private void Log(string s) { if (Verbose) Console.WriteLine("[sfs] " + s); }

	private void Accept()
	{
		while (true)
		{
			TcpClient tcp;
			try { tcp = listener.AcceptTcpClient(); } catch (Exception) { return; }
			tcp.NoDelay = true;
			Client c = new Client { Tcp = tcp, Writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
			lock (gate) { c.Id = nextUserId++; clients.Add(c); }
			Thread t = new Thread(() => Serve(c));
			t.IsBackground = true;
			t.Start();
		}
	}

	private void Serve(Client c)
	{
		try
		{
			StreamReader reader = new StreamReader(c.Tcp.GetStream(), new UTF8Encoding(false));
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				JsonObject m = JsonNode.Parse(line).AsObject();
				lock (gate) Handle(c, m);
			}
		}
		catch (Exception) { }
		lock (gate)
		{
			// A lost socket: the user leaves its room and the zone.
			if (c.LoggedIn) Log("lost " + c.Name);
			LeaveRoom(c);
			clients.Remove(c);
			c.Tcp.Close();
			if (c.LoggedIn) { c.LoggedIn = false; ZoneCount(); }
		}
	}

	private static void Send(Client c, JsonObject m)
	{
		try { c.Writer.WriteLine(m.ToJsonString()); } catch (Exception) { }
	}

	private void Broadcast(JsonObject m) { foreach (Client c in clients) if (c.LoggedIn) Send(c, m); }

	private static JsonObject UserJson(Client c) { return new JsonObject { ["id"] = c.Id, ["name"] = c.Name }; }

	private static JsonObject RoomJson(Room r, bool withUsers)
	{
		JsonObject o = new JsonObject { ["id"] = r.Id, ["name"] = r.Name, ["group"] = r.Group, ["count"] = r.Users.Count };
		if (withUsers)
		{
			JsonArray users = new JsonArray();
			foreach (Client u in r.Users) users.Add(UserJson(u));
			o["users"] = users;
		}
		return o;
	}

	private int ZoneUsers() { return clients.FindAll(x => x.LoggedIn).Count; }
	private void ZoneCount() { Broadcast(new JsonObject { ["t"] = "zone", ["users"] = ZoneUsers() }); }

	private void Handle(Client c, JsonObject m)
	{
		string t = (string)m["t"];
		if (t != "login" && !c.LoggedIn) return;
		switch (t)
		{
			case "login":
			{
				string name = (string)m["name"], zone = (string)m["zone"], err = null;
				if (string.IsNullOrEmpty(name)) name = "Guest#" + c.Id;
				if (c.LoggedIn) err = "Already logged in";
				else if (zone != Zone) err = "Zone " + zone + " does not exist";
				else if (clients.Exists(x => x.LoggedIn && x.Name == name)) err = "User name " + name + " is already logged in";
				if (err != null) { Send(c, new JsonObject { ["t"] = "login", ["ok"] = false, ["err"] = err }); break; }
				c.Name = name;
				c.LoggedIn = true;
				Log("login " + name);
				JsonArray list = new JsonArray();
				foreach (Room r in rooms) list.Add(RoomJson(r, false));
				Send(c, new JsonObject { ["t"] = "login", ["ok"] = true, ["user"] = UserJson(c), ["rooms"] = list, ["zoneUsers"] = ZoneUsers() });
				ZoneCount();
				break;
			}
			case "logout":
				Log("logout " + c.Name);
				LeaveRoom(c);
				c.LoggedIn = false;
				Send(c, new JsonObject { ["t"] = "logout" });
				ZoneCount();
				break;
			case "create":
			{
				string name = (string)m["name"];
				if (rooms.Exists(x => x.Name == name)) { Send(c, new JsonObject { ["t"] = "createError", ["err"] = "Room " + name + " already exists" }); break; }
				Room r = new Room { Id = nextRoomId++, Name = name, Group = (string)m["group"], IsGame = (bool)m["game"], MaxUsers = (int)m["max"], MaxSpectators = (int)m["spec"] };
				rooms.Add(r);
				Log("room created " + name + " by " + c.Name);
				Broadcast(new JsonObject { ["t"] = "roomAdd", ["room"] = RoomJson(r, false) });
				if ((bool)m["join"]) Join(c, r);
				break;
			}
			case "join":
			{
				string name = (string)m["name"];
				Room r = rooms.Find(x => x.Name == name);
				if (r == null) Send(c, new JsonObject { ["t"] = "joinError", ["err"] = "Room " + name + " does not exist" });
				else Join(c, r);
				break;
			}
			case "pub":
				if (c.Room == null) break;
				foreach (Client u in c.Room.Users)
					Send(u, new JsonObject { ["t"] = "pub", ["sender"] = UserJson(c), ["msg"] = (string)m["msg"] });
				break;
			case "ext":
				// The room's extension: each command goes with its params to the other users in the sender's room.
				if (c.Room == null) break;
				foreach (Client u in c.Room.Users)
					if (u != c) Send(u, new JsonObject { ["t"] = "ext", ["cmd"] = (string)m["cmd"], ["params"] = m["params"]?.DeepClone() });
				break;
		}
	}

	private void Join(Client c, Room r)
	{
		string err = c.Room == r ? "Already in room " + r.Name : r.Users.Count >= r.MaxUsers ? "Room " + r.Name + " is full" : null;
		if (err != null) { Send(c, new JsonObject { ["t"] = "joinError", ["err"] = err }); return; }
		LeaveRoom(c);
		r.Users.Add(c);
		c.Room = r;
		Log(c.Name + " joined " + r.Name + " (" + r.Users.Count + "/" + r.MaxUsers + ")");
		Send(c, new JsonObject { ["t"] = "join", ["room"] = RoomJson(r, true) });
		foreach (Client u in r.Users)
			if (u != c) Send(u, new JsonObject { ["t"] = "enter", ["room"] = r.Id, ["user"] = UserJson(c) });
		Broadcast(new JsonObject { ["t"] = "count", ["room"] = r.Id, ["count"] = r.Users.Count });
	}

	// Rooms are made by users and go when their last user leaves.
	private void LeaveRoom(Client c)
	{
		Room r = c.Room;
		if (r == null) return;
		foreach (Client u in r.Users) Send(u, new JsonObject { ["t"] = "exit", ["room"] = r.Id, ["user"] = UserJson(c) });
		r.Users.Remove(c);
		c.Room = null;
		Log(c.Name + " left " + r.Name);
		if (r.Users.Count > 0) { Broadcast(new JsonObject { ["t"] = "count", ["room"] = r.Id, ["count"] = r.Users.Count }); return; }
		rooms.Remove(r);
		Log("room removed " + r.Name);
		Broadcast(new JsonObject { ["t"] = "roomRemove", ["room"] = r.Id });
	}
}
