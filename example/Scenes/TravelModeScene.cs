// The play scene: the camera with the swinging producer and its animals, the floor, the tower's
// managers, the HUD (score, height, lives, combo, power, buffs) and the panels, hidden until shown.
// The chapter comes from GlobalGameManager (CurrentChapterId, IsEndlessMode).
using UnityEngine;
using static SceneKit;

/// <summary>
/// Every helper here is private except Build. Its own Panel and four-argument Button hide the
/// SceneKit methods of the same name, so each Panel and Button call in this class runs the local
/// version.
/// </summary>
public static class TravelModeScene
{
	/// <summary>
	/// Builds in dependency order. Cameras, floor, producer, score, background and music come
	/// first, because the GameLogicManager fields are wired from them. Hud and Panels come last:
	/// Panels reads glm.catProducer and glm.backgroundMusicManager, so moving it above their
	/// assignments would hand the rewarder and the success panel null references.
	/// </summary>
	public static void Build()
	{
		GameObject cam = Obj("Main Camera", null, new Vector3(0f, 0f, -10f));
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		// An orthographic size of 5 is half the view's height, so with the camera at y 0 the view
		// spans y -5 to 5.
		camera.orthographicSize = 5f;
		// A null parent makes this a root object. Its depth of -1 draws it below any camera of
		// greater depth.
		Camera bgCamera = Child<Camera>(null, "BackgroundCamera");
		bgCamera.orthographic = true;
		bgCamera.orthographicSize = 5f;
		bgCamera.depth = -1f;
		bgCamera.gameObject.AddComponent<CameraFollowMainCamera>();
		// With its 1-unit-high collider centred at y -4.5, the floor spans y -5 to -4, the bottom
		// unit of the main camera's view.
		GameObject floor = Obj("Floor", null, new Vector3(0f, -4.5f, 0f));
		floor.tag = "Floor";
		floor.AddComponent<BoxCollider2D>().size = new Vector2(8f, 1f);
		// An empty root whose transform becomes glm.dynamicObjectTransform.
		GameObject dynamic = Obj("DynamicObjects");

		// One angel template is shared by all four animal prefabs through their Cat.angelPrefab.
		GameObject angel = Template("Angel");
		angel.AddComponent<SpriteRenderer>().sprite = BlankSprite("Angel", 60, 60);
		angel.AddComponent<AngelFlyAnimation>();
		// As a child of the camera the producer moves with it. Local (0, 5, 10) plus the camera's
		// (0, 0, -10) puts it at world (0, 5, 0): the top edge of the view, on the floor's z
		// plane.
		CatProducer producer = Child<CatProducer>(cam, "CatProducer");
		producer.transform.localPosition = new Vector3(0f, 5f, 10f);
		// Before any swing rotates the producer, birth sits at world y 6, one unit above the view,
		// and the ready point sits at world y 3.
		producer.catBirthLocalPosition = new Vector3(0f, 1f, 0f);
		producer.catReadyLocalPosition = new Vector3(0f, -2f, 0f);
		producer.catPrefab = Animal("Cat", Cat.CatType.Cat, angel);
		producer.rabbitPrefab = Animal("Rabbit", Cat.CatType.Rabbit, angel);
		producer.chickenPrefab = Animal("Chicken", Cat.CatType.Chicken, angel);
		producer.goatPrefab = Animal("Goat", Cat.CatType.Goat, angel);
		producer.gameObject.AddComponent<ProducerSwinger>();
		// The first animal is copied from the cat prefab and placed straight at the ready point as
		// currentCatObj, so play starts with an animal already waiting. Setting localPosition
		// after the parent overrides the world position the reparenting kept.
		GameObject first = Object.Instantiate(producer.catPrefab) as GameObject;
		first.transform.parent = producer.transform;
		first.transform.localPosition = producer.catReadyLocalPosition;
		producer.currentCatObj = first;

		GameObject uiRoot = Obj("UI Root");
		uiRoot.AddComponent<UIPanel>();
		// Score is built before the GameLogicManager so it can be handed over at
		// glm.scoreController.
		ScoreController score = Score(uiRoot);
		BackgroundManagerController background = Child<BackgroundManagerController>(null, "BackgroundManager");
		GameObject music = Obj("BackgroundMusic");
		// The source does not start when it wakes. The BackgroundMusicManager added to this same
		// object at glm.backgroundMusicManager is what holds it.
		music.AddComponent<AudioSource>().playOnAwake = false;

		GameLogicManager glm = Obj("GameLogicManager").AddComponent<GameLogicManager>();
		glm.cameraTransform = cam.transform;
		// CameraShake sits on the camera object itself, which also carries the producer as a
		// child.
		glm.cameraShaker = cam.AddComponent<CameraShake>();
		glm.floor = floor.transform;
		glm.dynamicObjectTransform = dynamic.transform;
		glm.catProducer = producer;
		glm.scoreController = score;
		glm.backgroundController = background;
		glm.backgroundMusicManager = music.AddComponent<BackgroundMusicManager>();
		glm.catComboKissPrefab = Template("CatComboKiss");
		glm.catComboKissPrefab.AddComponent<SpriteRenderer>().sprite = BlankSprite("Kiss", 60, 60);
		glm.catComboKissPrefab.AddComponent<Animator>().AddEvent("", 0.8f, "AnimationEvent_Finish");
		glm.catComboKissPrefab.AddComponent<CatKissController>();
		// Five combo clips, loaded from "Sounds/combo1" through "Sounds/combo5"; i + 1 turns the
		// 0-based index into the 1-based name, so i = 0 loads "Sounds/combo1".
		glm.comboAudioClip = new AudioClip[5];
		for (int i = 0; i < 5; i++)
			glm.comboAudioClip[i] = Asset<AudioClip>("Sounds/combo" + (i + 1));
		glm.normalLandAudioClip = Asset<AudioClip>("Sounds/land");
		glm.gameFinishAudioClip = Asset<AudioClip>("Sounds/gameFinish");
		// Unlike the shop's loading panel from SceneKit.Panel, this one is a plain inactive object
		// with no UIPanel of its own; the UI root carries the UIPanel.
		Obj("WindowManager").AddComponent<WindowManager>().loadingPanel = Hidden("LoadingPanel", uiRoot);

		Hud(uiRoot, glm);
		Panels(uiRoot, glm);
	}

