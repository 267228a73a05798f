// The scenes of the build, in build order, each with the builder that makes what it holds.
using UnityEngine;

public static class Scenes
{
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("Loading", LoadingScene.Build);
		EngineHost.RegisterScene("BeginAnimation", BeginAnimationScene.Build);
		EngineHost.RegisterScene("Menu", MenuScene.Build);
		EngineHost.RegisterScene("ChapterScene", ChapterMapScene.Build);
		EngineHost.RegisterScene("TravelMode", TravelModeScene.Build);
		EngineHost.RegisterScene("TestScene", PrototypeScene.Build);
		EngineHost.RegisterScene("ShopScene", ShopScene.Build);
	}
}
