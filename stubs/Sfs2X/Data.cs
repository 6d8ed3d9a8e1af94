// Stand-in for the SmartFox 2X client library (Sfs2X.Entities.Data): SFSObject, a key/value bag of typed values.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		byte GetByte(string key);
		int GetInt(string key);
		float GetFloat(string key);
		string GetUtfString(string key);
		float[] GetFloatArray(string key);
	}

	public class SFSObject : ISFSObject
	{
		// The CLR type of each value is its SFS type; it travels with the value (see Sfs2X.Util.SFSCodec).
		internal readonly Dictionary<string, object> data = new Dictionary<string, object>();

		private T Get<T>(string key) { object v; return data.TryGetValue(key, out v) ? (T)v : default(T); }

		public void PutByte(string key, byte val) { data[key] = val; }
		public void PutInt(string key, int val) { data[key] = val; }
		public void PutFloat(string key, float val) { data[key] = val; }
		public void PutUtfString(string key, string val) { data[key] = val; }
		public void PutFloatArray(string key, float[] val) { data[key] = val; }
		public byte GetByte(string key) { return Get<byte>(key); }
		public int GetInt(string key) { return Get<int>(key); }
		public float GetFloat(string key) { return Get<float>(key); }
		public string GetUtfString(string key) { return Get<string>(key); }
		public float[] GetFloatArray(string key) { return Get<float[]>(key); }
	}
}
