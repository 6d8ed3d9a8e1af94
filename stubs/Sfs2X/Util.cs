// Stand-in for the SmartFox 2X client library (Sfs2X.Util): SFSObject to and from JSON, each value tagged with its type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
	public static class SFSCodec
	{
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		// { key: [type, value] }; floats as round-trip strings (NaN and infinities survive).
		public static JsonObject Encode(ISFSObject obj)
		{
			JsonObject o = new JsonObject();
			foreach (KeyValuePair<string, object> kv in ((SFSObject)obj).data)
			{
				object v = kv.Value;
				JsonNode val;
				string tag;
				switch (v)
				{
					case byte b: tag = "byte"; val = b; break;
					case int i: tag = "int"; val = i; break;
					case float f: tag = "float"; val = f.ToString("R", Inv); break;
					case string s: tag = "utf"; val = s; break;
					case float[] a: tag = "float[]"; val = new JsonArray(Array.ConvertAll(a, x => (JsonNode)x.ToString("R", Inv))); break;
					default: throw new ArgumentException("SFSObject: unsupported value for " + kv.Key);
				}
				o[kv.Key] = new JsonArray(tag, val);
			}
			return o;
		}

		public static SFSObject Decode(JsonObject o)
		{
			SFSObject obj = new SFSObject();
			if (o == null) return obj;
			foreach (KeyValuePair<string, JsonNode> kv in o)
			{
				JsonNode v = kv.Value[1];
				switch ((string)kv.Value[0])
				{
					case "byte": obj.PutByte(kv.Key, (byte)v); break;
					case "int": obj.PutInt(kv.Key, (int)v); break;
					case "float": obj.PutFloat(kv.Key, float.Parse((string)v, Inv)); break;
					case "utf": obj.PutUtfString(kv.Key, (string)v); break;
					case "float[]": obj.PutFloatArray(kv.Key, ToFloats(v.AsArray())); break;
				}
			}
			return obj;
		}

		private static float[] ToFloats(JsonArray a)
		{
			float[] f = new float[a.Count];
			for (int i = 0; i < f.Length; i++) f[i] = float.Parse((string)a[i], Inv);
			return f;
		}
	}
}
