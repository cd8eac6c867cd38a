using UnityEngine;

/// <summary>
/// Destroys its own GameObject when the ok button is pressed.
/// </summary>
public class destroyObj : MonoBehaviour
{
	public UIButton ok;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Hooked in OnEnable, so the delegate is set again each time the object is re-enabled.
	/// </summary>
	void OnEnable()
	{
		ok.SetValueChangedDelegate(destr);
	}
	
	void destr(IUIObject btn)
	{
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
