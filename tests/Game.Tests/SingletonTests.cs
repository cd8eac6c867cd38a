/*
 * Checks that Singleton<LightSpot>.GetSingleton returns a LightSpot placed in the scene and
 * creates a new one only when passed true.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SingletonTests
{
	[Fact]
	public void GetSingletonFindsTheSceneObjectAndMakesOneOnlyWhenAsked()
	{
		Assert.False(Singleton<LightSpot>.GetSingleton(false));

		var placed = new GameObject("LightSpot").AddComponent<LightSpot>();
		Assert.Same(placed, Singleton<LightSpot>.GetSingleton());

		Object.DestroyImmediate(placed.gameObject);
		LightSpot made = Singleton<LightSpot>.GetSingleton(true);
		Assert.True(made);
		Assert.NotSame(placed, made);
		Object.DestroyImmediate(made.gameObject);
	}
}
