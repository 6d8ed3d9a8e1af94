// Stand-in for the SmartFox 2X client library (Sfs2X.Logging): log levels and the logger that sends log events.
using System.Collections;
using Sfs2X.Core;

namespace Sfs2X.Logging
{
	public enum LogLevel { DEBUG = 100 }

	public class Logger
	{
		private readonly SmartFox sfs;
		public Logger(SmartFox sfs) { this.sfs = sfs; }

		internal static string EventType(LogLevel level) { return "log" + level; }

		// Log listeners get the message (Params["message"]) through ProcessEvents; DEBUG only when the client was made with debug on.
		public void Log(LogLevel level, string message)
		{
			if (level == LogLevel.DEBUG && !sfs.Debug) return;
			Hashtable args = new Hashtable();
			args["message"] = message;
			sfs.Enqueue(() => sfs.Dispatch(new BaseEvent(EventType(level), args)));
		}
	}
}
