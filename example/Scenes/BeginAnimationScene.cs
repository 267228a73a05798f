// The opening: the animation's events play the music, then show the title text and the menu
// picture; a tap moves on to the menu, whose load the controller starts and holds back.
using UnityEngine;
using static SceneKit;

public static class BeginAnimationScene
{
	public static void Build()
	{
		GameObject root = Obj("UI Root");
		root.AddComponent<UIPanel>();
		Obj("Camera", root).AddComponent<Camera>();
		GameObject opening = Obj("BeginAnimation", root);
		AudioSource source = opening.AddComponent<AudioSource>();
		source.clip = AudioClip.CreateBlank("BeginAnimation", 8f);
		source.playOnAwake = false;
		source.enabled = false;
		Animator animator = opening.AddComponent<Animator>();
		animator.AddEvent("BeginAnimation", 0f, "PlaySound");
		animator.AddEvent("BeginAnimation", 1.5f, "ShowBeginAnimationText");
		animator.AddEvent("BeginAnimation", 3f, "ShowMenuUI");
		animator.Play("BeginAnimation");
		BeginAnimationController controller = opening.AddComponent<BeginAnimationController>();
		controller.BeginAnimationText = Sprite(root, "BeginAnimationText").gameObject;
		controller.BeginAnimationText.SetActive(false);
		controller.MenuUI = Sprite(root, "MenuUI").gameObject;
		controller.MenuUI.SetActive(false);
	}
}
