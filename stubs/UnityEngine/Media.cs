// Stand-in for the Unity engine's cameras, renderers, materials, animation and audio: no rendering, no sound, timing only.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public float depth;
		public bool orthographic;
		public float orthographicSize = 5f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				// Only the object's own active flag and tag are checked here, not the parents'
				// active flags or the camera's enabled flag; Unity's main camera must be enabled
				// and active in the hierarchy.
				foreach (GameObject go in Engine.SceneObjects())
					if (go.activeSelf && go.tag == "MainCamera" && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		// Half the view's height at distance 1 (perspective) or the half height (orthographic).
		float Half(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Half(v.z);
			if (h == 0)
				h = 1e-6f;
			return new Vector3((v.x / (h * aspect) + 1) * 0.5f * Screen.width, (v.y / h + 1) * 0.5f * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float h = Half(s.z);
			Vector3 v = new Vector3((s.x / Screen.width * 2 - 1) * h * aspect, (s.y / Screen.height * 2 - 1) * h, s.z);
			return transform.position + transform.rotation * v;
		}
	}

	public class Renderer : Component
	{
		public bool castShadows = true;
		public bool receiveShadows = true;
		Material shared;
		bool own;

		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }

		// As in Unity, reading material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!own && shared != null)
				{
					shared = new Material(shared);
					own = true;
				}
				return shared;
			}
			set { shared = value; own = true; }
		}

		internal override void AfterClone() { own = false; }
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, whereas Unity gives null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public sealed class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color c)
		{
			colors[propertyName] = c;
		}
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored in this stub; Unity allocates a texture of that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors = new Color[0];
		}

		/// <summary>
		/// Both are empty here; Unity computes the normals and bounds from the mesh's vertices and
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh shared;

		// As in Unity, reading mesh gives this filter a mesh of its own.
		public Mesh mesh { get { return shared ?? (shared = new Mesh()); } set { shared = value; } }
	}

	public sealed class Light : Behaviour
	{
		// As in Unity, the intensity stays between 0 and 8.
		float level = 1f;
		public float intensity { get { return level; } set { level = Mathf.Clamp(value, 0, 8); } }
	}

	public sealed class GUIText : Behaviour
	{
		public string text = "";
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogDensity = 0.01f;
	}

	public struct LayerMask
	{
		static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };

		/// <summary>
		/// An unknown name is added as a new layer and its index returned in this stub; Unity
		/// returns -1 for it.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName))
				names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public static class Resources
	{
		// No art ships: a blank placeholder texture named after the path.
		public static Object Load(string path)
		{
			// Unity returns null when no asset exists at the path; this always returns a texture.
			Texture2D t = new Texture2D(2, 2);
			t.name = path;
			return t;
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public AnimationClip(float length) { this.length = length; }
	}

	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float length;
		public WrapMode wrapMode;
		public bool enabled;
		internal float startTime;

		public float time { get { return (Time.time - startTime) * speed; } set { startTime = Time.time - value / (speed == 0 ? 1 : speed); } }

		internal bool Playing { get { return enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length); } }
	}

	// Named clips with lengths; Play restarts a clip, which plays for length/speed seconds of game time.
	public sealed class Animation : Behaviour
	{
		public const float PlaceholderLength = 1f;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return State(name); } }

		/// <summary>
		/// Any unknown name gets a new state of the placeholder length, so the indexer never gives
		/// null and Play always returns true; Unity gives null and false for a clip never added.
		/// </summary>
		AnimationState State(string name)
		{
			AnimationState s;
			if (!states.TryGetValue(name, out s))
			{
				s = new AnimationState { name = name, length = PlaceholderLength, wrapMode = wrapMode };
				states[name] = s;
			}
			return s;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = State(newName);
			s.length = c.length;
			if (clip == null)
				clip = c;
		}

		public bool Play(string name)
		{
			foreach (AnimationState other in states.Values)
				other.enabled = false;
			AnimationState s = State(name);
			s.enabled = true;
			s.time = 0;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
				s.enabled = false;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.Playing)
						return true;
				return false;
			}
		}

		// The clip now playing, for the host's dump.
		public string Playing()
		{
			foreach (AnimationState s in states.Values)
				if (s.Playing)
					return s.name;
			return null;
		}

		internal override void AfterClone()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in states.Values)
				copy[s.name] = new AnimationState { name = s.name, speed = s.speed, length = s.length, wrapMode = s.wrapMode };
			states = copy;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Play makes isPlaying true for the clip's length (real time, as sound goes on when the game time stops).
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		float started;

		public void Play()
		{
			playing = clip != null;
			started = Time.realtimeSinceStartup;
		}

		public void Pause() { playing = false; }

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.realtimeSinceStartup - started < clip.length); }
		}
	}
}
