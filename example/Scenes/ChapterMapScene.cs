// The chapter map: 13 chapter nodes on a scroll view, the chapter info panel, the no-stamina tip,
// the stamina bar, the sound button and the menu music keeper.
using UnityEngine;
using static SceneKit;

/// <summary>
/// Builds every object in code and fills each controller's fields with the objects made for it. The
/// chapter info and tip panels are built last and left inactive.
/// </summary>
public static class ChapterMapScene
{
	public static void Build()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();

		GameObject music = Obj("BgMusicController");
		// The music source sits on a template handed to BgMusicController rather than on a live
		// object; the template carries the "BgMusic" tag and the looping menu clip.
		GameObject musicPrefab = Template("BgMusic");
		musicPrefab.tag = "BgMusic";
		AudioSource source = musicPrefab.AddComponent<AudioSource>();
		source.clip = Asset<AudioClip>("Music/MenuMusic");
		source.loop = true;
		music.AddComponent<BgMusicController>().bgMusicPrefab = musicPrefab;

		GameObject root = Obj("UI Root");
		GameObject uiCam = Obj("Camera", root);
		uiCam.AddComponent<Camera>();
		uiCam.AddComponent<UICamera>();

		GameObject map = Obj("ChapterMap", root);
		ChapterController chapters = map.AddComponent<ChapterController>();
		GameObject view = Obj("ScrollView", map);
		view.AddComponent<UIPanel>();
		view.AddComponent<UIScrollView>();
		Sprite(view, "MapBackground", "chapter_map_bg");
		// The number of nodes comes from ChapterController.CHAPTER_TOTAL_NUM. Node ids start at 1,
		// so array slot i holds chapter i + 1.
		chapters.chapterItems = new ChapterItem[ChapterController.CHAPTER_TOTAL_NUM];
		for (int i = 0; i < chapters.chapterItems.Length; i++)
			chapters.chapterItems[i] = ChapterNode(view, i + 1, chapters);
		// The back button's handler is ChapterController.GoBack.
		Button(map, "BackButton", "btn_back", chapters, "GoBack");
		// The mask starts hidden.
		chapters.mask = Sprite(map, "Mask", "mask_bg").gameObject;
		chapters.mask.SetActive(false);

		GameObject power = Obj("PowerBar", root, new Vector3(-200f, 440f, 0f));
		PowerController powerBar = power.AddComponent<PowerController>();
		// The five stamina slots all start with the gray sprite, and the countdown label starts
		// empty.
		powerBar.powers = new GameObject[5];
		for (int i = 0; i < 5; i++)
			powerBar.powers[i] = Sprite(power, "Power" + (i + 1), "power_gray").gameObject;
		powerBar.countDownLabel = Label(power, "CountDown", "").gameObject;

		// This button is made with no target. Its handler is added afterwards as a TurnSound
		// delegate on a SoundButtonController placed on the same object.
		UIButton sound = Button(root, "SoundButton", "Sound_On", null, null);
		sound.onClick.Add(new EventDelegate(sound.gameObject.AddComponent<SoundButtonController>(), "TurnSound"));

