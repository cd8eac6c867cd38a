// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// with the scene's object list, messages sent by name, and Instantiate copying an object with its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Models Unity's object graph in memory. A GameObject holds a list of components whose first
	/// entry is its Transform. Registering an object adds it and its children to
	/// EngineLoop.Objects, and then each Behaviour on an active object is activated: Awake is sent
	/// once, then OnEnable. Later activation changes from SetActive, enabled or AddComponent go
	/// through Activate and SetEnabledNow, which record whether OnEnable was sent, so OnEnable and
	/// OnDisable stay paired; while EngineLoop.s_Building is set, these calls wait until the level
	/// builder is done. Instantiate copies a GameObject tree without registering it, points the
	/// copied fields at the copies, then registers the whole clone, and Messages finds methods by
	/// name through reflection, caching each type and name.
	/// </summary>
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the short type name, as "Player (GameObject)", where Unity also writes the
		/// namespace, as "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (obj) EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// <summary>The array's element type is the type asked for, so callers may cast it to that array type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<object>();
			foreach (GameObject go in EngineLoop.Objects)
			{
				if (!go || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (c && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			Array typed = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object Instantiate(Object original) { return Instantiate(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original, null);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t) { t.position = position; t.rotation = rotation; }
			return copy;
		}

		static Object Instantiate(Object original, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component comp)
			{
				GameObject go = (GameObject)Instantiate(comp.gameObject, null);
				return go.m_Components[comp.gameObject.m_Components.IndexOf(comp)];
			}
			if (!(original is GameObject source)) return (Object)original.MemberwiseClone();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Value is Component c) RemapFields(c, map);
			clone.Register();
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, false);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform t)
				{
					map[t] = go.transform;
					go.transform.CopyLocal(t);
					continue;
				}
				// MemberwiseClone copies every field, private and unserialized ones too, and
				// RemapFields later replaces only object references and arrays. A field holding a
				// List or a single [Serializable] class object therefore stays shared with the
				// original, whereas Unity's Instantiate carries over only serialized fields and
				// gives the clone its own lists and nested objects.
				var copy = (Component)c.MemberwiseClone();
				copy.m_GameObject = go;
				copy.ResetRuntimeState();
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children.ToList())
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		/// <summary>Points a copy's fields at the copied objects; an array of a [Serializable] class is copied element by element, as Unity does.</summary>
		static void RemapFields(object c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
					else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is object e && map.TryGetValue(e, out object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (v is Array list && f.FieldType.GetElementType() is Type plain && plain.IsClass && plain != typeof(string) && Attribute.IsDefined(plain, typeof(SerializableAttribute)))
					{
						var copy = (Array)list.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is object o) { o = s_MemberwiseClone.Invoke(o, null); RemapFields(o, map); copy.SetValue(o, i); }
						f.SetValue(c, copy);
					}
				}
		}
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		internal bool m_InScene;
		Transform m_Transform;

		/// <summary>
		/// Any string is accepted as a tag here, where Unity throws when a tag not defined in the
		/// project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene) Register();
		}

		/// <summary>Puts this object and its children into the scene: Awake and OnEnable where active.</summary>
		internal void Register()
		{
			foreach (GameObject go in transform.SelfAndDescendants())
			{
				if (go.m_InScene) continue;
				go.m_InScene = true;
				EngineLoop.Objects.Add(go);
				EngineLoop.s_Building?.Add(go);
			}
			if (EngineLoop.s_Building != null) return;
			foreach (GameObject go in transform.SelfAndDescendants())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToList())
						(c as Behaviour)?.Activate();
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			SetActiveStates(new[] { this }, value);
		}

		/// <summary>Sets the objects' own active flags, then sends OnEnable or OnDisable where that changed
		/// whether an object is active in the hierarchy, so a script sees every flag already set.</summary>
		void SetActiveStates(IEnumerable<GameObject> objects, bool value)
		{
			var before = transform.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject go in objects) go.m_ActiveSelf = value;
			if (!m_InScene || EngineLoop.s_Building != null) return;
			if (value)
			{
				foreach (GameObject go in transform.SelfAndDescendants())
					if (go.activeInHierarchy && !before.Contains(go))
						foreach (Component c in go.m_Components.ToList()) (c as Behaviour)?.Activate();
			}
			else
			{
				foreach (GameObject go in before)
					foreach (Component c in go.m_Components.ToList()) (c as Behaviour)?.Deactivate();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			SetActiveStates(transform.SelfAndDescendants().ToList(), state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_InScene && activeInHierarchy && EngineLoop.s_Building == null) (c as Behaviour)?.Activate();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => c && c.GetType().Name == type); }
		public T[] GetComponents<T>() { return m_Components.Where(c => c && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.m_Components).Where(c => c && c is T).Cast<T>().ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToList())
				if (c is MonoBehaviour mb && mb) received |= Messages.Send(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		/// <summary>
		/// The options argument is ignored. Each object is sent the message with
		/// DontRequireReceiver, so no error is logged when nothing in the hierarchy receives it,
		/// unlike Unity, which logs one under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (GameObject go in transform.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList())
				go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in EngineLoop.Objects.Where(g => g && g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineLoop.Objects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		/// <summary>
		/// An undefined tag simply matches no object here and gives null, while Unity throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return EngineLoop.Objects.FirstOrDefault(g => g && g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal virtual void ResetRuntimeState() { m_Destroyed = false; }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Camera camera { get { return gameObject.camera; } }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_IsEnabledNow;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!gameObject || !gameObject.m_InScene || !gameObject.activeInHierarchy) return;
				if (value) Activate(); else SetEnabledNow(false);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject && gameObject.activeInHierarchy; } }

		internal override void ResetRuntimeState()
		{
			base.ResetRuntimeState();
			m_Awoken = m_Started = m_IsEnabledNow = false;
		}

		internal void Activate()
		{
			if (!this) return;
			if (!m_Awoken)
			{
				m_Awoken = true;
				Messages.Send(this, "Awake", null);
			}
			if (m_Enabled && this && gameObject.activeInHierarchy) SetEnabledNow(true);
		}

		internal void Deactivate() { SetEnabledNow(false); }

		void SetEnabledNow(bool on)
		{
			if (m_IsEnabledNow == on) return;
			m_IsEnabledNow = on;
			Messages.Send(this, on ? "OnEnable" : "OnDisable", null);
			if (!on && this is MonoBehaviour mb && !gameObject.activeInHierarchy) mb.StopAllCoroutines();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal bool useGUILayout = true;

		internal override void ResetRuntimeState()
		{
			base.ResetRuntimeState();
			m_Coroutines = new List<Coroutine>();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = (IEnumerator)Messages.Call(this, methodName, value);
			return StartCoroutine(routine, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine, methodName);
			m_Coroutines.Add(co);
			co.Step();
			if (co.m_Done) m_Coroutines.Remove(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_Coroutines.Where(c => c.m_MethodName == methodName).ToList()) co.Stop();
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in m_Coroutines.Where(c => c.m_Root == routine).ToList()) co.Stop();
		}
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_Coroutines.ToList()) co.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			// The call runs as a coroutine here, so StopAllCoroutines cancels a pending Invoke,
			// while in Unity Invoke is not a coroutine and is cancelled by CancelInvoke instead.
			StartCoroutine(InvokeLater(methodName, time, -1f), "Invoke:" + methodName);
		}

		IEnumerator InvokeLater(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			do
			{
				Messages.Send(this, methodName, null);
				if (repeatRate < 0) yield break;
				yield return new WaitForSeconds(repeatRate);
			} while (true);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal void CopyLocal(Transform t)
		{
			m_LocalPosition = t.m_LocalPosition;
			m_LocalRotation = t.m_LocalRotation;
			m_LocalScale = t.m_LocalScale;
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return gameObject;
			foreach (Transform child in m_Children.ToList())
				foreach (GameObject go in child.SelfAndDescendants()) yield return go;
		}

		internal void SetParentRaw(Transform p)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			SetParentRaw(p);
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (p && p.gameObject.m_InScene && !gameObject.m_InScene) gameObject.Register();
		}
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.m_Children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { Vector3 s = m_Parent ? m_Parent.lossyScale : Vector3.one; return Vector3.Scale(s, m_LocalScale); }
		}

		public Vector3 position
		{
			get { return m_Parent ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = m_Parent ? m_Parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_Parent ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * Mathf.Rad2Deg); }
	}

	public enum Space { World, Self }

	/// <summary>Calls a behaviour's method by name, as the engine does for Awake, Update and SendMessage.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo Find(Type type, string name, object value)
		{
			if (!s_Cache.TryGetValue((type, name), out MethodInfo[] methods))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				s_Cache[(type, name)] = methods = list.ToArray();
			}
			return methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
		}

		internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name, null) != null; }

		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				EngineLoop.ReportException(e.InnerException);
				return null;
			}
		}

		/// <summary>Sends the message; a method returning IEnumerator runs as a coroutine (as Start may).</summary>
		internal static bool Send(Behaviour b, string name, object value)
		{
			if (!(b is MonoBehaviour mb)) return false;
			MethodInfo m = Find(mb.GetType(), name, value);
			if (m == null) return false;
			object result = Call(mb, name, value);
			if (result is IEnumerator routine && mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			return true;
		}
	}
}
