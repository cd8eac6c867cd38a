// Stand-in for the sprite UI kit: what every control shares. A control keeps its data, its enabled
// flag and its label; a press (Press, the touch device's part) reaches the value-changed delegate
// and the method named by methodToInvoke on scriptWithMethodToInvoke.
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class AutoSpriteControlBase : SpriteBase, IUIObject
{
	/// <summary>The script whose method methodToInvoke names; that method is called on each press.</summary>
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	protected bool m_ControlIsEnabled = true;
	SpriteText m_SpriteText;
	Runtime m_Runtime;

	// Instantiate copies only what the engine would save with the object: the delegate and the data
	// are not part of it, so a copy starts without them.
	sealed class Runtime
	{
		internal object owner;
		internal EZValueChangedDelegate changeDelegate;
		internal object data;
	}

	Runtime State
	{
		get
		{
			if (m_Runtime == null || !ReferenceEquals(m_Runtime.owner, this)) m_Runtime = new Runtime { owner = this };
			return m_Runtime;
		}
	}

	public object Data
	{
		get { return State.data; }
		set { State.data = value; }
	}

	public virtual bool controlIsEnabled
	{
		get { return m_ControlIsEnabled; }
		set { m_ControlIsEnabled = value; }
	}

	/// <summary>Replaces the delegate called when the control's value changes or it is pressed.</summary>
	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		State.changeDelegate = del;
	}

	/// <summary>The control's label: the SpriteText on it or its children, or a new child one.</summary>
	public SpriteText spriteText
	{
		get
		{
			SpriteText st = FindText();
			if (!st)
			{
				var go = new GameObject(name + " text");
				go.transform.SetParent(transform, false);
				st = m_SpriteText = go.AddComponent<SpriteText>();
			}
			return st;
		}
	}

	public virtual string Text
	{
		get { SpriteText st = FindText(); return st ? st.Text : ""; }
		set { spriteText.Text = value; }
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		SpriteText st = FindText();
		if (st) st.Hide(tf);
	}

	SpriteText FindText()
	{
		if (!m_SpriteText)
		{
			SpriteText[] found = GetComponentsInChildren<SpriteText>(true);
			if (found.Length > 0) m_SpriteText = found[0];
		}
		return m_SpriteText;
	}

	/// <summary>Only an enabled control that is shown and active can be touched.</summary>
	protected bool CanBePressed
	{
		get { return controlIsEnabled && !IsHidden() && gameObject.activeInHierarchy; }
	}

	protected void CallValueChanged()
	{
		EZValueChangedDelegate del = State.changeDelegate;
		if (del != null) del(this);
	}

	/// <summary>Calls the method methodToInvoke names on scriptWithMethodToInvoke, with no arguments.</summary>
	protected void InvokeTargetMethod()
	{
		if (!scriptWithMethodToInvoke || string.IsNullOrEmpty(methodToInvoke)) return;
		for (System.Type t = scriptWithMethodToInvoke.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			try
			{
				m.Invoke(scriptWithMethodToInvoke, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return;
		}
		Debug.LogWarning(methodToInvoke + " not found on " + scriptWithMethodToInvoke.name);
	}
}
