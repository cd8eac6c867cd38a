// Stand-in for the sprite UI kit: a sprite made in code (Sprite) and one cut from an atlas (PackedSprite).
using UnityEngine;

public class Sprite : SpriteBase
{
	/// <summary>Makes a new object of that name at that position with a Sprite on it.</summary>
	public static Sprite Create(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<Sprite>();
	}

	/// <summary>
	/// Sizes the sprite, gives it the material and shows the part of the material's texture that
	/// starts at lowerLeftPixel and spans pixelDimensions.
	/// </summary>
	public void Setup(float w, float h, Vector2 lowerLeftPixel, Vector2 pixelDimensions, Material material)
	{
		SetMaterial(material);
		Setup(w, h, lowerLeftPixel, pixelDimensions);
	}

	/// <summary>The same, with the material the sprite has already.</summary>
	public void Setup(float w, float h, Vector2 lowerLeftPixel, Vector2 pixelDimensions)
	{
		SetSize(w, h);
		Renderer r = GetComponent<Renderer>();
		Texture tex = r ? r.sharedMaterial.mainTexture : null;
		if (tex != null && tex.width > 0 && tex.height > 0)
			SetUVs(new Rect(lowerLeftPixel.x / tex.width, lowerLeftPixel.y / tex.height,
				pixelDimensions.x / tex.width, pixelDimensions.y / tex.height));
	}
}

public class PackedSprite : SpriteBase
{
}