		chapters.showChapterInfoController = InfoPanel(root, chapters);
		chapters.tipPanelController = TipPanel(root);
	}

	static ChapterItem ChapterNode(GameObject view, int id, ChapterController chapters)
	{
		// Two digits for sprite names: chapter 7 becomes "07".
		string nn = id.ToString("D2");
		// Nodes zigzag up the scroll view: odd ids at x = -120, even ids at x = 120, each 260
		// higher than the last. Chapter 3, for example, sits at (-120, 520).
		GameObject go = Obj("Chapter" + id, view, new Vector3(id % 2 == 0 ? 120f : -120f, 260f * (id - 1), 0f));
		ChapterItem item = go.AddComponent<ChapterItem>();
		item.road = Sprite(go, "Road", "road_dark_" + id);
		item.bgCircle = Sprite(go, "BgCircle", "chapterIcon_gray");
		// Each icon calls its own handler on the chapter controller, for example PlayChapter_3 for
		// chapter 3.
		item.button = Button(go, "Icon", "chapter_icon___normal_" + nn, chapters, "PlayChapter_" + id);
		item.icon = item.button.GetComponent<UISprite>();
		GameObject stars = Obj("Stars", go, new Vector3(0f, -70f, 0f));
		item.stars = new UISprite[3];
		for (int i = 0; i < 3; i++) {
			item.stars[i] = Sprite(stars, "Star" + (i + 1), "chapter_star");
			// The three stars sit at x = -40, 0 and 40 below the icon and start hidden.
			item.stars[i].transform.localPosition = new Vector3(40f * (i - 1), 0f, 0f);
			item.stars[i].gameObject.SetActive(false);
		}
		item.lockobj = Sprite(go, "Lock", "chapter_lock").gameObject;
		item.unLockAnimation = Sprite(go, "UnlockAnimation", "Unlock_001");
		item.unLockAnimation.gameObject.SetActive(false);
		return item;
	}

	static ShowChapterInfoController InfoPanel(GameObject root, ChapterController chapters)
	{
		GameObject go = Obj("ChapterInfoPanel", root);
		go.AddComponent<UIPanel>();
		ShowChapterInfoController info = go.AddComponent<ShowChapterInfoController>();
		info.tweenscale = go.AddComponent<TweenScale>();
		// Opening grows the panel from 0.6 scale with ease-out while alpha rises from 0, both over
		// 0.3 s. Both tweens stay disabled until the panel is shown.
		info.tweenscale.from = new Vector3(0.6f, 0.6f, 1f);
		info.tweenscale.duration = 0.3f;
		info.tweenscale.method = UITweener.Method.EaseOut;
		info.tweenscale.enabled = false;
		info.tweenalpha = go.AddComponent<TweenAlpha>();
		info.tweenalpha.from = 0f;
		info.tweenalpha.duration = 0.3f;
		info.tweenalpha.enabled = false;
		Sprite(go, "Background", "chapter_info_bg");
		info.chapterName = Sprite(go, "ChapterName", "chapterNamePic1");
		info.targetAndHigthestLable = Label(go, "TargetLabel");
		info.scoreLable = Label(go, "ScoreLabel");
		GameObject stars = Obj("Stars", go);
		info.stars = new UISprite[3];
		for (int i = 0; i < 3; i++)
			info.stars[i] = Sprite(stars, "Star" + (i + 1), "info_star");
		info.starProcessBar = Child<UISlider>(go, "StarProgressBar");
		// The star progress slider starts empty.
		info.starProcessBar.value = 0f;
		Sprite(info.starProcessBar.gameObject, "Foreground", "star_progress");
		info.achieveLableBg = new UISprite[4];
		info.achieveLables = new UILabel[4];
		info.achieveIcon = new UISprite[4];
		for (int i = 0; i < 4; i++) {
			// Four achievement rows, each 60 lower than the last: y = 0, -60, -120, -180.
			GameObject a = Obj("Achievement" + (i + 1), go, new Vector3(0f, -60f * i, 0f));
			info.achieveLableBg[i] = Sprite(a, "LabelBg", "achieve_label_bg");
			info.achieveIcon[i] = Sprite(a, "Icon", "achieve_icon_" + (i + 1));
			info.achieveLables[i] = Label(a, "Label");
		}
		// Play goes to the chapter controller's GoToPlaying, and close goes to the info
		// controller's BackToChapterPanel.
		Button(go, "PlayButton", "btn_play", chapters, "GoToPlaying");
		Button(go, "BackButton", "btn_close", info, "BackToChapterPanel");
		// While inactive, the panel is left out of the show listing.
		go.SetActive(false);
		return info;
	}

	static TipPanelController TipPanel(GameObject root)
	{
		GameObject go = Obj("TipPanel", root);
		TipPanelController tip = go.AddComponent<TipPanelController>();
		tip.BuySuccesSound = Asset<AudioClip>("Sound/BuySuccess");
		Sprite(go, "Background", "tip_bg");
		tip.ShareButton = Button(go, "ShareButton", "btn_share_weixin", tip, "ShareToWxForRecoveringPower");
		Button(go, "BuyButton", "btn_buy", tip, "BuyItems");
		Button(go, "CloseButton", "btn_close", tip, "TurnOff");
		go.SetActive(false);
		return tip;
	}
}
