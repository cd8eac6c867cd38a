// Stand-in for the Unity engine: Application, Time, Screen, Input, Debug, PlayerPrefs (kept in a file),
// SystemInfo and the engine's enums and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public enum SystemLanguage { English, Russian, German, French, Spanish, Unknown }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { None, Escape, Space, Return, Menu }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public static class Application
	{
		internal static string s_LoadedLevelName = "";
		static readonly List<string> s_Levels = new List<string>();

		/// <summary>Android, as the game is built (UNITY_ANDROID).</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>The system's language: GAME_LANGUAGE (English, Russian) where set, else the machine's culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string setting = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				if (!string.IsNullOrEmpty(setting) && Enum.TryParse(setting, true, out SystemLanguage lang)) return lang;
				return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
			}
		}

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		/// <summary>The level's number in the order levels were first loaded.</summary>
		public static int loadedLevel { get { return s_Levels.IndexOf(s_LoadedLevelName); } }

		/// <summary>Loads the level at the end of this frame: what DontDestroyOnLoad did not keep is destroyed.</summary>
		public static void LoadLevel(string name)
		{
			if (!s_Levels.Contains(name)) s_Levels.Add(name);
			EngineLoop.s_PendingLevel = name;
		}

		public static void LoadLevel(int index) { LoadLevel(s_Levels[index]); }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineLoop.QuitRequested = true;
		}
	}

	public static class Time
	{
		/// <summary>The fixed game time one frame takes.</summary>
		public const float FrameStep = 1f / 30f;
		static double s_Time;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return FrameStep; } }

		internal static void Advance() { s_Time += FrameStep; }
		internal static void Reset() { s_Time = 0; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	/// <summary>No touches and no keys unless a test sets them.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

		internal static void Reset() { touches = new Touch[0]; keysHeld.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	/// <summary>
	/// Kept in a file (PLAYER_PREFS_FILE, else PlayerPrefs.xml beside the program), so a second start finds the
	/// saved game: what a frame changed is written at its end, as a phone keeps its preferences.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static bool s_Dirty;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.xml") : path;
			}
		}

		internal static string Folder { get { return Path.GetDirectoryName(Path.GetFullPath(FilePath)); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) Reload();
				return s_Values;
			}
		}

		/// <summary>Reads the file again, as a new start of the program does.</summary>
		public static void Reload()
		{
			s_Values = new Dictionary<string, object>();
			s_Dirty = false;
			if (!File.Exists(FilePath)) return;
			foreach (XElement e in XDocument.Load(FilePath).Root.Elements())
			{
				string key = (string)e.Attribute("key"), v = e.Value;
				switch (e.Name.LocalName)
				{
					case "int": s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
					case "float": s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
					default: s_Values[key] = v; break;
				}
			}
		}

		internal static void SaveIfChanged() { if (s_Dirty) Save(); }

		public static void Save()
		{
			s_Dirty = false;
			if (s_Values == null) return;
			var root = new XElement("prefs", s_Values.Select(p => new XElement(
				p.Value is int ? "int" : p.Value is float ? "float" : "string",
				new XAttribute("key", p.Key),
				Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
			Directory.CreateDirectory(Folder);
			new XDocument(root).Save(FilePath);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); s_Dirty = true; }

		public static void SetInt(string key, int value) { Values[key] = value; s_Dirty = true; }
		public static void SetFloat(string key, float value) { Values[key] = value; s_Dirty = true; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; s_Dirty = true; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
	}

	public static class SystemInfo
	{
		/// <summary>One id per machine and user, as a phone's device id stays the same between starts.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return (Environment.MachineName + "-" + Environment.UserName).GetHashCode().ToString("x8"); }
		}
	}

	/// <summary>The device's busy indicator: a phone shows a spinner; nothing to show here.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
	}

	/// <summary>Push notes are the phone's: registering gives no device token here.</summary>
	public static class NotificationServices
	{
		public static void RegisterForNotifications(NotificationType types) { }
		public static void RegisterForNotifications(NotificationType types, bool registerForRemote) { }
		public static byte[] deviceToken { get { return null; } }
	}

	public struct LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName)
		{
			if (!s_Names.Contains(layerName)) s_Names.Add(layerName);
			return s_Names.IndexOf(layerName);
		}
	}
}
