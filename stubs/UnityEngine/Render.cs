// Stand-in for the Unity engine: meshes, renderers, materials, the camera and the sound classes,
// with the members the game's scripts call. Nothing is drawn and nothing is heard: these hold the
// data the scripts set and read. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			triangles = new int[0];
			colors = new Color[0];
			uv = new Vector2[0];
		}

		// Each vertex takes the sum of its triangles' face normals, normalised.
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i + 1]] - vertices[triangles[i]];
				Vector3 b = vertices[triangles[i + 2]] - vertices[triangles[i]];
				Vector3 n = new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++)
				if (normals[i].magnitude > 0) normals[i] /= normals[i].magnitude;
		}

		// Bounds serve the renderer's culling, which the stand-in does not have.
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public int renderQueue = 2000;

		public Material() { }
		public Material(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			renderQueue = source.renderQueue;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = { new Material() };
		bool ownsMaterial;

		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } }

		// The first use gives this renderer its own copy of the material, as in Unity.
		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					sharedMaterials = (Material[])sharedMaterials.Clone();
					sharedMaterials[0] = new Material(sharedMaterials[0]);
					ownsMaterial = true;
				}
				return sharedMaterials[0];
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class CanvasRenderer : Component
	{
		Material material = new Material();

		public Material GetMaterial() { return material; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// A perspective ray from the camera through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			float x = (2f * position.x / Screen.width - 1f) * tan * Screen.width / Screen.height;
			float y = (2f * position.y / Screen.height - 1f) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	// Plays nothing: there is no sound device here.
	public class AudioSource : Behaviour
	{
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Sprite : Object { }
}
