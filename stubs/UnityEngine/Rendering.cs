// Part of the stand-in for the Unity 4 engine: Renderer, Material, Texture, Camera, ParticleSystem (nothing is drawn).
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	// A blank texture: the art is a placeholder.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Texture mainTexture { get; set; }

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTexture = source.mainTexture;
		}
	}

	// material / materials give this renderer its own copies on first use; sharedMaterial does not.
	public class Renderer : Component
	{
		Material[] sharedMaterials = new Material[0];
		[NoClone] bool ownsMaterials;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		public Material[] materials
		{
			get
			{
				if (!ownsMaterials)
				{
					sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
					ownsMaterials = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; ownsMaterials = true; }
		}
		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() };
				return materials[0];
			}
			set { sharedMaterial = value; ownsMaterials = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		const float fieldOfView = 60f;

		// The first enabled camera tagged MainCamera among active scene objects; null when there is none.
		public static Camera main
		{
			get
			{
				foreach (var g in Scene.Live())
				{
					if (!g.activeInHierarchy || g.tag != "MainCamera") continue;
					var c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// Screen pixels (origin bottom left) and z = distance in front of the perspective camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = p.z * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float k = h / (Screen.height / 2f);
			var local = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	// Nothing is drawn, so playing shows nothing.
	public sealed class ParticleSystem : Component
	{
		public void Play() { }
	}
}
