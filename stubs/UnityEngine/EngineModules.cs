// Part of the stand-in for the Unity engine: resets the static state of the engine's modules when
// the host starts the engine (called by EngineHost.Reset, after the data folder is set).
namespace UnityEngine
{
	internal static class EngineModules
	{
		// The random seed the engine starts with (the host may set another through Random.seed).
		internal const int DefaultSeed = 12345;

		internal static void Reset()
		{
			Input.Reset();
			Screen.Reset();
			Random.Reset(DefaultSeed);
			AndroidJavaObject.Reset();
			Physics2D.Reset();
			Physics2DWorld.Reset();
			AudioListener.Reset();
			Shader.Reset();
			Resources.Reset();
			PlayerPrefs.Load();
		}
	}
}
