// Stand-in for the SmartFox 2X client library (Sfs2X.Bitswarm): the TCP socket, one JSON message per line, read on a background thread.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Sfs2X.Bitswarm
{
	public class BitSwarmClient
	{
		private TcpClient tcp;
		private StreamWriter writer;
		private bool closed;
		private readonly object gate = new object();

		// Callbacks run on the background thread.
		public void Connect(string host, int port, Action<bool, string> connected, Action<string> received, Action lost)
		{
			Thread t = new Thread(() =>
			{
				StreamReader reader;
				try
				{
					TcpClient c = new TcpClient();
					c.NoDelay = true;
					c.Connect(host, port);
					lock (gate)
					{
						tcp = c;
						if (closed) { c.Close(); return; }
						NetworkStream ns = c.GetStream();
						reader = new StreamReader(ns, new UTF8Encoding(false));
						writer = new StreamWriter(ns, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
					}
				}
				catch (Exception e) { connected(false, e.Message); return; }
				connected(true, null);
				try
				{
					string line;
					while ((line = reader.ReadLine()) != null) received(line);
				}
				catch (Exception) { }
				lost();
			});
			t.IsBackground = true;
			t.Start();
		}

		public void Send(string line)
		{
			lock (gate)
			{
				if (writer == null || closed) return;
				try { writer.WriteLine(line); } catch (Exception) { }
			}
		}

		public void Close()
		{
			lock (gate)
			{
				closed = true;
				if (tcp != null) tcp.Close();
			}
		}
	}
}
