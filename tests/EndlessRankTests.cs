// Endless mode to game over, the global rank panel, gift codes and HTTP's error paths, against the
// server stand-in reached through the proxy setting.
using System;
using DORVARA;
using DORVARA.Server;
using UnityEngine;
using Xunit;

public class EndlessRankTests
{
	// The host started on a data folder whose save already holds what `save` wrote, then the menu.
	static void StartWithSave(Action<GlobalGameManager> save)
	{
		string path = TestGame.Fresh();
		save(GlobalGameManager.Instance);
		// Flushes what `save` wrote so the host, restarted on the same folder, reads it.
		PlayerPrefs.Save();
		Host.Start(path, p => TestGame.Fresh(p));
		// These three commands pass the opening and reach the menu.
		Host.Execute("wait 4");
		Host.Execute("tap");
		Host.Execute("wait 1");
	}

	static GameLogicManager EnterEndless()
	{
		// An empty reply means the click went through.
		Assert.Equal("", Host.Execute("click MenuController.GoToEndlessMode"));
		Host.Execute("wait 2");
		Assert.True(GlobalGameManager.Instance.IsEndlessMode);
		return GameLogicManager.Instance;
	}

	// A few landings, then taps out of step with the swing until the lives are gone; no revive.
	static int PlayToGameOver(GameLogicManager glm)
	{
		// Four taps 1.5 s apart land animals and build power.
		for (int i = 0; i < 4; i++) {
			Host.Execute("tap");
			Host.Execute("wait 1.5");
		}
		// Taps 2.3 s apart fall out of step with the swing and cost lives until the revive panel
		// shows, giving up after 30 tries.
		for (int i = 0; i < 30 && GameObject.Find("RebornPanel") == null; i++) {
			Host.Execute("tap");
			Host.Execute("wait 2.3");
		}
		ComboPowerBarController power = glm.comboPowerBarController;
		// Leftover power pays a bonus at game over. Requiring it above zero makes the expected
		// total differ from the score so far.
		Assert.True(power.GetBonusScore(power.GetCurrentPower()) > 0);
		int expected = glm.scoreController.GetTotalScore() + power.GetBonusScore(power.GetCurrentPower());
		// Declining the revive ends the run.
		Assert.Equal("", Host.Execute("click RebornPanelController.CancelClicked"));
		Host.Execute("wait 3");
		return expected;
	}

	static string Rank(string user, float score)
	{
		string answer = null;
		new RankService().RequestRank(user, score, ProjectConfig.RankRegKey(), ProjectConfig.RankName(),
			(rank, rate) => answer = rank + " " + rate, error => answer = "error: " + error);
		// If neither callback has run after one 0.02 s frame, null is returned.
		EngineHost.Frame(0.02f);
		return answer;
	}

