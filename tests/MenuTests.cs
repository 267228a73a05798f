// The menu, its music, the guide pages, the endless info panel and the prototype scene, driven
// through the host from the program's start.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static string Boot(string path = null, int achievements = 0)
	{
		path = path ?? TestGame.NewDataPath();
		Host.Start(path, p => TestGame.Fresh(p));
		// The count is set after the host starts but before the menu loads, so the menu reads it.
		if (achievements > 0)
			ObscuredUserDefaults.Instance.SetInt(ChapterManager.SUCCEED_ACHIEVEMENT_NUMBER_KEY, achievements);
		Run("wait 4", "tap", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		return path;
	}

	static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Assert.DoesNotContain("error", Host.Execute(line));
	}

	// Also the inactive ones, below a live object.
	static GameObject Find(string name)
	{
		// GameObject.Find skips inactive objects, so this walks the hierarchy under each live
		// object instead. First throws if the name is found nowhere.
		return EngineHost.LiveObjects().Select(o => Below(o.transform, name)).First(o => o != null);
	}

	/// <summary>
	/// Searches depth-first and returns the first match in child order.
	/// </summary>
	static GameObject Below(Transform t, string name)
	{
		if (t.name == name)
			return t.gameObject;
		for (int i = 0; i < t.childCount; i++) {
			GameObject go = Below(t.GetChild(i), name);
			if (go != null)
				return go;
		}
		return null;
	}

	static AudioSource Music(string name)
	{
		return Find(name).GetComponent<AudioSource>();
	}

	static void PlayChapter1()
	{
		// Opens travel mode, picks the chapter icon and plays it.
		Run("click TravelBtn.OnClick", "wait 1", "click Icon.OnClick", "wait 1", "click PlayButton.OnClick", "wait 1");
		Assert.Equal("TravelMode", Application.loadedLevelName);
	}

	[Fact]
	public void EndlessStaysLockedBelowTenAndTestButtonsChangeNothing()
	{
		// Nine achievements, one short of opening endless mode.
		Boot(achievements: 9);
		Assert.False(Find("EndlessBtn").GetComponent<UIButton>().isEnabled);
		Assert.Equal("endlessUnlockBtn", Find("EndlessBtn").GetComponent<UISprite>().spriteName);
		Assert.True(Find("UnlockDescription").activeSelf);
		// The host refuses clicks on a disabled button and says so.
		Assert.Equal("button 'EndlessBtn' is disabled", Host.Execute("click EndlessBtn.OnClick"));
		Run("click TestPillAddBtn.OnClick", "click TestGotoBufferSceneBtn.OnClick", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Find("TravelBtn").activeInHierarchy);
		// The test buttons leave the scene unchanged and the pills at 3.
		Assert.Equal(3, GlobalGameManager.Instance.RebornPillCount);
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	[Fact]
	public void EndlessOpensAtTenAchievementsAndItsPanelShowsTheSaveThenPlays()
	{
		string path = TestGame.NewDataPath();
		Host.Start(path, p => TestGame.Fresh(p));
		ObscuredUserDefaults save = ObscuredUserDefaults.Instance;
		// Saved bests and endless achievements 1 and 3 are written under the keys the game reads,
		// before the menu loads.
		save.SetFloat("highest_height", 123f);
		save.SetLong("highest_socre", 4567);
		save.SetInt("Max_Combo", 8);
		save.SetBool("0_1EndlessModeAchievement", true);
		save.SetBool("0_3EndlessModeAchievement", true);
		save.SetInt(ChapterManager.SUCCEED_ACHIEVEMENT_NUMBER_KEY, 10);
		Run("wait 4", "tap", "wait 1");
		Assert.Equal("endless_btn", Find("EndlessBtn").GetComponent<UISprite>().spriteName);
		Assert.False(Find("UnlockDescription").activeSelf);

		Run("click EndlessBtn.OnClick", "wait 0.5");
		Assert.Equal("123米", Find("HighestLabel").GetComponent<UILabel>().text);
		Assert.Equal("4567", Find("ScoreLabel").GetComponent<UILabel>().text);
		Assert.Equal("8", Find("MaxComboLabel").GetComponent<UILabel>().text);
		Assert.False(Find("FirstSawPic").activeSelf);
		string[] icons = Enumerable.Range(1, 4).Select(i => Find("AchieveIcon" + i).transform.Find("Icon").GetComponent<UISprite>().spriteName).ToArray();
		// Done achievements show lit icons and the others show gray.
		Assert.Equal(new[] { "endlessAchieve_light_1", "endlessAchieve_gray_2", "endlessAchieve_light_3", "endlessAchieve_gray_4" }, icons);

		Run("click EndlessPlayBtn.OnClick", "wait 1");
		Assert.Equal("TravelMode", Application.loadedLevelName);
		Assert.True(GlobalGameManager.Instance.IsEndlessMode);
		// Endless runs as chapter 0, with two events registered, as many as the endless
		// achievements not yet done.
		Assert.Equal(0, GlobalGameManager.Instance.CurrentChapterId);
		Assert.Equal(2, ChapterManager.GetInstance().EventDict.Count);
		Assert.Equal("Endless", Music("BackgroundMusic").clip.name);
		Assert.True(Music("BackgroundMusic").isPlaying);
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	[Fact]
	public void MuteFlipIsSavedKeptOverARestartAndSilencesALevel()
	{
		string path = Boot();
		Run("click SoundBtn.OnClick");
		Assert.Equal("Sound_Off", Find("SoundBtn").GetComponent<UISprite>().spriteName);
		// Muting mutes the menu music and sets NGUI's sound volume to 0.
		Assert.True(Music("BgMusic(Clone)").mute);
		Assert.Equal(0f, NGUITools.soundVolume);
		Host.Quit();

		// After a restart on the same save, the mute is still on.
		Boot(path);
		Assert.Equal("Sound_Off", Find("SoundBtn").GetComponent<UISprite>().spriteName);
		Assert.True(Music("BgMusic(Clone)").mute);
		PlayChapter1();
		// While muted, the level's music has no clip and does not play.
		Assert.False(Music("BackgroundMusic").isPlaying);
		Assert.Null(Music("BackgroundMusic").clip);
		Run("click PauseButton.OnClick", "click GoHomeButton.OnClick", "wait 1", "click BackButton.OnClick", "wait 1");
		Run("click SoundBtn.OnClick");
		Assert.Equal("Sound_On", Find("SoundBtn").GetComponent<UISprite>().spriteName);
		// Back in the menu, unmuting leaves a single menu music object, playing again at full
		// volume.
		Assert.Single(EngineHost.LiveObjects(), o => o.name == "BgMusic(Clone)");
		Assert.False(Music("BgMusic(Clone)").mute);
		Assert.Equal(1f, NGUITools.soundVolume);
		Host.Quit();
	}

	[Fact]
	public void AChapterPlaysItsPreludeOnceThenLoopsItsBody()
	{
		Boot();
		PlayChapter1();
		AudioSource music = Music("BackgroundMusic");
		// The prelude plays once without looping. 1.5 s later the body plays on loop, and it still
		// does 5 s after that, with the menu music muted meanwhile.
		Assert.Equal("Temple", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.False(music.loop);
		Assert.True(Music("BgMusic(Clone)").mute);
		Run("wait 1.5");
		Assert.True(music.isPlaying);
		Assert.True(music.loop);
		Run("wait 5");
		Assert.True(music.isPlaying);
		Host.Quit();
	}

	[Fact]
	public void GuidePagesScrollWithinBoundsFromTheMenuAndFromPause()
	{
		Boot();
		Run("click GuideBtn.OnClick");
		Assert.Equal("back_btn", Find("GuideStartBtn").GetComponent<UISprite>().spriteName);
		// Right on the fourth page stays there, and Left then goes back to the third.
		string[] expected = { "GuideStep1", "GuideStep2", "GuideStep3", "GuideStep4", "GuideStep4", "GuideStep3" };
		string[] buttons = { null, "Right", "Right", "Right", "Right", "Left" };
		for (int i = 0; i < expected.Length; i++) {
			if (buttons[i] != null)
				Run("click Guide" + buttons[i] + "Btn.OnClick");
			Assert.Equal(new[] { expected[i] }, Enumerable.Range(1, 4).Select(n => Find("GuideStep" + n)).Where(o => o.activeSelf).Select(o => o.name));
		}
		Run("click GuideStartBtn.OnClick");
		Assert.False(Find("GuidePanel").activeSelf);

		PlayChapter1();
		Run("click PauseButton.OnClick", "click ShowGuidePanelButton.OnClick");
		// The guide panel opened from pause keeps game time stopped.
		Assert.Equal(0f, Time.timeScale);
		// Left on the first page stays put, and Right then moves to the second.
		Run("click LeftButton.OnClick", "click RightButton.OnClick");
		Assert.True(Find("StepInfo1").activeSelf);
		Assert.False(Find("StepInfo0").activeSelf);
		Run("click StartGameButton.OnClick");
		// Starting from the guide restores game time and unpauses.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameLogicManager.Instance.IsGamePaused);
		Assert.False(Find("GuidePanel").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	[Fact]
	public void PrototypeStacksLosesAPointReachesTheTargetAndRetries()
	{
		Boot();
		Run("click ChallengeBtn.OnClick", "wait 1");
		Assert.Equal("TestScene", Application.loadedLevelName);
		// Four taps in step with the swing, then two taps 3 s apart that miss: one health point is
		// lost and the height is 100.
		foreach (string wait in new[] { "1.5", "1.5", "1.5", "1.5", "3", "3" })
			Run("tap", "wait " + wait);
		Assert.Equal("HealthPointEmpty", Find("HealthPoint_3").GetComponent<UISprite>().spriteName);
		Assert.Equal("100", Find("CurrentHeightLabel").GetComponent<UILabel>().text);
		Assert.False(Find("SuccessPanel").activeSelf);
		// Five more taps reach a height of 200, which opens the success panel and stops game time.
		for (int i = 0; i < 5; i++)
			Run("tap", "wait 1.5");
		Assert.True(Find("SuccessPanel").activeSelf);
		Assert.Equal("200", Find("CurrentHeightLabel").GetComponent<UILabel>().text);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(8, EngineHost.LiveObjects().Count(o => o.name == "Cat(Clone)"));

		// a tap under the success panel drops nothing, before or after Retry
		Run("tap", "wait 1", "click SceneController.Retry", "wait 1");
		// Retry resets the height to 0 and clears the cats. The tap made under the success panel
		// left no cat behind.
		Assert.Equal("0", Find("CurrentHeightLabel").GetComponent<UILabel>().text);
		Assert.DoesNotContain(EngineHost.LiveObjects(), o => o.name == "Cat(Clone)");
		Run("tap", "wait 1.5");
		// One landed cat adds 20, and health is full again.
		Assert.Equal("20", Find("CurrentHeightLabel").GetComponent<UILabel>().text);
		Assert.Equal("HealthPointsFull", Find("HealthPoint_3").GetComponent<UISprite>().spriteName);
		Assert.Single(EngineHost.LiveObjects(), o => o.name == "Cat(Clone)");
		// the new run sways from the base range, not the last run's
		SceneController sc = Find("SceneController").GetComponent<SceneController>();
		// rotationRange is private, so it is read through reflection.
		Assert.Equal(sc.BaseRotationRange, typeof(SceneController).GetField("rotationRange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sc));
		// the Retry notification starts over as well
		NotificationCenter.DefaultCenter.PostNotification(sc, SceneController.SCENECONTROLLER_NOTIFICATION_RETRY);
		// Posting the retry notification resets the height straight away, with no wait.
		Assert.Equal("0", Find("CurrentHeightLabel").GetComponent<UILabel>().text);
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}
}
