/*
 * Spawns a dropped stuff item. startObject grants the item and saves. It then sizes the sprite and
 * tap collider and plays a generated arc-shaped drop animation. If nothing collects the item
 * within 5.4 s, it flies into the silver view by itself. A tap, CollectLoot and the timer all go
 * through applyMoving, and clicked makes it act once. Destruction happens only in the animation
 * callback, and there is no OnDisable handler.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("ZENLANIX/Other/Stuff drop object")]
public class StuffDropObject : LootObject
{
	private bool clicked;

	public void startObject(string stuffObjectId)
	{
		StartCoroutine(startObjectCor(stuffObjectId));
	}

	private IEnumerator startObjectCor(string stuffObjectId)
	{
		// Appends a GUID so the name is unique, since onTouch identifies hits by comparing names.
		base.name += Guid.NewGuid().ToString();
		// The item is granted at spawn, before any collection.
		PlayerStuffAPI.addItem(stuffObjectId, 1);
		LocalSaver.save();
		SpriteBase sb = GetComponent<SpriteBase>();
		sb.setMaxSize(70f);
		float width = sb.width;
		float height = sb.height;
		BoxCollider collider = GetComponent<BoxCollider>();
		// An existing BoxCollider is reused, and one is added only if none exists.
		if (!collider)
		{
			collider = base.gameObject.AddComponent<BoxCollider>();
		}
		// The collider is twice the sprite size. For example, a 35×20 sprite gets a 70×40 tap
		// area.
		collider.size = new Vector3(width * 2f, height * 2f, 0f);
		this.SafeTapReceiver().SetTapHandler(onTouch);
		dropAnimation(base.transform.localPosition, 0.4f);
		// The 0.4 s drop plus a 5 s pause means the item auto-collects after 5.4 s unless it was
		// collected earlier.
		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds(5f);
		applyMoving();
	}

	private void dropAnimation(Vector3 startPosition, float time)
	{
		// An Animation component is added when missing, because the clip below needs one.
		if (!animation)
		{
			base.gameObject.AddComponent<Animation>();
		}
		// Any previous "Drop" clip is removed so that AddClip can register the new one under the
		// same name.
		AnimationClip clip = animation.GetClip("Drop");
		if (clip)
		{
			animation.RemoveClip(clip);
		}
		// The landing point is the start plus a random offset in [-100, 100] from
		// GetRandomInRange2d.
		Vector3 landingPosition = startPosition + Utility.GetRandomInRange2d(-100f, 100f);
		// The peak sits at the midpoint in x and 100 units above the higher end in y. For example,
		// a start of (0, 0) and a landing of (60, -40) give a peak of (30, 100).
		Vector3 peakPosition = new Vector3((startPosition.x + landingPosition.x) * 0.5f, Mathf.Max(startPosition.y, landingPosition.y) + 100f, startPosition.z);
		Keyframe[] keys = new Keyframe[3]
		{
			new Keyframe(0f, startPosition.x),
			new Keyframe(time * 0.5f, peakPosition.x),
			new Keyframe(time, landingPosition.x)
		};
		Keyframe[] keys2 = new Keyframe[3]
		{
			new Keyframe(0f, startPosition.y),
			new Keyframe(time * 0.5f, peakPosition.y),
			new Keyframe(time, landingPosition.y)
		};
		Keyframe[] keys3 = new Keyframe[3]
		{
			new Keyframe(0f, startPosition.z),
			new Keyframe(time * 0.5f, peakPosition.z),
			new Keyframe(time, landingPosition.z)
		};
		// Scale on x and y grows to 1.5× at the halfway time and returns to its start value, while
		// z scale stays constant.
		Keyframe[] keys4 = new Keyframe[3]
		{
			new Keyframe(0f, base.transform.localScale.x),
			new Keyframe(time * 0.5f, base.transform.localScale.x * 1.5f),
			new Keyframe(time, base.transform.localScale.x)
		};
		Keyframe[] keys5 = new Keyframe[3]
		{
			new Keyframe(0f, base.transform.localScale.y),
			new Keyframe(time * 0.5f, base.transform.localScale.y * 1.5f),
			new Keyframe(time, base.transform.localScale.y)
		};
		Keyframe[] keys6 = new Keyframe[3]
		{
			new Keyframe(0f, base.transform.localScale.z),
			new Keyframe(time * 0.5f, base.transform.localScale.z),
			new Keyframe(time, base.transform.localScale.z)
		};
		AnimationClip animationClip = new AnimationClip();
		// An empty path binds each curve to this object's own Transform.
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", new AnimationCurve(keys));
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", new AnimationCurve(keys2));
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", new AnimationCurve(keys3));
		animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", new AnimationCurve(keys4));
		animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", new AnimationCurve(keys5));
		animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.z", new AnimationCurve(keys6));
		animation.AddClip(animationClip, "Drop");
		animation.Play("Drop");
	}

	private void onTouch(Vector2 position)
	{
		// Requires a name match on the tapped object and Common mode.
		if (!clicked && Utility.MCObjName(position) == base.name && Utility.gm == GameMode.Common)
		{
			applyMoving();
		}
	}

	private void applyMoving()
	{
		// This guard makes the tap, CollectLoot and the timer in startObjectCor start at most one
		// fly-away.
		if (!clicked)
		{
			clicked = true;
			SoundController.Instance.PlayEffect1Sound();
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			// Shrinks the object to 0.05 scale while it moves to the silver view over 1 s, then
			// destroys it.
			AnimationController.Instance.ScaleAndMoveTo(base.transform, Vector3.one * 0.05f, silverViewPosition, 1f, delegate
			{
				UnityEngine.Object.Destroy(base.gameObject);
			});
		}
	}

	public override void CollectLoot()
	{
		// Collecting from outside is the same as a tap, except there are no name or game-mode
		// checks.
		applyMoving();
	}
}
