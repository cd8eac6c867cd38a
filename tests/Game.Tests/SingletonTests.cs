using UnityEngine;
using Xunit;

[Collection("Game")]
public class SingletonTests
{
	[Fact]
	public void GetSingletonFindsTheSceneObjectAndMakesOneOnlyWhenAsked()
	{
		Assert.False(Singleton<TimeMachineController>.GetSingleton(false));

		var placed = new GameObject("TimeMachine").AddComponent<TimeMachineController>();
		Assert.Same(placed, Singleton<TimeMachineController>.GetSingleton());

		Object.DestroyImmediate(placed.gameObject);
		TimeMachineController made = Singleton<TimeMachineController>.GetSingleton(true);
		Assert.True(made);
		Assert.NotSame(placed, made);
	}
}
