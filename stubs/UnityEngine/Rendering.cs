// Part of the stand-in for the Unity 4 engine: Renderer, Material, Texture, Camera, ParticleSystem (nothing is drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			textures = new Dictionary<string, Texture>(source.textures);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
	}

	// material / materials give this renderer its own copies on first use; sharedMaterial(s) do not.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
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
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		// The camera tagged MainCamera, else the first one, among active scene objects.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var g in Scene.Live())
				{
					if (!g.activeInHierarchy) continue;
					var c = g.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (g.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		// Screen pixels (origin bottom left) and z = distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographic ? orthographicSize : p.z * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float k = h / (Screen.height / 2f);
			var local = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		[NoClone] bool playing;
		[NoClone] int emitted;

		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return emitted; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Emit(int count) { emitted += count; }
		internal override void EngineAwake() { if (playOnAwake) playing = true; }
	}
}
