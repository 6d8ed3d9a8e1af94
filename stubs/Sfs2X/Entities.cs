// Stand-in for the SmartFox 2X client library (Sfs2X.Entities): users, rooms and the client's lists of them.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
	public class User
	{
		public string Name { get; internal set; }
	}

	public class Room
	{
		public int Id { get; internal set; }
		public string Name { get; internal set; }
		public string GroupId { get; internal set; }
		public bool IsHidden { get; internal set; }
		public bool IsPasswordProtected { get; internal set; }
		public int UserCount { get; internal set; }
		// Known only for joined rooms (as with the real server).
		public List<User> UserList { get; private set; } = new List<User>();
		public override string ToString() { return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]"; }
	}

	public class RoomManager
	{
		internal readonly List<Room> rooms = new List<Room>();
		public List<Room> GetRoomList() { return new List<Room>(rooms); }
		public Room GetRoomById(int id) { return rooms.Find(r => r.Id == id); }
	}

	public class UserManager
	{
		// Users logged into the zone on the server.
		public int UserCount { get; internal set; }
	}
}
