using UnityEngine;

/// <summary>
/// A banner's texture for each resolution mode (BannerItem.setTexture/getTexture): small for
/// MODE_NONE, medium for MODE_1x, high for MODE_2x.
/// </summary>
public class BannerTextures
{
	public Texture2D small { get; set; }
	public Texture2D medium { get; set; }
	public Texture2D high { get; set; }
}
