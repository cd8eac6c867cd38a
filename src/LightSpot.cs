using UnityEngine;

/// <summary>
/// Night-mode light spot of standard (non-HD) screens, the counterpart of NightSpotlight: a
/// material whose _S sets the spot's size. SearchRoomTimer returns it to normal size when the
/// flash tool's time runs out.
/// </summary>
public class LightSpot : Singleton<LightSpot>
{
	const float NORMAL_SIZE = 10f;

	/// <summary>
	/// A spot without a renderer has nothing to resize.
	/// </summary>
	public void SetNormalSize()
	{
		if(renderer)
		{
			renderer.material.SetFloat("_S", NORMAL_SIZE);
		}
	}
}
