// TestScene: the stacking prototype that MenuController.handleGoToTravelChallengeScene loads.
using UnityEngine;

/// <summary>
/// Builds the stacking scene with plain sprites and colliders: a camera, two parallax layers, a
/// floor, a cat template, a cat spawn point that hangs from the camera, and the play UI panels, all
/// handed to one SceneController.
/// </summary>
public static class PrototypeScene
{
	public static void Build()
	{
		GameObject cam = SceneKit.Obj("Main Camera");
		cam.tag = "MainCamera";
		// An orthographic size of 5 shows 5 units above and below the camera, so with the camera
		// at y = 0 the view spans y = -5 to 5.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;

		// The sky is farther back (z = 10) and larger (8 by 12) with offset 8. The clouds sit at z
		// = 5 and y = 2, 8 by 4, with offset 4. Both follow the camera.
		Layer("Sky", new Vector3(0f, 0f, 10f), new Vector2(8f, 12f), 8);
		Layer("Clouds", new Vector3(0f, 2f, 5f), new Vector2(8f, 4f), 4);

		GameObject floor = SceneKit.Obj("Floor");
		floor.tag = "Floor";
		// With the unit collider scaled by (8, 1, 1), the floor is an 8 by 1 box from y = -5 to
		// -4, along the bottom of the view.
		floor.transform.position = new Vector3(0f, -4.5f, 0f);
		floor.transform.localScale = new Vector3(8f, 1f, 1f);
		Block(floor);

		// The anchor is a child of the camera, so it moves with it. Camera (0, 0, -10) plus local
		// (0, 4.8, 10) puts it at world (0, 4.8, 0), on the floor's plane, with the producer 0.3
		// lower.
		GameObject anchor = SceneKit.Obj("CatProducerAnchor", cam, new Vector3(0f, 4.8f, 10f));
		GameObject producer = SceneKit.Obj("CatProducer", anchor, new Vector3(0f, -0.3f, 0f));

		// The cat is a template copied by SceneController through CatPrefab. It has a block
		// sprite, a unit collider and a Rigidbody2D, with handler points at (-0.5, 0.5) and (0.5,
		// 0.5).
		GameObject cat = SceneKit.Template("Cat");
		cat.tag = "Cat";
		Block(cat);
		cat.AddComponent<Rigidbody2D>();
		CatController cc = cat.AddComponent<CatController>();
		cc.JudgeDistance = 1.2f;
		cc.LeftHandler = SceneKit.Obj("LeftHandler", cat, new Vector3(-0.5f, 0.5f, 0f));
		cc.RightHandler = SceneKit.Obj("RightHandler", cat, new Vector3(0.5f, 0.5f, 0f));

		GameObject playUI = SceneKit.Obj("PlayUI");
		PlayUIController ui = playUI.AddComponent<PlayUIController>();
		ui.HPContainer = HealthPoints(playUI);
		ui.TargetContainer = TargetBoard(playUI);
		ui.SuccessPanel = SuccessPanel(playUI);
		ui.FailPanel = SceneKit.Obj("FailPanel", playUI);
		SceneKit.Label(ui.FailPanel, "Message", "Game Over");
		// Of the play UI panels, only the HP and target boards start visible.
		ui.FailPanel.SetActive(false);
		ui.NewRecordPanel = NewRecordPanel(playUI);

		SceneController sc = SceneKit.Obj("SceneController").AddComponent<SceneController>();
		sc.CurrentCamera = camera;
		sc.CatPrefab = cat;
		sc.CatProducer = producer;
		sc.CatProducerAnchor = anchor;
		sc.PlayUI = playUI;
		sc.EndlessEndPanel = EndlessEndPanel(playUI);
	}

	static void Block(GameObject go)
	{
		// The empty sprite name makes the show listing print such objects as "<picture 100x100>".
		go.AddComponent<SpriteRenderer>().sprite = SceneKit.BlankSprite("", 100, 100);
		go.AddComponent<BoxCollider2D>().size = Vector2.one;
	}

	static void Layer(string name, Vector3 position, Vector2 size, int offset)
	{
		GameObject go = SceneKit.Obj(name);
		go.transform.position = position;
		// The sprite is 100 pixels per world unit of the requested size: the sky's 8 by 12 becomes
		// 800 by 1200.
		go.AddComponent<SpriteRenderer>().sprite = SceneKit.BlankSprite("", (int)(size.x * 100f), (int)(size.y * 100f));
		Parallax p = go.AddComponent<Parallax>();
		p.Offset = offset;
		p.FollowCamera = true;
	}

	static GameObject HealthPoints(GameObject parent)
	{
		// The HP board sits at the upper left (-0.8, 0.9) and the target board at the upper right
		// (0.8, 0.9). The three hearts start full.
		GameObject go = SceneKit.Obj("HPContainer", parent, new Vector3(-0.8f, 0.9f, 0f));
		HealthPointsController hp = go.AddComponent<HealthPointsController>();
		hp.HealthPoint_1 = SceneKit.Sprite(go, "HealthPoint_1", "HealthPointsFull");
		hp.HealthPoint_2 = SceneKit.Sprite(go, "HealthPoint_2", "HealthPointsFull");
		hp.HealthPoint_3 = SceneKit.Sprite(go, "HealthPoint_3", "HealthPointsFull");
		return go;
	}