	// A full-screen panel: its collider takes the touches while it is open.
	static T Panel<T>(GameObject uiRoot, string name) where T : Component
	{
		// Adds a BoxCollider but, unlike SceneKit.Panel, neither a UIPanel nor deactivation. Each
		// caller hides its panel itself.
		T panel = Child<T>(uiRoot, name);
		panel.gameObject.AddComponent<BoxCollider>();
		return panel;
	}

	/// <summary>
	/// Deactivating the object also hides every child built under it later, until something
	/// activates it.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	static T Tween<T>(GameObject go, float duration = 0.3f) where T : UITweener
	{
		// The tween is left disabled, so it does not run until something enables or plays it. The
		// 0.3-second default is overridden by callers with 0.4, 0.5 or 0.8.
		T t = go.AddComponent<T>();
		t.duration = duration;
		t.enabled = false;
		return t;
	}

	static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		// The button gets a UISprite with no sprite name and no normalSprite, unlike
		// SceneKit.Button. A null target leaves onClick empty.
		UIButton b = Child<UIButton>(parent, name);
		b.gameObject.AddComponent<UISprite>();
		if (target != null)
			b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	static ParticleSystem Particle(GameObject parent, string name)
	{
		ParticleSystem p = Child<ParticleSystem>(parent, name);
		// The system waits to be played instead of starting when its object wakes.
		p.playOnAwake = false;
		return p;
	}

	/// <summary>
	/// A label prefab whose scale and position tweens stay enabled at their defaults, unlike those
	/// from Tween. It is used for the endless-mode height labels, the power-bar score labels and
	/// the reward score labels.
	/// </summary>
	static GameObject TweenedTemplate(string name)
	{
		GameObject go = Template(name);
		go.AddComponent<UILabel>();
		go.AddComponent<TweenScale>();
		go.AddComponent<TweenPosition>();
		return go;
	}

