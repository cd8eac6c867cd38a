// Stand-in for the Unity engine: Resources.Load from the Resources/ folder beside the program.
// Text assets are Resources/<path>.xml or .txt; a prefab is Resources/<path>.prefab, a plain XML file:
//   <GameObject name="N" tag="T" active="false">   an object; GameObject children are its child objects
//     <TypeName field="value" other="#Child/Path" prefab="res:Path/In/Resources"/>   a component and its fields
//   </GameObject>
// A field value "#path" names an object of the prefab (relative to its root, "#" the root), "res:" an asset.
// An array is "a; b; c"; a [Serializable] class is "field=value other=value" (its values hold no spaces).
// Art (textures, sounds, materials) is not here: it loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		/// <summary>
		/// The bytes here are the text re-encoded as UTF-8, so a file's byte-order mark or any
		/// non-UTF-8 bytes are lost, whereas Unity gives the asset's raw bytes.
		/// </summary>
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".xml", ".txt" })
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab")) return LoadPrefab(path);
			// Textures, sounds and materials come back as blank objects for any path, even one
			// with no file, whereas Unity's Resources.Load returns null when nothing is found at
			// the path.
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4) { name = Path.GetFileName(path) };
			if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
			if (type == typeof(Material)) return new Material((Shader)null) { name = Path.GetFileName(path) };
			return null;
		}

		/// <summary>
		/// Nothing is unloaded in this stub, and the operation it returns is already finished
		/// because isDone is always true, whereas Unity frees unused assets in the background and
		/// isDone stays false until that ends.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static GameObject LoadPrefab(string path)
		{
			if (s_Prefabs.TryGetValue(path, out GameObject cached) && cached) return cached;
			XElement root = XDocument.Load(Path.Combine(Root, path + ".prefab")).Root;
			var fields = new List<(Component, XElement)>();
			GameObject prefab = Build(root, null, fields);
			foreach (var (component, element) in fields)
				foreach (XAttribute a in element.Attributes()) SetField(component, a.Name.LocalName, a.Value, prefab);
			return s_Prefabs[path] = prefab;
		}

		static GameObject Build(XElement e, Transform parent, List<(Component, XElement)> fields)
		{
			var go = new GameObject((string)e.Attribute("name") ?? "GameObject", false);
			go.tag = (string)e.Attribute("tag") ?? go.tag;
			go.m_ActiveSelf = (string)e.Attribute("active") != "false";
			if (parent) go.transform.SetParentRaw(parent);
			foreach (XElement child in e.Elements())
			{
				if (child.Name.LocalName == "GameObject") { Build(child, go.transform, fields); continue; }
				Type type = FindType(child.Name.LocalName) ?? throw new InvalidDataException("Prefab component type not found: " + child.Name);
				Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				fields.Add((c, child));
			}
			return go;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
				.FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
		}

		static void SetField(Component c, string name, string value, GameObject root)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(c, Parse(value, f.FieldType, root)); return; }
				PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) { p.SetValue(c, Parse(value, p.PropertyType, root)); return; }
			}
			throw new InvalidDataException("Prefab field not found: " + c.GetType().Name + "." + name);
		}

		static object Parse(string value, Type type, GameObject root)
		{
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				string[] parts = value.Length == 0 ? new string[0] : value.Split(';');
				Array array = Array.CreateInstance(element, parts.Length);
				for (int i = 0; i < parts.Length; i++) array.SetValue(Parse(parts[i].Trim(), element, root), i);
				return array;
			}
			if (value.StartsWith("#"))
			{
				string path = value.Substring(1);
				GameObject go = path.Length == 0 ? root : root.transform.Find(path)?.gameObject;
				if (go == null) throw new InvalidDataException("Prefab object not found: " + value);
				return type == typeof(GameObject) ? go : type == typeof(Transform) ? (object)go.transform : go.GetComponent(type);
			}
			if (value.StartsWith("res:")) return Load(value.Substring(4), type);
			if (type == typeof(string)) return value;
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
			{
				float[] n = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			}
			if (Attribute.IsDefined(type, typeof(SerializableAttribute)) && type.IsClass)
			{
				object o = Activator.CreateInstance(type);
				foreach (string[] kv in value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=', 2)))
					type.GetField(kv[0]).SetValue(o, Parse(kv[1], type.GetField(kv[0]).FieldType, root));
				return o;
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}
}
