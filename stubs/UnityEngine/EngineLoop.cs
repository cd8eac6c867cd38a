// Stand-in for the Unity engine: the frame loop (Start, Update, coroutines, LateUpdate, destroy, level load)
// and the coroutine waits. Not part of Unity's API: the host and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static List<GameObject> Objects = new List<GameObject>();
		static readonly List<(Object obj, float time)> s_ToDestroy = new List<(Object, float)>();
		internal static string s_PendingLevel;
		/// <summary>While a level's objects are built, Awake and OnEnable wait until all of them are there.</summary>
		internal static List<GameObject> s_Building;

		/// <summary>Builds a level's objects, as the level's scene would hold them (set by the host).</summary>
		public static Action<string> LevelBuilder;

		/// <summary>Set by Application.Quit (and by Ctrl+C in the host).</summary>
		public static bool QuitRequested;

		/// <summary>Exceptions thrown by the game's scripts (Unity logs them and goes on).</summary>
		public static List<Exception> Exceptions = new List<Exception>();

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		/// <summary>Runs one frame: Start, FixedUpdate (one fixed step a frame), Update, coroutines, LateUpdate, destroys, a pending level load.</summary>
		public static void Frame()
		{
			Time.Advance();
			var behaviours = Objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.m_Components)
				.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour mb in behaviours)
				if (mb && !mb.m_Started && mb.isActiveAndEnabled)
				{
					mb.m_Started = true;
					Messages.Send(mb, "Start", null);
				}
			foreach (MonoBehaviour mb in behaviours)
				if (mb && mb.m_Started && mb.isActiveAndEnabled) Messages.Call(mb, "FixedUpdate", null);
			foreach (MonoBehaviour mb in behaviours)
				if (mb && mb.m_Started && mb.isActiveAndEnabled) Messages.Call(mb, "Update", null);
			foreach (Rigidbody body in Objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<Rigidbody>().ToList())
				body.Step(Time.deltaTime);
			foreach (MonoBehaviour mb in behaviours)
				if (mb)
					foreach (Coroutine co in mb.m_Coroutines.ToList())
						if (mb && !co.m_Done && co.IsReady()) co.Step();
			foreach (MonoBehaviour mb in behaviours)
				if (mb && mb.m_Started && mb.isActiveAndEnabled) Messages.Call(mb, "LateUpdate", null);
			foreach (var d in s_ToDestroy.Where(d => d.time <= Time.time).ToList())
			{
				s_ToDestroy.Remove(d);
				DestroyNow(d.obj);
			}
			if (s_PendingLevel != null) LoadLevelNow();
			PlayerPrefs.SaveIfChanged();
		}

		/// <summary>Runs frames until the condition holds or the game quits; false when maxFrames ran out first.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				if (QuitRequested) return false;
				Frame();
			}
			return condition();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++) Frame();
		}

		/// <summary>Runs the game for the given game time in seconds.</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end && !QuitRequested) Frame();
		}

		/// <summary>Destroys every object and clears the engine's state, as a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToList()) if (go) DestroyNow(go);
			Objects.Clear();
			s_ToDestroy.Clear();
			s_PendingLevel = null;
			QuitRequested = false;
			Exceptions.Clear();
			Application.s_LoadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Physics.nextHit = null;
			PlayerPrefs.Reload();
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_ToDestroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in g.m_Components.ToList()) DestroyComponent(c, g.m_InScene);
					g.m_Destroyed = true;
					Objects.Remove(g);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) return;
				DestroyComponent(comp, comp.gameObject.m_InScene);
				comp.gameObject.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c, bool inScene)
		{
			if (!c) return;
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				if (inScene && mb.m_IsEnabledNow) Messages.Send(mb, "OnDisable", null);
				if (inScene && mb.m_Awoken) Messages.Send(mb, "OnDestroy", null);
			}
			c.m_Destroyed = true;
		}

		static void LoadLevelNow()
		{
			string level = s_PendingLevel;
			s_PendingLevel = null;
			foreach (GameObject go in Objects.Where(g => g && g.transform.parent == null && !g.m_DontDestroy).ToList())
				DestroyNow(go);
			foreach (var d in s_ToDestroy.ToList()) if (!d.obj) s_ToDestroy.Remove(d);
			Application.s_LoadedLevelName = level;
			Debug.Log("Level loaded: " + level);
			s_Building = new List<GameObject>();
			try { LevelBuilder?.Invoke(level); }
			finally
			{
				List<GameObject> built = s_Building;
				s_Building = null;
				foreach (GameObject go in built)
					if (go && go.activeInHierarchy)
						foreach (Component c in go.m_Components.ToList()) (c as Behaviour)?.Activate();
			}
			foreach (GameObject go in Objects.Where(g => g && g.activeInHierarchy).ToList())
				foreach (Component c in go.m_Components.ToList())
					if (c is MonoBehaviour mb && mb && mb.isActiveAndEnabled)
						Messages.Send(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly IEnumerator m_Root;
		internal readonly string m_MethodName;
		internal bool m_Done;
		object m_Wait;
		float m_Until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Root = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}

		internal bool IsReady()
		{
			switch (m_Wait)
			{
				case WaitForSeconds _: return Time.time >= m_Until;
				case WWW www: return www.WaitUntilDone();
				case Coroutine co: return co.m_Done;
				default: return true;
			}
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		internal void Step()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					EngineLoop.ReportException(e);
					more = false;
					m_Stack.Clear();
				}
				if (m_Done) return;
				if (!more)
				{
					if (m_Stack.Count > 0) m_Stack.Pop();
					if (m_Stack.Count == 0) { Stop(); return; }
					m_Wait = null;
					return;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { m_Stack.Push(nested); continue; }
				m_Wait = current;
				if (current is WaitForSeconds w) m_Until = Time.time + w.m_Seconds;
				if (current is Coroutine co && co.m_Done) continue;
				return;
			}
		}
	}
}