	[Fact]
	public void EndlessGameOver_SavesTheNewBests_ShowsThemCounted_AndTheServerHoldsTheHeight()
	{
		StartWithSave(g => g.isGuide = true);
		GameLogicManager glm = EnterEndless();
		int score = PlayToGameOver(glm);
		float height = glm.scoreController.GetTotalHeight();
		Assert.True(height >= 2f);
		// Each landed animal adds 2 to the height.
		Assert.Equal(2f * glm.LandedCatCount, height);
		Assert.Equal(score, glm.scoreController.GetTotalScore());
		EndlessEndPanelController end = glm.endlessEndPanelController;
		Assert.True(end.gameObject.activeSelf);
		Assert.Equal(score.ToString(), end.ScoresLable.text);
		Assert.Equal(((int)height).ToString(), end.HeightLable.text);
		// A fresh save holds no bests, so this run sets new ones and the badge shows.
		Assert.True(end.NewRecordIcon.gameObject.activeSelf);
		Assert.Equal(height, GlobalGameManager.Instance.GetHighestHeight());
		Assert.Equal(score, GlobalGameManager.Instance.GetHighestScore());
		Assert.Equal(end.ComboLable.text, GlobalGameManager.Instance.GetMaxCombo().ToString());
		// A player scoring 1 ranks second with rate 0.00, so the server already holds this run's
		// height above it.
		Assert.Equal("2 0.00", Rank("a-lower-player", 1f));
		Assert.Empty(EngineHost.Exceptions);
		Assert.Equal("", Host.Execute("click EndlessEndPanelController.GoBackToMenu"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Host.Quit();
	}

	[Fact]
	public void EndlessGameOver_BelowTheBests_KeepsThem_NoBadge_SendsNothing()
	{
		StartWithSave(g => {
			g.isGuide = true;
			// Bests that no run here can reach.
			g.SaveHeight(900f);
			g.SaveScore(999999);
			g.SaveMaxCombo(99);
		});
		GameLogicManager glm = EnterEndless();
		PlayToGameOver(glm);
		EndlessEndPanelController end = glm.endlessEndPanelController;
		Assert.Equal(((int)glm.scoreController.GetTotalHeight()).ToString(), end.HeightLable.text);
		Assert.False(end.NewRecordIcon.gameObject.activeSelf);
		Assert.Equal(900f, GlobalGameManager.Instance.GetHighestHeight());
		Assert.Equal(999999, GlobalGameManager.Instance.GetHighestScore());
		Assert.Equal(99, GlobalGameManager.Instance.GetMaxCombo());
		// A player scoring 1 ranks first, so this run sent no height to the server.
		Assert.Equal("1 0.00", Rank("another-player", 1f));
		Host.Quit();
	}

	[Fact]
	public void EndlessMeter_HasNoGoal_PlaysEndlessMusic_AndLightsOneStarPerHeightStep()
	{
		StartWithSave(g => g.isGuide = true);
		GameLogicManager glm = EnterEndless();
		Assert.Equal("Endless", glm.backgroundMusicManager.audio.clip.name);
		HeightPointerControllerForEndlessMode meter = (HeightPointerControllerForEndlessMode)glm.scoreController.heightPointerController;
		Assert.True(meter.gameObject.activeInHierarchy);
		// 98 m lights no star. Reaching 100 m lights the first, and 400 m in all lights the second
		// but not the third.
		glm.scoreController.IncreaseHeight(98f);
		Assert.False(meter.stars[0].GetComponent<UITweener>().enabled);
		glm.scoreController.IncreaseHeight(2f);
		Assert.Equal("100.0M", meter.heightLabel.text);
		Assert.True(meter.stars[0].GetComponent<UITweener>().enabled);
		glm.scoreController.IncreaseHeight(300f);
		Assert.True(meter.stars[1].GetComponent<UITweener>().enabled);
		Assert.False(meter.stars[2].GetComponent<UITweener>().enabled);
		// Endless has no height goal, so it is never completed.
		Assert.False(glm.scoreController.isHeightCompleted());
		Host.Quit();
	}

	[Fact]
	public void RankPanel_ShowsTheRateTheServerComputed_RetriesAfterAFailure_AndShares()
	{
		// A best height of 40 among players at 10, 20 and 50 beats two of the four, a rate of 50%.
		StartWithSave(g => g.SaveHeight(40f));
		foreach (float other in new[] { 10f, 20f, 50f })
			GameServer.AddScore(Config.GetBundleId(), ProjectConfig.RankName(), "other-" + other, other);
		string address = GameServer.Address;
		// Stopping the server and pointing HTTP_PROXY at its old address makes the rank request
		// fail.
		GameServer.Stop();
		Environment.SetEnvironmentVariable("HTTP_PROXY", address);
		Host.Execute("click RankBtn.OnClick");
		IOSRankPanelController panel = UnityEngine.Object.FindObjectOfType<IOSRankPanelController>();
		Assert.True(panel.ErrorContainer.activeSelf);
		Assert.False(panel.IosRankContainer.activeSelf);
		// On failure the rate shows as -- in the description.
		Assert.Equal("打败全球--的神经病玩家", panel.descriptionLabel.text);
		GameServer.Start();
		// Retry, with the server back, fetches the rank and swaps the error view for the rank
		// view.
		Assert.Equal("", Host.Execute("click RankRetryBtn.OnClick"));
		Assert.False(panel.ErrorContainer.activeSelf);
		Assert.True(panel.IosRankContainer.activeSelf);
		Assert.Equal("40M", panel.bestScoreLabel.text);
		Assert.Equal("打败全球50%的神经病玩家", panel.descriptionLabel.text);
		Host.Execute("click RankShareBtn.OnClick");
		// Sharing hands the rate to the platform call, the last one recorded.
		Assert.Contains("rate=50.00", AndroidJavaClass.Calls[AndroidJavaClass.Calls.Count - 1].ToString());
		Host.Quit();
	}

	static string Redeem(string code)
	{
		string answer = null;
		ActivityCodeService.SubmitActNum("player-1", code, (jewel, gold) => answer = jewel + " " + gold, msg => answer = msg);
		EngineHost.Frame(0.02f);
		return answer;
	}

	static bool? HasGift()
	{
		bool? answer = null;
		ActivityCodeService.CheckActivitiesStatus("player-1", has => answer = has, msg => { });
		EngineHost.Frame(0.02f);
		return answer;
	}

	[Fact]
	public void GiftCode_IsRedeemedOnce_ThenRefused_AsIsAnUnknownCode()
	{
		TestGame.Fresh();
		GameServer.Start();
		try {
			// A code worth 5 jewels and 300 gold. HasGift is true before it is used and false
			// after.
			GameServer.AddCdKey("SPRING-7", 5, 300);
			Assert.True(HasGift());
			Assert.Equal("5 300", Redeem("SPRING-7"));
			// A used code gets the same refusal as an unknown one.
			Assert.Equal("兑换码无效", Redeem("SPRING-7"));
			Assert.Equal("兑换码无效", Redeem("WRONG-1"));
			Assert.False(HasGift());
		} finally {
			GameServer.Stop();
		}
	}

	[Theory, InlineData(true), InlineData(false)]
	public void HttpService_NoServerCallsTheErrorAction_AnyAnswerTheResponseAction(bool serverUp)
	{
		TestGame.Fresh();
		string address = GameServer.Start();
		if (!serverUp) {
			GameServer.Stop();
			Environment.SetEnvironmentVariable("HTTP_PROXY", address);
		}
		try {
			HttpResponse response = null;
			string error = null;
			// The path does not exist, so a running server answers 404, and that answer still goes
			// to the response action.
			new HttpService().Request(Config.ServerName + "/no/such/path/", null, r => response = r, (msg, ex) => error = msg);
			EngineHost.Frame(0.02f);
			Assert.Equal(serverUp, response != null);
			Assert.Equal(serverUp, error == null);
			// With no server, redeeming a gift code gives a retry message rather than the
			// invalid-code refusal.
			if (serverUp)
				Assert.Equal(404, response.StatusCode);
			else
				Assert.Equal("兑换失败，请重试", Redeem("ANY"));
		} finally {
			GameServer.Stop();
			// Clearing the proxy keeps later requests from going to the stopped address.
			Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		}
	}
}
