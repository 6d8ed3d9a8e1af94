// Stand-in for the Unity engine (UnityEngine): assets - textures, materials, fonts, meshes, clips; missing art is a named blank.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		internal int w = 2, h = 2;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height;
		}
		public void SetPixel(int x, int y, Color color) { if (pixels == null) pixels = new Color[w * h]; pixels[y * w + x] = color; }
		public void Apply() { }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; colors = new Dictionary<string, Color>(source.colors); }
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; else colors[propertyName] = c; }
	}

	public class Font : Object { }

	public class AudioClip : Object
	{
		internal float len = 1;
		public float length { get { return len; } }
	}

	public class Mesh : Object
	{
		Vector2[] uvs = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
		public PhysicMaterial(string name) { this.name = name; }
	}
}
