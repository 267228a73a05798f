// The main menu: its buttons, the energy bar, the music, and the panels the buttons open (tip,
// endless info, guide pages, promoted apps, global rank), each inactive until opened.
using UnityEngine;
using static SceneKit;

/// <summary>
/// Builds the menu's panels before MenuController and the buttons, so each button can be bound to
/// the panel controller it opens.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// Sets both the number of scrollable guide pages and the number of step overlays.
	/// </summary>
	const int GuidePages = 4;

	public static void Build()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject root = Obj("UI Root");
		// Here the music keeper is a child of the UI Root and gets its own template from
		// MusicTemplate.
		Obj("BgMusicController", root).AddComponent<BgMusicController>().bgMusicPrefab = MusicTemplate();
		WindowManager windows = Obj("WindowManager", root).AddComponent<WindowManager>();
		// The window manager's loading panel holds one label.
		windows.loadingPanel = Panel(root, "LoadingPanel");
		Label(windows.loadingPanel, "LoadingLabel", "加载中...");

		TipPanelController tip = TipPanel(root);
		EndlessModeInfoPanelController endless = EndlessPanel(root);
		GuidePanelController guide = GuidePanel(root);
		GameCenterPanelController gameCenter = GameCenterPanel(root);
		IOSRankPanelController rank = RankPanel(root);

		MenuController menu = Obj("MenuController", root).AddComponent<MenuController>();
		menu.tipPanelController = tip;
		menu.PowerContainer = PowerBar(root);
		Button(root, "TravelBtn", "travel_btn", menu, "GoToTravelMode");
		// The endless button opens the endless panel through its ShowPanel handler. The menu keeps
		// the button object, and the unlock description label, in its own fields.
		menu.endlessModeBtn = Button(root, "EndlessBtn", "endlessUnlockBtn", endless, "ShowPanel").gameObject;
		menu.unlockDescription = Label(root, "UnlockDescription", "获得10个成就解锁无尽模式").gameObject;
		menu.GameCenterBtn = Button(root, "GameCenterBtn", "game_center_btn", gameCenter, "ShowGameCenterPanel").gameObject;
		// Besides calling ShowRank, the rank button carries a UIButtonActivate whose target is the
		// rank panel's object.
		Button(root, "RankBtn", "rank_btn", rank, "ShowRank").gameObject.AddComponent<UIButtonActivate>().target = rank.gameObject;
		Button(root, "GuideBtn", "guide_btn", guide, "ShowGuidePanelInMenu");
		Button(root, "ShareBtn", "share_btn", menu, "ShareToWeiXin");
		Button(root, "ShopBtn", "shop_btn", menu, "ShowShopScene");
		Button(root, "ChallengeBtn", "challenge_btn", menu, "handleGoToTravelChallengeScene");
		// Five extra buttons named after their handlers, such as TestPillAddBtn calling
		// MenuController.TestPillAdd.
		foreach (string test in new[] { "TestPillAdd", "TestShowBigAd", "TestPowerAdd", "TestWeiXinShare", "TestGotoBufferScene" })
			Button(root, test + "Btn", "test_btn", menu, test);
		// Built like the chapter map's sound button: no target at first, then a TurnSound delegate
		// on its own SoundButtonController.
		UIButton soundBtn = Button(root, "SoundBtn", "Sound_On", null, null);
		soundBtn.onClick.Add(new EventDelegate(soundBtn.gameObject.AddComponent<SoundButtonController>(), "TurnSound"));
	}

	static GameObject MusicTemplate()
	{
		GameObject music = Template("BgMusic");
		music.tag = "BgMusic";
		AudioSource source = music.AddComponent<AudioSource>();
		// This template plays "Music/MenuBgMusic" on a loop.
		source.clip = Asset<AudioClip>("Music/MenuBgMusic");
		source.loop = true;
		return music;
	}

	static GameObject PowerBar(GameObject root)
	{
		GameObject bar = Obj("PowerContainer", root);
		PowerController power = bar.AddComponent<PowerController>();
		power.powers = new GameObject[5];
		for (int i = 0; i < power.powers.Length; i++)
			power.powers[i] = Sprite(bar, "Power" + (i + 1), "power_gray").gameObject;
		// Five gray stamina slots, with the countdown label starting at "00:00".
		power.countDownLabel = Label(bar, "CountDownLabel", "00:00").gameObject;
		return bar;
	}

	static TipPanelController TipPanel(GameObject root)
	{
		GameObject panel = Panel(root, "TipPanel");
		TipPanelController tip = panel.AddComponent<TipPanelController>();
		// The buy-success sound is loaded from "Sounds/BuySuccess".
		tip.BuySuccesSound = Asset<AudioClip>("Sounds/BuySuccess");
		Label(panel, "TipLabel", "体力不足");
		tip.ShareButton = Button(panel, "TipShareBtn", "share_btn", tip, "ShareToWxForRecoveringPower");
		Button(panel, "TipBuyBtn", "buy_btn", tip, "BuyItems");
		Button(panel, "TipCloseBtn", "close_btn", tip, "TurnOff");
		return tip;
	}

	static EndlessModeInfoPanelController EndlessPanel(GameObject root)
	{
		GameObject panel = Panel(root, "EndlessModeInfoPanel");
		EndlessModeInfoPanelController info = panel.AddComponent<EndlessModeInfoPanelController>();
		// Score, combo and height labels start at zero.
		info.scoreLable = Label(panel, "ScoreLabel", "0");
		info.maxComboLable = Label(panel, "MaxComboLabel", "0");
		info.highestLable = Label(panel, "HighestLabel", "0米");
		info.firstSawPic = Sprite(panel, "FirstSawPic", "first_saw").gameObject;
		info.achieveIconController = new AchieveIconController[4];
		for (int i = 0; i < 4; i++) {
			// Each of the four achievement icons starts with its gray sprite, and its light
			// background and shine children start hidden.
			AchieveIconController icon = Child<AchieveIconController>(panel, "AchieveIcon" + (i + 1));
			icon.achieveIcon = Sprite(icon.gameObject, "Icon", "endlessAchieve_gray_" + (i + 1));
			icon.lightBg = Sprite(icon.gameObject, "LightBg", "endlessAchieve_light_bg").gameObject;
			icon.lightBg.SetActive(false);
			icon.lightShining = Sprite(icon.gameObject, "LightShining", "endlessAchieve_shining").gameObject;
			icon.lightShining.SetActive(false);
			info.achieveIconController[i] = icon;
		}
		// Opening grows the panel from half scale while alpha rises from 0, both over 0.3 s. Both
		// tweens stay disabled until the panel is shown.
		info.tweenscale = panel.AddComponent<TweenScale>();
		info.tweenscale.from = new Vector3(0.5f, 0.5f, 1f);
		info.tweenscale.duration = 0.3f;
		info.tweenscale.enabled = false;
		info.tweenalpha = panel.AddComponent<TweenAlpha>();
		info.tweenalpha.from = 0f;
		info.tweenalpha.duration = 0.3f;
		info.tweenalpha.enabled = false;
		Button(panel, "EndlessPlayBtn", "play_btn", info, "GoToPlay");
		Button(panel, "EndlessCloseBtn", "close_btn", info, "ClosePanel");
		return info;
	}

	static GuidePanelController GuidePanel(GameObject root)
	{
		GameObject panel = Panel(root, "GuidePanel");
		GuidePanelController guide = panel.AddComponent<GuidePanelController>();
		GameObject view = Obj("GuideScrollView", panel);
		view.AddComponent<UIScrollView>();
		GuideScrollViewController scroll = view.AddComponent<GuideScrollViewController>();
		// The guide controller and the scroll view controller each hold a reference to the other,
		// set here in both directions.
		scroll.guideController = guide;
		guide.guideScrollViewController = scroll;
		GameObject grid = Obj("UIGrid", view);
		grid.AddComponent<UIGrid>();
		// The pages are children of this grid, and UICenterOnChild is on the same object.
		grid.AddComponent<UICenterOnChild>();
		guide.stepContainer = new GameObject[GuidePages];
		for (int i = 0; i < GuidePages; i++) {
			// Page objects are named from 1 but their GuideStepsItem index starts at 0, so
			// "GuidePage1" has index 0.
			Sprite(grid, "GuidePage" + (i + 1), "guide_" + (i + 1)).gameObject.AddComponent<GuideStepsItem>().index = i;
			// The step overlays are children of the panel, not the grid, so they do not scroll,
			// and they start hidden.
			guide.stepContainer[i] = Sprite(panel, "GuideStep" + (i + 1), "guide_step_" + (i + 1)).gameObject;
			guide.stepContainer[i].SetActive(false);
		}
		// The controller keeps the start button's UISprite, not the UIButton.
		guide.StartGameBtn = Button(panel, "GuideStartBtn", "start_game_btn", guide, "Close").GetComponent<UISprite>();
		Button(panel, "GuideLeftBtn", "left_btn", scroll, "ScrollLeft");
		Button(panel, "GuideRightBtn", "right_btn", scroll, "ScrollRight");
		return guide;
	}

	static GameCenterPanelController GameCenterPanel(GameObject root)
	{
		GameObject panel = Panel(root, "GameCenterPanel");
		GameCenterPanelController center = panel.AddComponent<GameCenterPanelController>();
		// The table gets the cell template built by GameCenterCell.
		center.tableViewController = Table<DORVARAAdsDataSource>(panel, "TableView", 120f, GameCenterCell());
		center.ErrorContainer = Obj("GameCenterError", panel);
		Label(center.ErrorContainer, "GameCenterErrorLabel", "加载失败");
		Button(center.ErrorContainer, "GameCenterRetryBtn", "retry_btn", center, "ReTryLoadAdsItems");
		// The error view (message plus retry button) starts hidden.
		center.ErrorContainer.SetActive(false);
		Button(panel, "GameCenterCloseBtn", "close_btn", center, "CloseGameCenterPanel");
		return center;
	}

	static GameObject GameCenterCell()
	{
		// A template, not a live object. Its renderer's fields point at its own icon texture,
		// labels and download button, and the button calls the renderer's ClickButton.
		GameObject cell = Template("GameCenterCell");
		GameCenterCellRander render = cell.AddComponent<GameCenterCellRander>();
		render.appIcon = Child<UITexture>(cell, "AppIcon");
		render.nameLabel = Label(cell, "NameLabel");
		render.dictLabel = Label(cell, "DictLabel");
		render.downloadBtn = Button(cell, "DownloadBtn", "download_btn", render, "ClickButton");
		Label(render.downloadBtn.gameObject, "DownloadLabel", "立即下载");
		return cell;
	}

	static IOSRankPanelController RankPanel(GameObject root)
	{
		GameObject panel = Panel(root, "IOSRankPanel");
		IOSRankPanelController rank = panel.AddComponent<IOSRankPanelController>();
		rank.IosRankContainer = Obj("IosRankContainer", panel);
		rank.bestScoreLabel = Label(rank.IosRankContainer, "BestScoreLabel", "0M");
		rank.bestScore = Label(rank.IosRankContainer, "BestScoreTitle", "最高纪录");
		rank.descriptionLabel = Label(rank.IosRankContainer, "DescriptionLabel");
		rank.serverRank = Label(rank.IosRankContainer, "ServerRank");
		rank.serverRankLable = Label(rank.IosRankContainer, "ServerRankTitle", "全球排名");
		Button(rank.IosRankContainer, "RankShareBtn", "share_btn", rank, "Share");
		// The score view starts hidden, as does the error view below. The back button sits outside
		// both, so it is the only control on an opened panel until one of them is shown.
		rank.IosRankContainer.SetActive(false);
		rank.ErrorContainer = Obj("RankError", panel);
		Label(rank.ErrorContainer, "RankErrorLabel", "加载失败");
		Button(rank.ErrorContainer, "RankRetryBtn", "retry_btn", rank, "ReTryLoadRankData");
		rank.ErrorContainer.SetActive(false);
		Button(panel, "RankBackBtn", "back_btn", rank, "GoBack");
		return rank;
	}
}
