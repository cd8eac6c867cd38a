using UnityEngine;
using System.Collections;

/// <summary>
/// A small window with a title and a text that explains what was tapped. Only one is shown at a
/// time; it closes on the next tap anywhere or after showTime seconds.
/// </summary>
[AddComponentMenu("FC/Other/HintWindow")]
public class HintWindow : MonoBehaviour
{
	public SpriteText titleText;
	public SpriteText descriptionText;
	/// <summary>
	/// Seconds the hint stays when nothing is tapped.
	/// </summary>
	public float showTime = 4f;

	private static GameObject mHintWindowPrefab = null;
	private static HintWindow mCurrent = null;

	/// <summary>
	/// Shows the hint centred on position, moved inside the main camera's view when it would stick
	/// out of the screen.
	/// </summary>
	public static void Show(string title, string text, Vector3 position)
	{
		HintWindow hint = Create(title, text, position);
		if(hint)
		{
			hint.KeepOnScreen();
		}
	}

	/// <summary>
	/// Shows the hint centred exactly on position, even partly off screen.
	/// </summary>
	public static void ShowInExactPosition(string title, string text, Vector3 position)
	{
		Create(title, text, position);
	}

	/// <summary>
	/// The previous hint is closed first. HD screens load the HD prefab. A missing prefab shows
	/// nothing.
	/// </summary>
	static HintWindow Create(string title, string text, Vector3 position)
	{
		if(mCurrent)
		{
			Destroy(mCurrent.gameObject);
			mCurrent = null;
		}

		if(!DeviceManager.isScreenHD())
		{
			U.LoadPrefabIfNeeded(ref mHintWindowPrefab, "Dialogs/HintWindow");
		}
		else
		{
			U.LoadPrefabIfNeeded(ref mHintWindowPrefab, "Dialogs/HintWindowHD");
		}
		if(!mHintWindowPrefab)
		{
			Debug.LogWarning("HintWindow prefab not found");
			return null;
		}

		GameObject go = Instantiate(mHintWindowPrefab, position, Quaternion.identity) as GameObject;
		HintWindow hint = go.GetComponent<HintWindow>();
		hint.Setup(title, text);
		mCurrent = hint;
		return hint;
	}

	void Setup(string title, string text)
	{
		if(titleText)
			titleText.Text = title;
		if(descriptionText)
			descriptionText.Text = text;

		// The tap that opened the hint is already being handed out, so only a later tap closes it.
		this.SetTapAction(delegate(Vector2 pos) { Close(); });
		StartCoroutine(closeLater());
	}

	/// <summary>
	/// Uses the window's sprite size; without a sprite or a main camera the position is kept.
	/// </summary>
	void KeepOnScreen()
	{
		Camera camera = U.MainCamera();
		SpriteBase sprite = GetComponent<SpriteBase>();
		if(!camera || !sprite)
			return;

		Vector3 leftDown = camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 rightUp = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		float halfWidth = sprite.width * transform.lossyScale.x * 0.5f;
		float halfHeight = sprite.height * transform.lossyScale.y * 0.5f;

		Vector3 p = transform.position;
		float x = Mathf.Clamp(p.x, leftDown.x + halfWidth, Mathf.Max(leftDown.x + halfWidth, rightUp.x - halfWidth));
		float y = Mathf.Clamp(p.y, leftDown.y + halfHeight, Mathf.Max(leftDown.y + halfHeight, rightUp.y - halfHeight));
		transform.position = new Vector3(x, y, p.z);
	}

	IEnumerator closeLater()
	{
		yield return new WaitForSeconds(showTime);
		Close();
	}

	void Close()
	{
		if(mCurrent == this)
			mCurrent = null;
		Destroy(gameObject);
	}
}