	// One animal prefab: the clips' events are those the code waits for (ready pose, the tipping
	// over at the edge of the tower, the fall on the floor).
	static GameObject Animal(string name, Cat.CatType type, GameObject angel)
	{
		GameObject go = Template(name);
		go.tag = "Cat";
		// At 100 pixels a world unit, the 90 by 70 picture is 0.9 by 0.7 units, the same size as
		// the collider given below. The shine picture matches it and starts disabled.
		go.AddComponent<SpriteRenderer>().sprite = BlankSprite(name, 90, 70);
		SpriteRenderer shine = Child<SpriteRenderer>(go, "Shine");
		shine.sprite = BlankSprite(name + "Shine", 90, 70);
		shine.enabled = false;
		Animator anim = go.AddComponent<Animator>();
		anim.AddEvent("IsReadyJump", 0.3f, "AnimationEvent_ReadyToJumpCallback");
		// The left and right tipping states end in the same callback at the same 0.4 mark.
		anim.AddEvent("IsWillFallDownLeft", 0.4f, "AnimationEvent_WillFallDownAnimationFinish");
		anim.AddEvent("IsWillFallDownRight", 0.4f, "AnimationEvent_WillFallDownAnimationFinish");
		anim.AddEvent("HasFaltDown", 0.6f, "AnimationEvent_FaltDownAnimationFinish");
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		// A kinematic body is not moved by forces or gravity, and fixedAngle keeps it from
		// rotating. Any movement has to come from code or animation.
		body.isKinematic = true;
		body.fixedAngle = true;
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.7f);
		go.AddComponent<LandPoseAdjust>().adjustSpeed = 90f;
		// All four animal types share this setup and the same five clips; only Cat.type tells them
		// apart.
		Cat cat = go.AddComponent<Cat>();
		cat.type = type;
		cat.shineRenderer = shine;
		cat.angelPrefab = angel;
		cat.badLandAudioClip = Asset<AudioClip>("Sounds/badLand");
		cat.jumpAudioClip = Asset<AudioClip>("Sounds/jump");
		cat.falldownAudioClip = Asset<AudioClip>("Sounds/falldown");
		cat.jumpRewardAudioClip = Asset<AudioClip>("Sounds/jumpReward");
		cat.tiredAudioClip = Asset<AudioClip>("Sounds/tired");
		return go;
	}

	static ScoreController Score(GameObject uiRoot)
	{
		ScoreController score = Child<ScoreController>(uiRoot, "Score");
		score.scoreLabel = Label(score.gameObject, "ScoreLabel", "0");
		Tween<TweenScale>(score.scoreLabel.gameObject);
		// Both height pointers are built on the Score object: the plain one and the endless-mode
		// one, a subclass, as the Height constraint shows. Each gets its own label, pointer, bar
		// and light.
		score.heightPointerController = Height<HeightPointerController>(score.gameObject, "HeightPointer");
		HeightPointerControllerForEndlessMode endless = Height<HeightPointerControllerForEndlessMode>(score.gameObject, "HeightPointerEndless");
		endless.labelPrefab = TweenedTemplate("StarHeightLabel");
		// Four star sprites, each with its own disabled scale tween.
		endless.stars = new UISprite[4];
		for (int i = 0; i < 4; i++) {
			endless.stars[i] = Sprite(endless.gameObject, "Star" + i, "star");
			Tween<TweenScale>(endless.stars[i].gameObject);
		}
		score.heightPointerControllerForEndlessMode = endless;
		return score;
	}

	static T Height<T>(GameObject parent, string name) where T : HeightPointerController
	{
		T h = Child<T>(parent, name);
		h.heightLabel = Label(h.gameObject, "HeightLabel", "0M");
		h.pointerTr = Obj("Pointer", h.gameObject).transform;
		h.progressBar = Sprite(h.gameObject, "ProgressBar", "progress");
		// The pointer's start and end points lie 300 units apart on the vertical axis, from y -150
		// to y 150.
		h.startPosition = new Vector3(0f, -150f, 0f);
		h.endPosition = new Vector3(0f, 150f, 0f);
		h.light = Obj("Light", h.gameObject);
		return h;
	}

	static void Hud(GameObject uiRoot, GameLogicManager glm)
	{
		LifeManager life = Child<LifeManager>(uiRoot, "Lives");
		// Five hearts fill powerSprites in order, Heart0 to Heart4. Each keeps its two broken
		// halves, with their position tweens, inside a hidden Broken container.
		life.powerSprites = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			UISprite heart = Sprite(life.gameObject, "Heart" + i, "HealthFull");
			Tween<TweenScale>(heart.gameObject);
			LifeHeartController h = heart.gameObject.AddComponent<LifeHeartController>();
			h.brokenHeartContainerTr = Hidden("Broken", heart.gameObject);
			h.leftBrokenHeart = Obj("Left", h.brokenHeartContainerTr);
			h.rightBrokenHeart = Obj("Right", h.brokenHeartContainerTr);
			Tween<TweenPosition>(h.leftBrokenHeart);
			Tween<TweenPosition>(h.rightBrokenHeart);
			h.heartResetAudioClip = Asset<AudioClip>("Sounds/heartReset");
			life.powerSprites[i] = heart.gameObject;
		}
		glm.lifeManager = life;
		glm.pauseButton = Button(uiRoot, "PauseButton", glm, "PauseGameAndShowPausePanel").gameObject;

		ComboPowerBarController power = Child<ComboPowerBarController>(uiRoot, "ComboPowerBar");
		power.powerBar = Sprite(power.gameObject, "PowerBar", "powerBar");
		// The bonus button calls ReleasePower on the power bar itself, not on the
		// GameLogicManager. Its three sprite animations are children of the button.
		power.bonusButton = Button(power.gameObject, "BonusButton", power, "ReleasePower");
		power.buttonRotatingLight = Child<UISpriteAnimation>(power.bonusButton.gameObject, "RotatingLight");
		power.buttonTouchableAnimation = Child<UISpriteAnimation>(power.bonusButton.gameObject, "Touchable");
		power.spreadHaloAnimation = Child<UISpriteAnimation>(power.bonusButton.gameObject, "SpreadHalo");
		power.scoreIncreaseLabelPrefab = TweenedTemplate("PowerScoreLabel");
		power.powerIncreaseParticle = Particle(power.gameObject, "PowerParticle");
		power.powerIncreaseAudioClip = Asset<AudioClip>("Sounds/powerIncrease");
		power.powerEmptyAudioClip = Asset<AudioClip>("Sounds/powerEmpty");
		power.powerLevelUpAudioClip = Asset<AudioClip>("Sounds/powerLevelUp");
		power.powerNotEnoughAudioClip = Asset<AudioClip>("Sounds/powerNotEnough");
		glm.comboPowerBarController = power;

		CatComboPanelController combo = Child<CatComboPanelController>(uiRoot, "ComboPanel");
		combo.comboStarPrefab = Template("ComboStar");
		combo.comboStarPrefab.AddComponent<UISprite>();
		combo.comboStarCollectParticlePrefab = Template("ComboStarCollect");
		combo.comboStarCollectParticlePrefab.AddComponent<ParticleCollectController>();
		Particle(combo.comboStarCollectParticlePrefab, "Stars");
		ComboProgressBarController bar = Child<ComboProgressBarController>(combo.gameObject, "ComboProgressBar");
		bar.processBar = Sprite(bar.gameObject, "ProcessBar", "comboBar");
		bar.comboCountLabel = Label(bar.gameObject, "ComboCount");
		bar.comboFlash = Hidden("ComboFlash", combo.gameObject);
		bar.starTweenScale = Tween<TweenScale>(Obj("Star", bar.gameObject));
		// The progress bar gets a 0.4-second position tween and starts inactive.
		Tween<TweenPosition>(bar.gameObject, 0.4f);
		bar.gameObject.SetActive(false);
		combo.comboProgressBar = bar;
		ComboTips tips = Child<ComboTips>(combo.gameObject, "ComboTips");
		// Five tip names, the same count as the combo clips loaded for the GameLogicManager.
		tips.comboTipNames = new[] { "combo1", "combo2", "combo3", "combo4", "combo5" };
		tips.comboTipLabelFonts = new[] { Child<UIFont>(tips.gameObject, "Font1"), Child<UIFont>(tips.gameObject, "Font2") };
		tips.labelObject = Label(tips.gameObject, "AdditionScore").gameObject;
		// The position and alpha tweens share the 0.8-second duration, so the fade ends as the
		// move ends. Only the position tween's finish calls Onfinish.
		Tween<TweenPosition>(tips.labelObject, 0.8f).onFinished.Add(new EventDelegate(tips, "Onfinish"));
		Tween<TweenAlpha>(tips.labelObject, 0.8f);
		tips.comboSprite = Sprite(tips.gameObject, "ComboSprite");
		tips.comboLabel = Label(tips.gameObject, "ComboLabel");
		tips.comboTweenScale = Tween<TweenScale>(tips.comboSprite.gameObject);
		// The great-tip controller is a sibling under the UI root, not a child of the tips, so
		// hiding the tips leaves it active.
		tips.greatTipController = Child<GreatTipController>(uiRoot, "GreatTip");
		tips.greatTipController.greatTipPrefab = GreatTip("GreatTip");
		tips.greatTipController.superTipPrefab = GreatTip("SuperTip");
		tips.greatTipController.greatAudioClip = Asset<AudioClip>("Sounds/great");
		tips.gameObject.SetActive(false);
		combo.comboTips = tips;
		glm.comboPanelController = combo;

		GameObject buffs = Obj("Buffers", uiRoot);
		BufferController buffer = buffs.AddComponent<BufferController>();
		// Three slots named Buffer1 to Buffer3 show Buffer_gray_1 to Buffer_gray_3, each with a
		// nameless Rand sprite child.
		buffer.Buffer = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			buffer.Buffer[i] = Sprite(buffs, "Buffer" + (i + 1), "Buffer_gray_" + (i + 1)).gameObject;
			Sprite(buffer.Buffer[i], "Rand");
		}
	}

	static GameObject GreatTip(string name)
	{
		GameObject go = Template(name);
		// The sprite name equals the object name, so the two templates show GreatTip and SuperTip.
		go.AddComponent<UISprite>().spriteName = name;
		// The tween's finish calls OnFinish on the GreatTipObject added in the same expression. It
		// stays enabled, unlike tweens from Tween.
		go.AddComponent<TweenScale>().onFinished.Add(new EventDelegate(go.AddComponent<GreatTipObject>(), "OnFinish"));
		return go;
	}

	static void Panels(GameObject uiRoot, GameLogicManager glm)
	{
		// One tip panel is shared by the GameLogicManager, the pause and fail panels, and the
		// success and endless-end panels.
		TipPanelController tip = Panel<TipPanelController>(uiRoot, "TipPanel");
		tip.BuySuccesSound = Asset<AudioClip>("Sounds/buySuccess");
		tip.ShareButton = Button(tip.gameObject, "ShareButton", tip, "ShareToWxForRecoveringPower");
		Button(tip.gameObject, "CloseButton", tip, "TurnOff");
		PowerController powers = Child<PowerController>(tip.gameObject, "Powers");
		powers.powers = new GameObject[5];
		for (int i = 0; i < 5; i++)
			powers.powers[i] = Sprite(powers.gameObject, "Power" + i, "power_gray").gameObject;
		powers.countDownLabel = Label(powers.gameObject, "CountDown").gameObject;
		tip.gameObject.SetActive(false);
		glm.tipPanelController = tip;

		GuidePanelController guide = Child<GuidePanelController>(uiRoot, "GuidePanel");
		GuideScrollViewController scroll = Child<GuideScrollViewController>(guide.gameObject, "ScrollView");
		scroll.gameObject.AddComponent<UIScrollView>();
		scroll.guideController = guide;
		GameObject grid = Obj("UIGrid", scroll.gameObject);
		grid.AddComponent<UIGrid>();
		grid.AddComponent<UICenterOnChild>();
		guide.stepContainer = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Grid items are indexed 0 to 3, while their step sprites are named guide_step_1 to
			// guide_step_4.
			Child<GuideStepsItem>(grid, "Step" + i).index = i;
			guide.stepContainer[i] = Hidden("StepInfo" + i, guide.gameObject);
			guide.stepContainer[i].AddComponent<UISprite>().spriteName = "guide_step_" + (i + 1);
		}
		Button(guide.gameObject, "LeftButton", scroll, "ScrollLeft");
		Button(guide.gameObject, "RightButton", scroll, "ScrollRight");
		guide.guideScrollViewController = scroll;
		// StartGameBtn holds the UISprite that the local Button added to the button object.
		guide.StartGameBtn = Button(guide.gameObject, "StartGameButton", guide, "Close").GetComponent<UISprite>();
		guide.gameObject.SetActive(false);
		glm.guidePanelController = guide;

		PausePanelController pause = Panel<PausePanelController>(uiRoot, "PausePanel");
		pause.Container = Obj("Container", pause.gameObject);
		pause.guidePanelController = guide;
		pause.tipPanelController = tip;
		// The power-remind panel sits under the UI root beside the pause panel, so it has to be
		// deactivated separately. The two hold references to each other.
		pause.powerRemindPanelController = Panel<PowerRemindPanelController>(uiRoot, "PowerRemindPanel");
		pause.powerRemindPanelController.pausePanelController = pause;
		// Each button's name and target method share one word. For example, "Retry" makes
		// RetryButton, whose tap calls pause.Retry.
		foreach (string m in new[] { "Continue", "Retry", "GoHome", "ShowGuidePanel" })
			Button(pause.Container, m + "Button", pause, m);
		Button(pause.powerRemindPanelController.gameObject, "ContinueButton", pause.powerRemindPanelController, "Continue");
		Button(pause.powerRemindPanelController.gameObject, "CancelButton", pause.powerRemindPanelController, "Cancel");
		pause.gameObject.SetActive(false);
		pause.powerRemindPanelController.gameObject.SetActive(false);
		glm.pausePanelController = pause;

		AlertPanelController alert = Panel<AlertPanelController>(uiRoot, "AlertPanel");
		alert.msgLabel = Label(alert.gameObject, "Message");
		alert.okButton = Button(alert.gameObject, "OkButton", alert, "ClickOK");
		Button(alert.gameObject, "CloseButton", alert, "ClickClose");
		alert.gameObject.SetActive(false);
		glm.alertPanelController = alert;

		RebornPanelController reborn = Panel<RebornPanelController>(uiRoot, "RebornPanel");
		reborn.countdownClockMask = Sprite(reborn.gameObject, "ClockMask");
		reborn.countdownLabel = Label(reborn.gameObject, "Countdown");
		// The confirm, buy and share windows stay active as children; only the reborn panel itself
		// is hidden.
		reborn.confirmRebornWindow = Obj("ConfirmWindow", reborn.gameObject);
		reborn.leftLabel = Label(reborn.confirmRebornWindow, "PillLeft");
		Button(reborn.confirmRebornWindow, "UseButton", reborn, "UseMedicineButtonClicked");
		reborn.buyWindow = Obj("BuyWindow", reborn.gameObject);
		Button(reborn.buyWindow, "BuyButton", reborn, "BuyMedicineAndRebornClicked");
		reborn.ShareWeiXinWindow = Obj("ShareWindow", reborn.gameObject);
		Button(reborn.ShareWeiXinWindow, "ShareButton", reborn, "ShareWeiXinAndRebornClicked");
		Button(reborn.gameObject, "CancelButton", reborn, "CancelClicked");
		// The buy-success panel is a sibling under the UI root, reached from the reborn panel
		// through buySuccessPanelController.
		BuySuccessPanelController bought = Panel<BuySuccessPanelController>(uiRoot, "BuySuccessPanel");
		bought.ts = Tween<TweenScale>(bought.gameObject);
		bought.gameObject.SetActive(false);
		reborn.buySuccessPanelController = bought;
		reborn.gameObject.SetActive(false);
		glm.rebornPanelController = reborn;

		FailPanelController fail = Panel<FailPanelController>(uiRoot, "FailPanel");
		fail.crowAudioClip = Asset<AudioClip>("Sounds/crow");
		fail.failAudioClip = Asset<AudioClip>("Sounds/fail");
		fail.CrowSprite = Sprite(fail.gameObject, "Crow").gameObject;
		fail.tipPanelController = tip;
		Button(fail.gameObject, "RetryButton", fail, "Retry");
		Button(fail.gameObject, "BackButton", fail, "BackToMenu");
		fail.gameObject.SetActive(false);
		glm.failPanelController = fail;

		// Built with Child, not Panel, so unlike the other panels it gets no collider.
		GameFinishPanelController finish = Child<GameFinishPanelController>(uiRoot, "GameFinishPanel");
		finish.finishSprite = Sprite(finish.gameObject, "Finish").gameObject;
		Tween<TweenScale>(finish.finishSprite, 0.5f);
		finish.particleSys = Particle(finish.gameObject, "Fireworks");
		finish.gameObject.SetActive(false);
		glm.gameFinishPanelController = finish;

		// Success needs glm.backgroundMusicManager, so it must run after that field is assigned in
		// Build.
		glm.successPanelController = Success(uiRoot, tip, glm.backgroundMusicManager);
		glm.endlessEndPanelController = EndlessEnd(uiRoot, tip);

		NewGuidePanelController newGuide = Child<NewGuidePanelController>(uiRoot, "NewGuidePanel");
		newGuide.guidePageGameObjects = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			newGuide.guidePageGameObjects[i] = Hidden("Page" + i, newGuide.gameObject);
			// Page sprites are named from 0, guide_page_0 to guide_page_4. Each page has its own
			// NextButton, and all five call NextClicked.
			newGuide.guidePageGameObjects[i].AddComponent<UISprite>().spriteName = "guide_page_" + i;
			Button(newGuide.guidePageGameObjects[i], "NextButton", newGuide, "NextClicked");
		}
		newGuide.gameObject.SetActive(false);
		glm.newGuidePanelController = newGuide;

		GuideBonusController guideBonus = Child<GuideBonusController>(uiRoot, "GuideBonus");
		// The mask collider is kept in MaskBoxCollder so the controller can reach it.
		guideBonus.MaskBoxCollder = guideBonus.gameObject.AddComponent<BoxCollider>();
		guideBonus.gameObject.AddComponent<UISprite>().spriteName = "guide_bonus";
		Button(guideBonus.gameObject, "CloseButton", guideBonus, "Close");
		guideBonus.gameObject.SetActive(false);
		glm.guideBonusController = guideBonus;
		GuideFirstComboController firstCombo = Child<GuideFirstComboController>(uiRoot, "GuideFirstCombo");
		firstCombo.gameObject.AddComponent<UISprite>().spriteName = "guide_first_combo";
		Button(firstCombo.gameObject, "CloseButton", firstCombo, "Close");
		firstCombo.gameObject.SetActive(false);
		glm.guideFirstComboController = firstCombo;

		StartClickTipController startTip = Child<StartClickTipController>(uiRoot, "StartClickTip");
		startTip.tweenerObjects = new[] { Sprite(startTip.gameObject, "Hand").gameObject };
		Tween<TweenScale>(startTip.tweenerObjects[0]);
		startTip.gameObject.SetActive(false);
		glm.startClickTipController = startTip;

		CatRewardTipController rewardTip = Child<CatRewardTipController>(uiRoot, "CatRewardTip");
		// Only the container starts hidden; the reward-tip object itself stays active.
		rewardTip.rewardTipContainer = Hidden("Container", rewardTip.gameObject);
		rewardTip.rewardCountLabel = Label(rewardTip.rewardTipContainer, "Count");
		glm.catRewardTipController = rewardTip;

		NewBonusPanelController bonus = Bonus(uiRoot, glm);
		// The start tip moves under the bonus panel, which Bonus has already deactivated, so the
		// tip stays hidden while the bonus panel is closed.
		startTip.transform.parent = bonus.transform;
		// The rewarder is a root object that starts inactive. It takes the producer from
		// glm.catProducer, so it must be built after Build assigns that field.
		CatRewarder rewarder = Child<CatRewarder>(null, "CatRewarder");
		rewarder.catProducer = glm.catProducer;
		rewarder.bonusPanelController = bonus;
		rewarder.startClickTipController = startTip;
		rewarder.catDisappearParticlePrefab = Template("CatDisappearParticle");
		rewarder.catDisappearParticlePrefab.AddComponent<ParticleSystem>();
		rewarder.starParticlePrefab = Template("StarParticle");
		rewarder.starParticlePrefab.AddComponent<ParticleSystem>();
		rewarder.scoreAddLabelPrefab = TweenedTemplate("RewardScoreLabel");
		rewarder.scoreLabelContainer = Obj("RewardScores", uiRoot);
		rewarder.gameObject.SetActive(false);
		bonus.catRewarder = rewarder;
		glm.catRewarder = rewarder;
		glm.bonusPanelController = bonus;
	}

	static NewBonusPanelController Bonus(GameObject uiRoot, GameLogicManager glm)
	{
		NewBonusPanelController bonus = Child<NewBonusPanelController>(uiRoot, "BonusPanel");
		GameObject go = bonus.gameObject;
		bonus.ParticleObject = Hidden("Particles", go);
		bonus.SpotlightBaselineParticle = Particle(go, "Spotlight");
		bonus.bonusNumberLabel = Label(go, "BonusNumber");
		// The label's scale tween is added before the label is hidden.
		bonus.labelTweenScale = Tween<TweenScale>(bonus.bonusNumberLabel.gameObject);
		bonus.bonusNumberLabel.gameObject.SetActive(false);
		bonus.BonusTweens = Obj("BonusTweens", go);
		// Two scale tweens and one alpha tween share the BonusTweens object.
		bonus.TweenScales = new[] { Tween<TweenScale>(bonus.BonusTweens), Tween<TweenScale>(bonus.BonusTweens) };
		bonus.TweenAlphas = new[] { Tween<TweenAlpha>(bonus.BonusTweens) };
		GameObject light = Sprite(go, "RadiatorLight").gameObject;
		bonus.RadiatorLightTweenAlpha = Tween<TweenAlpha>(light);
		GameObject progress = Obj("Progress", go);
		bonus.ProgressTweenPosition = Tween<TweenPosition>(progress);
		// The progress tween is held both alone and as the only entry of TweenPositions.
		bonus.TweenPositions = new[] { bonus.ProgressTweenPosition };
		bonus.timeProgressBar = Sprite(progress, "TimeBar", "bonusTime");
		bonus.fireworkPrefab = Template("BonusFirework");
		bonus.fireworkPrefab.AddComponent<ParticleSystem>();
		// The tap area's button calls RewardACat on the GameLogicManager, and it gets a
		// BoxCollider of its own.
		Button(go, "TapArea", glm, "RewardACat").gameObject.AddComponent<BoxCollider>();
		go.SetActive(false);
		return bonus;
	}

	static ShowSuccessPanelController Success(GameObject uiRoot, TipPanelController tip, BackgroundMusicManager music)
	{
		ShowSuccessPanelController s = Panel<ShowSuccessPanelController>(uiRoot, "SuccessPanel");
		GameObject go = s.gameObject;
		s.nextChapterButton = Button(go, "NextButton", s, "LoadNextLevel").gameObject;
		s.replayButton = Button(go, "ReplayButton", s, "Replay").transform;
		s.backButton = Button(go, "BackButton", s, "GoBackToChapter").transform;
		Button(go, "ShareButton", s, "ShareToWX");
		s.achieveLables = new UILabel[4];
		s.achieveIcon = new UISprite[4];
		s.achieveIconContainer = new TweenScale[4];
		s.achieveIconStars = new GameObject[4];
		// Four achievement slots, each with a label, an icon, a scale tween on the icon, and a
		// hidden star under the icon.
		for (int i = 0; i < 4; i++) {
			s.achieveLables[i] = Label(go, "AchieveLabel" + i);
			s.achieveIcon[i] = Sprite(go, "AchieveIcon" + i);
			s.achieveIconContainer[i] = Tween<TweenScale>(s.achieveIcon[i].gameObject);
			s.achieveIconStars[i] = Hidden("AchieveStar" + i, s.achieveIcon[i].gameObject);
			s.achieveIconStars[i].AddComponent<UISprite>().spriteName = "achieve_star";
		}
		s.scoresLable = Label(go, "Score", "0");
		s.starsTweenScale = new TweenScale[3];
		s.rewardStar = new AudioClip[3];
		// Three star tweens pair with the clips "Sounds/rewardStar1" to "Sounds/rewardStar3".
		for (int i = 0; i < 3; i++) {
			s.starsTweenScale[i] = Tween<TweenScale>(Sprite(go, "Star" + i, "star").gameObject);
			s.rewardStar[i] = Asset<AudioClip>("Sounds/rewardStar" + (i + 1));
		}
		s.victory = Asset<AudioClip>("Sounds/victory");
		s.achieveSound = Asset<AudioClip>("Sounds/achieve");
		s.starProcessBar = Child<UISlider>(go, "StarProgress");
		s.achieveDetailLable = Label(go, "AchieveDetail");
		GameObject detail = Hidden("AchieveDetailPos", go);
		s.achieveDetailPosContainer = Tween<TweenPosition>(detail);
		// When the detail's move finishes it calls LightAchieveIcon. Alpha and scale tweens share
		// the same hidden object.
		s.achieveDetailPosContainer.onFinished.Add(new EventDelegate(s, "LightAchieveIcon"));
		Tween<TweenAlpha>(detail);
		s.achieveDetailContainer = Tween<TweenScale>(detail);
		s.lifeHeart = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			s.lifeHeart[i] = Hidden("LifeHeart" + i, go);
			// Each of the five hearts has its own 0.5-second move, and each finished move calls
			// AddscoreByLifeHeart, so it can run up to five times.
			Tween<TweenPosition>(s.lifeHeart[i], 0.5f).onFinished.Add(new EventDelegate(s, "AddscoreByLifeHeart"));
			Tween<TweenScale>(s.lifeHeart[i], 0.5f);
		}
		s.particle = Particle(go, "LifeParticle");
		s.particle.gameObject.AddComponent<UnpauseParticleSystem>();
		// Index 0 holds the three-star animation and index 1 the normal one; both start hidden.
		s.chunHuaAnimationContainer = new[] { Hidden("ThreeStarAnimation", go), Hidden("NormalAnimation", go) };
		s.tipPanelController = tip;
		s.backgroundMusicController = music;
		go.SetActive(false);
		return s;
	}

	static EndlessEndPanelController EndlessEnd(GameObject uiRoot, TipPanelController tip)
	{
		EndlessEndPanelController e = Panel<EndlessEndPanelController>(uiRoot, "EndlessEndPanel");
		GameObject go = e.gameObject;
		e.AchieveIcons = new UISprite[4];
		e.AchieveLights = new GameObject[4];
		e.Stars = new GameObject[4];
		// Four achievement slots: the icons start visible, while their lights and stars start
		// hidden.
		for (int i = 0; i < 4; i++) {
			e.AchieveIcons[i] = Sprite(go, "AchieveIcon" + i);
			e.AchieveLights[i] = Hidden("AchieveLight" + i, go);
			e.Stars[i] = Hidden("Star" + i, go);
		}
		e.ScoresLable = Label(go, "Score");
		e.HeightLable = Label(go, "Height");
		e.ComboLable = Label(go, "Combo");
		e.NewRecordIcon = Sprite(go, "NewRecord");
		// The new-record icon gets its scale tween before it is hidden.
		Tween<TweenScale>(e.NewRecordIcon.gameObject);
		e.NewRecordIcon.gameObject.SetActive(false);
		e.NormalAnimation = Hidden("NormalAnimation", go);
		e.FullAchievementAnimation = Hidden("FullAchievementAnimation", go);
		e.finishAudioClip = Asset<AudioClip>("Sounds/endlessFinish");
		e.tipPanelController = tip;
		Button(go, "ShareButton", e, "ShareToWX");
		Button(go, "ReplayButton", e, "Replay");
		Button(go, "BackButton", e, "GoBackToMenu");
		go.SetActive(false);
		return e;
	}
}
