// The first scene: the loading screen, whose script starts loading the opening.
using UnityEngine;
using static SceneKit;

public static class LoadingScene
{
	public static void Build()
	{
		GameObject root = Obj("UI Root");
		root.AddComponent<UIPanel>();
		Obj("Camera", root).AddComponent<Camera>();
		Obj("Loading", root).AddComponent<LoadingController>();
	}
}
