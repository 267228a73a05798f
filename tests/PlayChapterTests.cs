// Chapter 1 played through the host: landings scored from their offset, lives, revives, the fail
// panel, a clear with its saved stars and the next chapter opened; the scoring and star edges.
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayChapterTests
{
	const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

	// The tutorial done, the menu, the map, chapter 1 started. The swing is then 2 s in: a tap now
	// drops the animal left of centre, and again after each full swing (pi s, with the tap's frames).
	static GameLogicManager StartChapter1()
	{
		string path = TestGame.Fresh();
		GlobalGameManager.Instance.isGuide = true;
		PlayerPrefs.Save();
		Host.Start(path, p => TestGame.Fresh(p));
		foreach (string c in new[] { "wait 4", "tap", "wait 1", "click MenuController.GoToTravelMode", "wait 1",
				"click ChapterController.PlayChapter_1", "wait 1", "click ChapterController.GoToPlaying", "wait 2" })
			Assert.Equal("", Host.Execute(c));
		Assert.Equal("TravelMode", Application.loadedLevelName);
		return GameLogicManager.Instance;
	}

	static void Taps(int n, string wait = "wait 3.075")
	{
		for (int i = 0; i < n; i++) {
			Host.Execute("tap");
			Host.Execute(wait);
		}
	}

	[Theory]
	[InlineData("wait 3.075", 250, 3)] // same spot: a combo
	[InlineData("wait 3.275", 100, 3)] // a third of the window off: a plain landing
	[InlineData("wait 4.18", 0, 2)]    // the far side of the swing: a miss, a life lost
	public void SecondAnimal_IsScoredByItsOffset(string after, int points, int lives)
	{
		GameLogicManager glm = StartChapter1();
		Taps(1, after);
		Assert.Equal(100, glm.scoreController.GetTotalScore());
		Taps(1);
		Assert.Equal(100 + points, glm.scoreController.GetTotalScore());
		Assert.Equal(lives, glm.lifeManager.GetLeftLife());
		Assert.Equal(points > 0 ? 2 : 1, glm.LandedCatCount);
		Assert.Equal(points > 0 ? 4.2f : 2.1f, glm.scoreController.GetTotalHeight(), 3);
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	[Fact]
	public void LostLives_ReviveThreeTimes_ThenTheFailPanel()
	{
		GameLogicManager glm = StartChapter1();
		int pills = GlobalGameManager.Instance.RebornPillCount;
		Taps(1, "wait 4.18");
		for (int revive = 1; revive <= 3; revive++) {
			Taps(3);
			Assert.True(glm.rebornPanelController.gameObject.activeSelf);
			Assert.True(glm.rebornPanelController.confirmRebornWindow.activeSelf);
			Assert.Equal(0, glm.lifeManager.GetLeftLife());
			// A tap on the open panel is the panel's: no jump, no life taken below none.
			Host.Execute("tap");
			Assert.Empty(EngineHost.Exceptions);
			Assert.Equal("", Host.Execute("click UI Root/RebornPanel/ConfirmWindow/UseButton.OnClick"));
			Host.Execute("wait 3.008");
			Assert.Equal(3, glm.lifeManager.GetLeftLife());
		}
		Assert.Equal(pills - 3, GlobalGameManager.Instance.RebornPillCount);
		Taps(3);
		Assert.False(glm.rebornPanelController.gameObject.activeSelf);
		Assert.True(glm.failPanelController.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(EngineHost.Exceptions);
		Assert.Equal("", Host.Execute("click UI Root/FailPanel/BackButton.OnClick"));
		Assert.Equal("ChapterScene", Application.loadedLevelName);
		Host.Quit();
	}

	[Fact]
	public void NoPillsAndShared_BuyingUnpaid_ShowsTheRetryAlert_AndClosingItEndsTheGame()
	{
		GameLogicManager glm = StartChapter1();
		GlobalGameManager.Instance.RebornPillCount = 0;
		GlobalGameManager.Instance.WeiXinShareTimeForEveryday = System.DateTime.Now.AddDays(1).ToShortDateString();
		Taps(1, "wait 4.18");
		Taps(3);
		Assert.True(glm.rebornPanelController.buyWindow.activeSelf);
		Assert.Equal("", Host.Execute("click UI Root/RebornPanel/BuyWindow/BuyButton.OnClick"));
		Assert.True(glm.alertPanelController.gameObject.activeSelf);
		Assert.Equal("", Host.Execute("click UI Root/AlertPanel/CloseButton.OnClick"));
		Assert.True(glm.failPanelController.gameObject.activeSelf);
		Assert.Equal(0, GlobalGameManager.Instance.RebornPillCount);
		Host.Quit();
	}

	[Fact]
	public void Clear_SavesStarsAndScore_AndTheMapOpensChapter2()
	{
		GameLogicManager glm = StartChapter1();
		Taps(27);
		Host.Execute("wait 5");
		ShowSuccessPanelController success = glm.successPanelController;
		Assert.True(success.gameObject.activeSelf);
		int score = glm.scoreController.GetTotalScore() + 300;
		Assert.Equal(score.ToString(), success.scoresLable.text);
		Assert.Equal(3, GlobalGameManager.Instance.GetChapterStars(1));
		Assert.Equal(1, GlobalGameManager.Instance.GetFinishedChapterNum());
		Assert.Equal(score, ChapterManager.GetInstance().GetChapterHighestScore(1));
		Assert.Equal("", Host.Execute("click UI Root/SuccessPanel/BackButton.OnClick"));
		Host.Execute("wait 2");
		string map = Host.Execute("show");
		Assert.Contains("Road [road_light_1]", map);
		Assert.Contains("Icon [chapter_icon___normal_02] (button)\n", map);
		Assert.Contains("Icon [chapter_icon___normal_03] (button, disabled)", map);
		Assert.Equal(2, GlobalGameManager.Instance.CurrentChapterId);
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	// Cat.LandAndGetScore on the built scene: the window is open at +-0.6, a combo above 0.7.
	[Theory]
	[InlineData(0f, 0.01f, 1f, true)]
	[InlineData(0.17f, 0.01f, 0.7167f, true)]
	[InlineData(-0.19f, 0.01f, 0.6833f, false)]
	[InlineData(0.59f, 0.01f, 0.0167f, false)]
	[InlineData(0.601f, 0.01f, -1f, false)]
	[InlineData(-0.601f, 0.01f, -1f, false)]
	[InlineData(0f, -0.01f, -1f, false)]
	public void Landing_ScoreAndCombo_AtTheWindowEdges(float dx, float dy, float score, bool combo)
	{
		GameLogicManager glm = StartChapter1();
		Taps(1, "wait 3.075");
		Taps(1);
		Assert.Equal(2, glm.LandedCatCount);
		Cat cat = glm.catProducer.GetCurrentCat();
		Vector3 top = glm.PreviousLandedCatObject.transform.position;
		cat.transform.position = new Vector3(top.x + dx, glm.GetBuildingTopY() + dy, 0f);
		object result = typeof(Cat).GetMethod("LandAndGetScore", Private).Invoke(cat, null);
		Assert.Equal(score, (float)result.GetType().GetField("score").GetValue(result), 3);
		Assert.Equal(combo, (bool)result.GetType().GetField("isCombo").GetValue(result));
		Host.Quit();
	}

	// GameLogicManager.GetStar on chapter 1 (2800 / 3800 / 4800).
	[Theory]
	[InlineData(2799, 0)]
	[InlineData(2800, 1)]
	[InlineData(4799, 2)]
	[InlineData(4800, 3)]
	public void Stars_FromTheChapterThresholds(int score, int stars)
	{
		GameLogicManager glm = StartChapter1();
		Assert.Equal(stars, (int)typeof(GameLogicManager).GetMethod("GetStar", Private).Invoke(glm, new object[] { score }));
		Host.Quit();
	}
}
