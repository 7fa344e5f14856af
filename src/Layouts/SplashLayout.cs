// The Splash scene: its controller, told by the player when the splash animation ends.
using UnityEngine;

public static class SplashLayout
{
	public static void Build()
	{
		Layouts.Root("SplashController").AddComponent<SplashController>();
	}
}
