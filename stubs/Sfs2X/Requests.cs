// Stand-in for the SmartFox 2X client library (Sfs2X.Requests): the requests the client sends to the server.
using System.Text.Json.Nodes;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
	public abstract class BaseRequest
	{
		internal abstract JsonObject Message();
	}

	public class LoginRequest : BaseRequest
	{
		private readonly string userName, zoneName;
		// Guest login: the password is not checked; an empty name gets a guest name from the server.
		public LoginRequest(string userName, string password, string zoneName) { this.userName = userName ?? ""; this.zoneName = zoneName; }
		internal override JsonObject Message() { return new JsonObject { ["t"] = "login", ["name"] = userName, ["zone"] = zoneName }; }
	}

	public class LogoutRequest : BaseRequest
	{
		internal override JsonObject Message() { return new JsonObject { ["t"] = "logout" }; }
	}

	// A user is in at most one room: joining or creating with autoJoin leaves the previous room.
	public class JoinRoomRequest : BaseRequest
	{
		private readonly string name;
		public JoinRoomRequest(string name) { this.name = name; }
		public JoinRoomRequest(string name, string pass, int roomIdToLeave) { this.name = name; }
		internal override JsonObject Message() { return new JsonObject { ["t"] = "join", ["name"] = name }; }
	}

	public class RoomExtension
	{
	}

	public class RoomSettings
	{
		public string Name { get; set; }
		public string GroupId { get; set; }
		public bool IsGame { get; set; }
		public int MaxUsers { get; set; }
		public int MaxSpectators { get; set; }
		public RoomExtension Extension { get; set; }
		public RoomSettings(string name) { Name = name; GroupId = "default"; MaxUsers = 10; }
	}

	public class CreateRoomRequest : BaseRequest
	{
		private readonly RoomSettings settings;
		private readonly bool autoJoin;
		public CreateRoomRequest(RoomSettings settings, bool autoJoin, Room roomToLeave) { this.settings = settings; this.autoJoin = autoJoin; }
		internal override JsonObject Message()
		{
			return new JsonObject { ["t"] = "create", ["name"] = settings.Name, ["group"] = settings.GroupId, ["game"] = settings.IsGame,
				["max"] = settings.MaxUsers, ["spec"] = settings.MaxSpectators, ["join"] = autoJoin };
		}
	}

	// Sent to every user in the sender's room, the sender included.
	public class PublicMessageRequest : BaseRequest
	{
		private readonly string message;
		public PublicMessageRequest(string message) { this.message = message; }
		internal override JsonObject Message() { return new JsonObject { ["t"] = "pub", ["msg"] = message }; }
	}

	// The server's extension relays cmd and params to the other users in the sender's room.
	public class ExtensionRequest : BaseRequest
	{
		private readonly string cmd;
		private readonly ISFSObject param;
		public ExtensionRequest(string cmd, ISFSObject param) { this.cmd = cmd; this.param = param ?? new SFSObject(); }
		internal override JsonObject Message() { return new JsonObject { ["t"] = "ext", ["cmd"] = cmd, ["params"] = SFSCodec.Encode(param) }; }
	}
}
