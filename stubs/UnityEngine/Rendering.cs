// Stand-in for the Unity engine (UnityEngine): renderers, mesh filter, particles, GUITexture and the perspective Camera.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		// renderer.material is the renderer's own copy, made on first use (a blank one when the scene gave none)
		[NonSerialized] bool ownCopy;
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		void Own()
		{
			if (ownCopy) return;
			ownCopy = true;
			sharedMaterials = sharedMaterials.Length == 0 ? new[] { new Material { name = "Default" } }
				: Array.ConvertAll(sharedMaterials, m => m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material { name = "Default" });
		}
		public Material material { get { Own(); return sharedMaterials[0]; } set { ownCopy = true; sharedMaterial = value; } }
		public Material[] materials { get { Own(); return sharedMaterials; } set { ownCopy = true; sharedMaterials = value; } }
	}
	public class TrailRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { foreach (Camera c in Engine.Live<Camera>()) if (c.enabled && c.tag == "MainCamera") return c; return null; }
		}
		public static Camera mainCamera { get { return main; } }

		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformDirection(position - transform.position);
			float z = p.z == 0 ? 1e-6f : p.z;
			return new Vector3(0.5f + p.x / (2 * z * TanHalf * aspect), 0.5f + p.y / (2 * z * TanHalf), p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * position.z * TanHalf * aspect, (position.y - 0.5f) * 2 * position.z * TanHalf, position.z);
			return transform.position + transform.TransformDirection(local);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 1));
			return new Ray(transform.position, far - transform.position);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
