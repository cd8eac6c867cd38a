// Stand-in for the sprite UI kit: the sprite bases. Nothing is drawn; a sprite keeps its size, UVs
// and hidden flag, and its material and texture on the object's renderer.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;

	Rect m_UVs = new Rect(0, 0, 1, 1);
	bool m_Hidden;

	public virtual void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	/// <summary>Hides or shows the sprite: its renderer, if it has one, is turned off or on.</summary>
	public virtual void Hide(bool tf)
	{
		m_Hidden = tf;
		Renderer r = GetComponent<Renderer>();
		if (r) r.enabled = !tf;
	}

	public bool IsHidden()
	{
		return m_Hidden;
	}

	public void SetMaterial(Material mat)
	{
		SpriteRenderer.sharedMaterial = mat;
	}

	/// <summary>Puts the texture on the sprite's material (a new one if it has none yet).</summary>
	public void SetTexture(Texture2D tex)
	{
		SpriteRenderer.material.mainTexture = tex;
	}

	/// <summary>The part of the texture shown, from 0 to 1 on each axis.</summary>
	public void SetUVs(Rect uv)
	{
		m_UVs = uv;
	}

	// A sprite always has a mesh renderer; one is added the first time the sprite needs it.
	Renderer SpriteRenderer
	{
		get
		{
			Renderer r = GetComponent<Renderer>();
			return r ? r : gameObject.AddComponent<MeshRenderer>();
		}
	}
}

public class SpriteBase : SpriteRoot
{
}