	static GameObject TargetBoard(GameObject parent)
	{
		GameObject go = SceneKit.Obj("TargetContainer", parent, new Vector3(0.8f, 0.9f, 0f));
		TargetBoardController tb = go.AddComponent<TargetBoardController>();
		// The target starts at "200M" and the current height at "0".
		tb.TargetLabel = SceneKit.Label(go, "TargetLabel", "200M");
		tb.CurrentHeightLabel = SceneKit.Label(go, "CurrentHeightLabel", "0");
		return go;
	}

	static GameObject SuccessPanel(GameObject parent)
	{
		GameObject go = SceneKit.Obj("SuccessPanel", parent);
		SuccessPanelController sp = go.AddComponent<SuccessPanelController>();
		sp.MessageLabel = SceneKit.Label(go, "MessageLabel");
		sp.Photo = SceneKit.Sprite(go, "Photo");
		sp.Star_1 = SceneKit.Sprite(go, "Star_1", "StarEmpty");
		sp.Star_2 = SceneKit.Sprite(go, "Star_2", "StarEmpty");
		sp.Star_3 = SceneKit.Sprite(go, "Star_3", "StarEmpty");
		// Next, share and back sit in a row at x = -0.3, 0 and 0.3, 0.5 below the panel. The
		// controller keeps the next button as a GameObject and the other two as Transforms.
		sp.nextChapterButton = SceneKit.Obj("NextButton", go, new Vector3(-0.3f, -0.5f, 0f));
		sp.nextChapterButton.AddComponent<UIButton>();
		sp.shareButton = SceneKit.Obj("ShareButton", go, new Vector3(0f, -0.5f, 0f)).transform;
		sp.shareButton.gameObject.AddComponent<UIButton>();
		sp.backButton = SceneKit.Obj("BackButton", go, new Vector3(0.3f, -0.5f, 0f)).transform;
		sp.backButton.gameObject.AddComponent<UIButton>();
		sp.victoryAudioClip = SceneKit.Asset<AudioClip>("Sounds/victory");
		go.SetActive(false);
		return go;
	}

	static GameObject NewRecordPanel(GameObject parent)
	{
		GameObject go = SceneKit.Obj("NewRecordPanel", parent);
		NewRecordPanelContorller nr = go.AddComponent<NewRecordPanelContorller>();
		nr.CurrentRecordLabel = SceneKit.Label(go, "CurrentRecordLabel", "0");
		nr.BestRecordLabel = SceneKit.Label(go, "BestRecordLabel", "0");
		nr.CurrentComboLabel = SceneKit.Label(go, "CurrentComboLabel", "0");
		go.SetActive(false);
		return go;
	}

	static GameObject EndlessEndPanel(GameObject parent)
	{
		GameObject go = SceneKit.Obj("EndlessEndPanel", parent);
		EndlessEndPanelController ep = go.AddComponent<EndlessEndPanelController>();
		ep.AchieveIcons = new UISprite[4];
		ep.AchieveLights = new GameObject[4];
		ep.Stars = new GameObject[4];
		// Each of the four achievement icons starts gray, with hidden "light" and "star" children.
		for (int i = 0; i < 4; i++) {
			ep.AchieveIcons[i] = SceneKit.Sprite(go, "AchieveIcon_" + (i + 1), "endlessAchieve_gray_" + (i + 1));
			ep.AchieveLights[i] = SceneKit.Obj("AchieveLight_" + (i + 1), ep.AchieveIcons[i].gameObject);
			ep.AchieveLights[i].SetActive(false);
			ep.Stars[i] = SceneKit.Obj("Star_" + (i + 1), ep.AchieveIcons[i].gameObject);
			ep.Stars[i].SetActive(false);
		}
		ep.ScoresLable = SceneKit.Label(go, "ScoresLable", "0");
		ep.HeightLable = SceneKit.Label(go, "HeightLable", "0");
		ep.ComboLable = SceneKit.Label(go, "ComboLable", "0");
		ep.NewRecordIcon = SceneKit.Sprite(go, "NewRecordIcon", "newRecord");
		// The new-record icon would shrink in from double size over 0.3 s. The tween stays
		// disabled and the icon hidden.
		TweenScale ts = ep.NewRecordIcon.gameObject.AddComponent<TweenScale>();
		ts.from = new Vector3(2f, 2f, 1f);
		ts.duration = 0.3f;
		ts.enabled = false;
		ep.NewRecordIcon.gameObject.SetActive(false);
		ep.NormalAnimation = SceneKit.Obj("NormalAnimation", go);
		// The normal animation object starts active and the full-achievement one hidden.
		ep.FullAchievementAnimation = SceneKit.Obj("FullAchievementAnimation", go);
		ep.FullAchievementAnimation.SetActive(false);
		ep.finishAudioClip = SceneKit.Asset<AudioClip>("Sounds/finish");
		// The end panel has its own tip panel nested inside it. Its share button is found with
		// Child<UIButton>, and the tip panel starts hidden, like the end panel itself.
		GameObject tip = SceneKit.Obj("TipPanel", go);
		ep.tipPanelController = tip.AddComponent<TipPanelController>();
		ep.tipPanelController.BuySuccesSound = SceneKit.Asset<AudioClip>("Sounds/buySuccess");
		ep.tipPanelController.ShareButton = SceneKit.Child<UIButton>(tip, "ShareButton");
		tip.SetActive(false);
		go.SetActive(false);
		return go;
	}
}
