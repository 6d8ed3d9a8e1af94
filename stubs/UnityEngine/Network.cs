// Stand-in for the Unity engine (UnityEngine): legacy Network/MasterServer/NetworkView, in-process only (no traffic).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client }
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }
	public enum ConnectionTesterStatus { Undetermined = -2, PrivateIPNoNATPunchthrough = 1, PublicIPIsConnectable = 3 }
	public enum RPCMode { All = 2 }

	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }

	public struct NetworkPlayer
	{
		internal int index;
		public string ipAddress { get { return Network.Address; } }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkMessageInfo { }

	public class HostData
	{
		public string gameType, gameName, comment = "";
		public string[] ip;
		public int port, connectedPlayers, playerLimit;
	}

	public class NetworkView : Behaviour
	{
		// Calls the [RPC] method on this object's scripts (every mode reaches this one process once).
		public void RPC(string name, RPCMode mode)
		{
			foreach (Component c in gameObject.comps.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? Engine.Method(c.GetType(), name) : null;
				if (m != null && m.GetCustomAttribute<RPC>() != null) Engine.Call(c, name, null);
			}
		}
	}

	public static class Network
	{
		public static string natFacilitatorIP = "";
		public static int natFacilitatorPort;
		public static NetworkPeerType peerType { get; private set; }
		internal static int serverPort, maxConnections;
		static readonly List<NetworkPlayer> clients = new List<NetworkPlayer>();
		public static NetworkPlayer[] connections { get { return clients.ToArray(); } }
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }

		internal static void Reset() { peerType = NetworkPeerType.Disconnected; clients.Clear(); MasterServer.hosts.Clear(); MasterServer.listed = new HostData[0]; }

		// This machine's address (the player's --ip setting wins), found without any traffic.
		internal static string Address
		{
			get
			{
				if (!string.IsNullOrEmpty(Engine.IpAddress)) return Engine.IpAddress;
				foreach (System.Net.NetworkInformation.NetworkInterface n in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
					if (n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
						foreach (System.Net.NetworkInformation.UnicastIPAddressInformation a in n.GetIPProperties().UnicastAddresses)
							if (a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a.Address))
								return a.Address.ToString();
				return "127.0.0.1";
			}
		}
		public static bool HavePublicAddress()
		{
			byte[] b = System.Net.IPAddress.Parse(Address).GetAddressBytes();
			return !(b[0] == 10 || b[0] == 127 || b[0] == 192 && b[1] == 168 || b[0] == 172 && b[1] >= 16 && b[1] < 32 || b[0] == 169 && b[1] == 254);
		}
		public static ConnectionTesterStatus TestConnection()
		{
			return HavePublicAddress() ? ConnectionTesterStatus.PublicIPIsConnectable : ConnectionTesterStatus.PrivateIPNoNATPunchthrough;
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			peerType = NetworkPeerType.Server;
			serverPort = listenPort;
			maxConnections = connections;
			return NetworkConnectionError.NoError;
		}
		// Connecting to a host registered in this process: the server side gets OnPlayerConnected, the client OnConnectedToServer.
		public static NetworkConnectionError Connect(HostData host)
		{
			if (!MasterServer.hosts.Contains(host) || host.connectedPlayers >= host.playerLimit)
			{
				Engine.SendAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
				return NetworkConnectionError.ConnectionFailed;
			}
			NetworkPlayer p = new NetworkPlayer { index = clients.Count + 1 };
			clients.Add(p);
			host.connectedPlayers++;
			if (peerType == NetworkPeerType.Disconnected) peerType = NetworkPeerType.Client;
			Engine.SendAll("OnPlayerConnected", p);
			Engine.SendAll("OnConnectedToServer", null);
			return NetworkConnectionError.NoError;
		}
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object o = Object.Instantiate(prefab, position, rotation);
			Engine.Send(Object.GameObjectOf(o), "OnNetworkInstantiate", new NetworkMessageInfo());
			return o;
		}
		public static void RemoveRPCs(NetworkPlayer player, int group) { }
		public static void DestroyPlayerObjects(NetworkPlayer player) { }
	}

	public static class Security
	{
		// No web player sandbox here: nothing to fetch.
		public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout) { return true; }
	}

	public static class MasterServer
	{
		public static string ipAddress = "127.0.0.1";
		public static int port = 23466;
		internal static readonly List<HostData> hosts = new List<HostData>();
		internal static HostData[] listed = new HostData[0];

		public static void RegisterHost(string gameTypeName, string gameName) { RegisterHost(gameTypeName, gameName, ""); }
		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			hosts.RemoveAll(h => h.gameType == gameTypeName && h.port == Network.serverPort);
			hosts.Add(new HostData { gameType = gameTypeName, gameName = gameName, comment = comment, ip = new[] { Network.Address }, port = Network.serverPort, connectedPlayers = 1, playerLimit = Network.maxConnections + 1 });
		}
		public static void RequestHostList(string gameTypeName) { listed = hosts.FindAll(h => h.gameType == gameTypeName).ToArray(); }
		public static HostData[] PollHostList() { return listed; }
	}
}
