// Stand-in for the Unity engine: textures, materials, renderers, sound, animation, camera, physics, GUI and
// Game Center. Nothing is drawn or played: each keeps the state its callers set and read.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A blank picture of its size; LoadImage takes a PNG's or JPEG's size and keeps its bytes.</summary>
	public class Texture2D : Texture
	{
		byte[] m_Data = new byte[0];
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			m_Data = data;
			// Only a PNG's header is read for its size; a JPEG keeps the size it was made with,
			// unlike Unity, which sizes the texture from either format.
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			return true;
		}
		/// <summary>
		/// Both encoders give back the bytes last loaded, or an empty array if none were, unlike
		/// Unity, which encodes the texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return m_Data; }
		public byte[] EncodeToJPG() { return m_Data; }
		public void Apply() { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// The copy takes only shader, main texture and color; values from SetColor, SetFloat and
		/// other textures are not copied, unlike Unity, which copies every property.
		/// </summary>
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return m_Textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		/// <summary>
		/// The offset is ignored here, unlike Unity, which stores it on the material.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
		public void SetColor(string propertyName, Color c) { m_Colors[propertyName] = c; }
		public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return m_Floats.TryGetValue(propertyName, out float f) ? f : 0f; }
	}

	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return m_Material ??= new Material((Shader)null); } set { m_Material = value; } }
		/// <summary>
		/// The shared material is returned as is, unlike Unity, which gives each renderer its own
		/// copy on first access.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { m_Material = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip is one second long in this stub, unlike Unity, which gives the clip's real
		/// duration.
		/// </summary>
		public float length { get { return 1f; } }
	}

	/// <summary>Plays nothing; a clip is "playing" until Stop, unless it loops forever.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			// The curve is the same two keys as Linear, unlike Unity, whose ease-in-out curve
			// flattens at both ends.
			return Linear(timeStart, valueStart, timeEnd, valueEnd);
		}
	}

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
		public float length { get; private set; }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve.keys.Length > 0) length = Math.Max(length, curve.keys[curve.keys.Length - 1].time);
		}
	}

	/// <summary>Keeps its clips; playing one shows nothing and ends at once.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; set; }
		/// <summary>
		/// Always false in this stub, unlike Unity, which is true while a clip plays.
		/// </summary>
		public bool isPlaying { get { return false; } }
		public void AddClip(AnimationClip c, string newName) { m_Clips[newName] = c; }
		public void RemoveClip(AnimationClip c)
		{
			foreach (var pair in new List<KeyValuePair<string, AnimationClip>>(m_Clips)) if (pair.Value == c) m_Clips.Remove(pair.Key);
		}
		public AnimationClip GetClip(string n) { return m_Clips.TryGetValue(n, out AnimationClip c) ? c : null; }
		public bool Play() { return true; }
		public bool Play(string animation) { return m_Clips.ContainsKey(animation); }
		public void Stop() { }
		public void Stop(string n) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float angularDrag { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		/// <summary>A torque on a unit body: it speeds the spin up at once, as far as maxAngularVelocity lets it.</summary>
		public void AddTorque(Vector3 torque)
		{
			angularVelocity += torque;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}

		/// <summary>One physics step: the body turns by its spin, the drag slows it, and a slow spin stops.</summary>
		internal void Step(float dt)
		{
			if (angularVelocity == Vector3.zero) return;
			transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			angularVelocity *= Mathf.Max(0f, 1f - dt * angularDrag);
			if (angularVelocity.magnitude < 0.005f) angularVelocity = Vector3.zero;
		}
	}

	/// <summary>An orthographic camera over the fixed screen: screen points map to world points and back.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float depth { get; set; }

		public static Camera main
		{
			get
			{
				GameObject tagged = GameObject.FindWithTag("MainCamera");
				return tagged ? tagged.GetComponent<Camera>() : (Camera)FindObjectOfType(typeof(Camera));
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
	}

	/// <summary>There is no physics scene: a ray hits what a test sets as the next hit, else nothing.</summary>
	public static class Physics
	{
		public static Transform nextHit;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!nextHit) return false;
			hitInfo.transform = nextHit;
			hitInfo.collider = nextHit.GetComponent<Collider>();
			hitInfo.point = nextHit.position;
			return true;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}
	public class GUISkin : Object { }

	/// <summary>Immediate-mode GUI is drawn by OnGUI, which the stand-in never calls: no button is ever pressed.</summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin { get; set; }
		public static Color color { get; set; }
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
	}

	/// <summary>Game Center: never authenticated here, so nothing is reported.</summary>
	public static class Social
	{
		static readonly LocalUser s_LocalUser = new LocalUser();
		public static ILocalUser localUser { get { return s_LocalUser; } }
		public static IAchievement CreateAchievement() { return new Achievement(); }
		public static void ShowAchievementsUI() { }

		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		}

		sealed class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public void ReportProgress(Action<bool> callback) { callback?.Invoke(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		void ReportProgress(Action<bool> callback);
	}
}
