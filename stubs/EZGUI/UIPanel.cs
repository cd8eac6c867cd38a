// Stand-in for the sprite UI kit: panels and their transitions. A transition ("Bring In Forward",
// "Dismiss Forward", ...) takes transitionDuration seconds of game time; bringing a panel in
// activates it first. When the transition ends, the temporary transition delegates added before
// are called once and dropped. Nothing moves on screen.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	public delegate void TempTransitionDelegate(UIPanelBase panel, EZTransition transition);

	static readonly string[] s_TransitionNames = { "Bring In Forward", "Bring In Back", "Dismiss Forward", "Dismiss Back" };

	public float transitionDuration = 0.3f;
	/// <summary>When set, the panel is deactivated at the end of a dismiss.</summary>
	public bool deactivateAllOnDismiss;

	Runtime m_Runtime;

	// The delegates and the running transition are not copied when the object is instantiated.
	sealed class Runtime
	{
		internal object owner;
		internal List<TempTransitionDelegate> tempDelegates = new List<TempTransitionDelegate>();
		internal EZTransition running;
	}

	Runtime State
	{
		get
		{
			if (m_Runtime == null || !ReferenceEquals(m_Runtime.owner, this)) m_Runtime = new Runtime { owner = this };
			return m_Runtime;
		}
	}

	/// <summary>Called once, when the next transition that runs to its end ends.</summary>
	public void AddTempTransitionDelegate(TempTransitionDelegate del)
	{
		State.tempDelegates.Add(del);
	}

	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		StartTransition(s_TransitionNames[(int)mode]);
	}

	/// <summary>Starts the transition of that name; one still running is cut off and never ends.</summary>
	public void StartTransition(string transName)
	{
		int mode = System.Array.IndexOf(s_TransitionNames, transName);
		if (mode < 0)
		{
			Debug.LogWarning("Panel " + name + " has no transition " + transName);
			return;
		}
		if (mode <= (int)UIPanelManager.SHOW_MODE.BringInBack && !gameObject.activeSelf) gameObject.SetActive(true);
		var transition = new EZTransition(transName, transitionDuration);
		State.running = transition;
		EZTransitionRunner.Run(this, transition);
	}

	internal void EndTransition(EZTransition transition)
	{
		Runtime state = State;
		if (state.running != transition) return;
		state.running = null;
		if (deactivateAllOnDismiss && transition.name.StartsWith("Dismiss")) gameObject.SetActive(false);
		TempTransitionDelegate[] dels = state.tempDelegates.ToArray();
		state.tempDelegates.Clear();
		foreach (TempTransitionDelegate del in dels) del(this, transition);
	}
}

public class UIPanel : UIPanelBase
{
}

/// <summary>One run of a panel transition.</summary>
public class EZTransition
{
	public readonly string name;
	public readonly float duration;

	public EZTransition(string name, float duration)
	{
		this.name = name;
		this.duration = duration;
	}
}

/// <summary>
/// Ends the running transitions when their time is up. It lives on an object of its own that
/// survives level loads, so a panel's transition ends even when the panel is inactive by then.
/// </summary>
class EZTransitionRunner : MonoBehaviour
{
	static EZTransitionRunner s_Instance;

	readonly List<(UIPanelBase panel, EZTransition transition, float end)> m_Running = new List<(UIPanelBase, EZTransition, float)>();

	internal static void Run(UIPanelBase panel, EZTransition transition)
	{
		if (!s_Instance)
		{
			var go = new GameObject("UI transitions");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<EZTransitionRunner>();
		}
		s_Instance.m_Running.Add((panel, transition, Time.time + transition.duration));
	}

	void Update()
	{
		foreach (var run in m_Running.ToArray())
		{
			if (run.panel && Time.time < run.end) continue;
			m_Running.Remove(run);
			if (run.panel) run.panel.EndTransition(run.transition);
		}
	}
}
