// Combos, the bonus round, the tutorial and achievements, played through the host in chapter 1,
// plus the rules they rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComboTutorialAchievementTests
{
	/// <summary>
	/// Host commands from launch until chapter 1 is being played. The waits give each scene time to
	/// load before the next click. The achievement test replays only the first six entries,
	/// stopping short of GoToPlaying.
	/// </summary>
	static readonly string[] ToChapter1 = { "wait 4", "tap", "wait 1", "click MenuController.GoToTravelMode", "wait 1",
		"click ChapterController.PlayChapter_1", "wait 1", "click ChapterController.GoToPlaying", "wait 2" };

	/// <summary>
	/// Clicks through the guide pages, closes the first-combo guide, opens the bonus round, closes
	/// the bonus guide and taps three times. Slices of it are run on their own: Take(8) ends after
	/// the fourth page's wait, Skip(1).Take(9) ends right on the bonus click, and Skip(10) is
	/// everything after that click.
	/// </summary>
	static readonly string[] TutorialToPage4 = { "click NewGuidePanelController.NextClicked", "wait 2",
		"click NewGuidePanelController.NextClicked", "wait 3", "click NewGuidePanelController.NextClicked", "wait 3",
		"click NewGuidePanelController.NextClicked", "wait 3", "click UI Root/GuideFirstCombo/CloseButton.OnClick",
		"click BonusButton.OnClick", "wait 1", "click UI Root/GuideBonus/CloseButton.OnClick",
		"click TapArea.OnClick", "wait 0.1", "click TapArea.OnClick", "wait 0.1", "click TapArea.OnClick", "wait 3" };

	static GameLogicManager Glm { get { return GameLogicManager.Instance; } }

	/// <summary>
	/// Resets the data folder through TestGame.Fresh inside the host's setup callback. Setting both
	/// flags marks the guides as seen, so chapter 1 opens without the tutorial; the tutorial test
	/// shows isGuide turning true only once the guide is finished. The path is returned so a second
	/// Start can reopen the same save.
	/// </summary>
	static string Start(bool tutorialDone, string path = null)
	{
		path = path ?? TestGame.NewDataPath();
		Host.Start(path, p => {
			TestGame.Fresh(p);
			if (tutorialDone) {
				GlobalGameManager.Instance.isGuide = true;
				GlobalGameManager.Instance.IsBonusGuide = true;
			}
		});
		return path;
	}

	/// <summary>
	/// Every reply is checked, so the first failed command fails at that command rather than at a
	/// later assertion.
	/// </summary>
	static void Run(IEnumerable<string> lines)
	{
		foreach (string line in lines)
			Assert.DoesNotContain("error", Host.Execute(line));
	}

	// Taps at the swing's lowest point (every pi/2 s) from `first` seconds into chapter 1.
	static void TimedTaps(int count, float first = 0.357f)
	{
		Run(ToChapter1);
		// The invariant culture keeps the command as 0.357 rather than 0,357 under a decimal-comma
		// locale. This wait goes straight to Host.Execute, outside Run's check.
		Host.Execute("wait " + first.ToString(System.Globalization.CultureInfo.InvariantCulture));
		for (int i = 0; i < count; i++)
			Run(i == 0 ? new[] { "tap" } : new[] { "wait 1.5041", "tap" });
		// Gives the last dropped animal time to land before the caller asserts.
		Host.Execute("wait 2.5");
	}

	static bool Active(string path)
	{
		// GameObject.Find returns only active objects, so this is true just while the object at
		// that path is shown.
		return GameObject.Find(path) != null;
	}

	[Fact]
	public void CloseLandingsChainACombo_RaisingCountScoreAndPower()
	{
		Start(true);
		// Four landings: the first starts no combo, and each of the next three extends it, giving
		// a combo count of 3.
		TimedTaps(4);
		Assert.Equal(3, Glm.comboPanelController.GetComboCount());
		Assert.Equal("3", Glm.comboPanelController.comboProgressBar.comboCountLabel.text);
		// Score per landing: 100 with no combo, then 250, 300 and 350 for combo 1, 2 and 3.
		Assert.Equal(100 + 250 + 300 + 350, Glm.scoreController.GetTotalScore());
		// Power comes only from combo landings: 200 for combo 1, 210 for combo 2 and 230 for combo
		// 3. The first landing adds none.
		Assert.Equal(200f + 210f + 230f, Glm.comboPowerBarController.GetCurrentPower());
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	// The third landing lands 0.10 off the top animal (a combo) or 0.18 off (score 0.7: none).
	[Theory]
	[InlineData(0.38f, true)]
	[InlineData(0.40f, false)]
	public void ALandingIsAComboOnlyWithinTheComboOffset(float first, bool combo)
	{
		Start(true);
		TimedTaps(3, first);
		Assert.Equal(3, Glm.LandedCatCount);
		// A combo on the third landing means the chain counts 2 and is still running. At 0.40 at
		// least one of these conditions is false.
		Assert.Equal(combo, Glm.comboPanelController.IsInComboProgress() && Glm.comboPanelController.GetComboCount() == 2);
		Host.Quit();
	}

	/// <summary>
	/// Each row gives the power before the bonus click, the round length in seconds and the score
	/// added on opening. The score is a quarter of the power (3600 gives 900), but the length is
	/// not proportional: 3600 gives 3 s and 10000 gives 5 s. 1499 is one below the lowest power
	/// that opens the round.
	/// </summary>
	[Theory]
	[InlineData(1499f, 0f, 0)]
	[InlineData(1500f, 1.5f, 375)]
	[InlineData(3600f, 3f, 900)]
	[InlineData(10000f, 5f, 2500)]
	public void TheBonusRoundTakesItsTimeAndScoreFromThePower_AndTapsBringRewardAnimals(float power, float time, int score)
	{
		Start(true);
		TimedTaps(2);
		// IncreasePower takes an amount to add. Subtracting what the two landings already earned
		// leaves the bar exactly at the row's power.
		Glm.comboPowerBarController.IncreasePower(power - Glm.comboPowerBarController.GetCurrentPower());
		int before = Glm.scoreController.GetTotalScore();
		Run(new[] { "click BonusButton.OnClick", "wait 1" });
		Assert.Equal(before + score, Glm.scoreController.GetTotalScore());
		// Below 1500 the click adds nothing and no panel opens, so that row ends here.
		Assert.Equal(time > 0, Glm.bonusPanelController.isShowing);
		if (time == 0) {
			Host.Quit();
			return;
		}
		// The round's time runs from the first tap; each tap's animal lands (100 points).
		Run(new[] { "click TapArea.OnClick", "wait 0.1", "click TapArea.OnClick", "wait 0.5" });
		// Two landings before the round plus the two bonus taps.
		Assert.Equal(4, Glm.LandedCatCount);
		// Each bonus animal scores 100, and the label counts them as x2.
		Assert.Equal(before + score + 200, Glm.scoreController.GetTotalScore());
		Assert.Equal("x2", Glm.bonusPanelController.bonusNumberLabel.text);
		// Worked for 1.5 s: 0.6 s has passed since the first tap and this waits 0.68 s more.
		// Rewarding is therefore checked at 1.28 s, still inside the round, and again at 1.58 s,
		// after it.
		Host.Execute("wait " + (time - 0.82f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.True(Glm.catRewarder.IsRewardingCats);
		Host.Execute("wait 0.3");
		Assert.False(Glm.catRewarder.IsRewardingCats);
		// Once the round is over, the bonus panel is gone and the pause button is back.
		Host.Execute("wait 2");
		Assert.False(Active("UI Root/BonusPanel"));
		Assert.True(Active("UI Root/PauseButton"));
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	// A game over under the bonus panel closes it at once: its mask and its particles go with it.
	[Fact]
	public void ABonusPanelClosedAtOnce_TakesItsMaskAndParticlesWithIt()
	{
		Start(true);
		TimedTaps(2);
		// 1500 is the smallest power that opens the round in the bonus theory.
		Glm.comboPowerBarController.IncreasePower(1500f - Glm.comboPowerBarController.GetCurrentPower());
		Run(new[] { "click BonusButton.OnClick", "wait 0.1" });
		// The screen mask is up while the bonus panel shows.
		Assert.True(MaskUtil.Instance.gameObject.activeSelf);
		Glm.bonusPanelController.CloseImmediately();
		Host.Execute("wait 1");
		Assert.False(MaskUtil.Instance.gameObject.activeSelf);
		Assert.False(Glm.bonusPanelController.ParticleObject.activeSelf);
		Host.Quit();
	}

	[Fact]
	public void TheTutorialGuidesThreeJumps_AndIsDoneAfterTheFirstBonusRound()
	{
		Start(false);
		Run(ToChapter1);
		// With tutorialDone false, the guide's first page greets chapter 1.
		Assert.True(Active("UI Root/NewGuidePanel/Page0"));
		// A tap while page 0 shows drops no animal.
		Run(new[] { "tap", "wait 1" });
		Assert.Equal(0, Glm.LandedCatCount);
		Run(new[] { "click NewGuidePanelController.NextClicked", "wait 2" });
		Assert.True(Active("UI Root/NewGuidePanel/Page1"));
		// Page 1 shows with the game paused.
		Assert.True(Glm.IsGamePaused);
		// the bonus guide's mask takes taps for its first half second
		Run(TutorialToPage4.Skip(1).Take(9));
		// Skip(1) drops the Next already clicked. The nine steps end on the bonus click itself
		// with no wait, so the 0.3 s wait below falls inside the mask's first half second.
		// Skip(10) then resumes with the wait that follows the click.
		BoxCollider mask = GameObject.Find("UI Root/GuideBonus").GetComponent<GuideBonusController>().MaskBoxCollder;
		Run(new[] { "wait 0.3" });
		Assert.True(mask.enabled);
		Run(TutorialToPage4.Skip(10));
		// By the end of the sequence, seconds later, the mask no longer takes taps.
		Assert.False(mask.enabled);
		// Six landings are counted across the guided pages and the bonus taps.
		Assert.Equal(6, Glm.LandedCatCount);
		Assert.True(GlobalGameManager.Instance.IsBonusGuide);
		Assert.True(Active("UI Root/NewGuidePanel/Page4"));
		// The bonus guide counts as done once the round is played, but isGuide stays false until
		// page 4's Next is clicked. After that click both flags are saved as 1.
		Assert.False(GlobalGameManager.Instance.isGuide);
		Run(new[] { "click NewGuidePanelController.NextClicked" });
		Assert.True(GlobalGameManager.Instance.isGuide);
		Assert.Equal(1, PlayerPrefs.GetInt("guide_step"));
		Assert.Equal(1, PlayerPrefs.GetInt("guide_bonus"));
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	[Fact]
	public void AnAchievementUnlocksWithItsTip_AndIsKeptOnTheNextRun()
	{
		// The path is kept so the host can restart on the same save.
		string path = Start(false);
		Run(ToChapter1);
		// Stops after the fourth page's wait, before the first-combo guide is closed; by then
		// achievement 2 of chapter 1 is done.
		Run(TutorialToPage4.Take(8));
		ChapterManager cm = ChapterManager.GetInstance();
		Assert.True(cm.isAchievementDone(1, 2));
		Assert.Equal(1, cm.GetSuccsedAhievementNumber());
		// Achievement 1 has recorded progress 1.
		Assert.Equal(1, cm.GetAchieveProcessInfo(1, 1));
		// The scene dump holds the done achievement's quoted description, the tip that comes with
		// unlocking.
		Assert.Contains("\"出现1次combo2\"", Host.Execute("show"));
		Host.Quit();
		// Restarting on the same path reloads the saved achievement state.
		Start(false, path);
		// Stops after chapter 1 is chosen, before GoToPlaying.
		Run(ToChapter1.Take(6));
		cm = ChapterManager.GetInstance();
		Assert.True(cm.isAchievementDone(1, 2));
		// The done achievement is no longer registered for events, while the unfinished one still
		// is, and the dump shows progress (1/3).
		Assert.False(cm.EventDict.ContainsKey(2));
		Assert.True(cm.EventDict.ContainsKey(1));
		Assert.Contains("(1/3)", Host.Execute("show"));
		Host.Quit();
	}

	/// <summary>
	/// Each row gives the combo count, the landing score, the part of the score above the base 100,
	/// and the combo power. The addition is the score minus 100 in every row (250 - 100 = 150).
	/// Rows 20 and 25 match, so none of these values grows past combo 20.
	/// </summary>
	[Theory]
	[InlineData(0, 100, 0, 0f)]
	[InlineData(1, 250, 150, 200f)]
	[InlineData(3, 350, 250, 230f)]
	[InlineData(20, 1200, 1100, 2100f)]
	[InlineData(25, 1200, 1100, 2100f)]
	public void ComboScoreTable(int combo, int score, int addition, float power)
	{
		ScoreCounter counter = new ScoreCounter();
		Assert.Equal(score, counter.GetScore(combo));
		Assert.Equal(addition, counter.GetAdditionScore(combo));
		Assert.Equal(power, counter.GetComboPower(combo));
	}

	// Fillers for ids 2-4: a kind that the checked args never reach.
	static AchievementInfo Filler(int id, AchievementInfo info)
	{
		// CompleteAndShare is swapped for BuyBigPresent, and every other kind gets
		// CompleteAndShare, so a filler never shares the tested kind.
		if (info._delegatName == AchievementManager.AchieveSpecies.CompleteAndShare)
			return new AchievementInfo(1, id, AchievementManager.AchieveSpecies.BuyBigPresent, "BuyBigPresentAchievement", "filler");
		return new AchievementInfo(1, id, AchievementManager.AchieveSpecies.CompleteAndShare, "CompleteAndShareAchievement", "filler");
	}

	/// <summary>
	/// Each row holds the id-1 achievement with its target values, args that must each fail on
	/// their own, and args that must unlock it when checked together. For example, ComboInStart
	/// with 3 fails on (0, 3) and on (1, 2) and passes on (1, 3). TargetAnimalDeathCount for two
	/// cats fails on one cat and on one of All, and passes on two cats.
	/// </summary>
	public static IEnumerable<object[]> Kinds()
	{
		// One description serves every row because only ids are asserted.
		const string m = "goal";
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.CompleteTargetHeight, "CompleteTargetHeightAchievement", m, 10f),
			new object[] { new CompleteTargetHeightEventArgs(9.9f) }, new object[] { new CompleteTargetHeightEventArgs(10f) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.ComboStateAppearNum, "ComboStateAppearNumAchievement", m, 2, 1, false),
			new object[] { new ComboStateAppearNumEventArgs(2), new ComboStateAppearNumEventArgs(1) }, new object[] { new ComboStateAppearNumEventArgs(1) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.ComboStateAppearNum, "ComboStateAppearNumAchievement", m, 2, 3, true),
			new object[] { new ComboStateAppearNumEventArgs(3), new ComboStateAppearNumEventArgs(4) }, new object[] { new ComboStateAppearNumEventArgs(3) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.ComboStateAppear, "ComboStateAppearAchievement", m, 2),
			new object[] { new ComboStateAppearEventArgs(3) }, new object[] { new ComboStateAppearEventArgs(2) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.NotDieBeforeDeadline, "NotDieBeforeDeadlineAchievement", m, 44f),
			new object[] { new NotDieBeforeDeadlineEventArgs(43.9f, 0) }, new object[] { new NotDieBeforeDeadlineEventArgs(44f, 0) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.NoComboComplete, "NoComboCompleteAchievement", m, 1),
			new object[] { new NoComboCompleteEventArgs(2) }, new object[] { new NoComboCompleteEventArgs(1) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.HasTargetLifeNumber, "HasTargetLifeNumberAchievement", m, 5),
			new object[] { new HasTargetLifeNumberEventArgs(4) }, new object[] { new HasTargetLifeNumberEventArgs(5) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.ComboInStart, "ComboInStartAchievement", m, 3),
			new object[] { new ComboInStartEventArgs(0, 3), new ComboInStartEventArgs(1, 2) }, new object[] { new ComboInStartEventArgs(1, 3) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.CompleteWithAnyCombo, "CompleteWithAnyComboAchievement", m),
			new object[] { new CompleteWithAnyComboEventArgs(0) }, new object[] { new CompleteWithAnyComboEventArgs(1) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.TargetAnimalDeathCount, "TargetAnimalDeathCountAchievement", m, 2, ChapterManager.AnimalSpecies.Cat),
			new object[] { new TargetAnimalDeathCountEventArgs(1, ChapterManager.AnimalSpecies.Cat), new TargetAnimalDeathCountEventArgs(1, ChapterManager.AnimalSpecies.All) },
			new object[] { new TargetAnimalDeathCountEventArgs(2, ChapterManager.AnimalSpecies.Cat) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.LastAnimal, "LastAnimalAchievement", m, 0, ChapterManager.AnimalSpecies.Goat),
			new object[] { new LastAnimalEventArgs(ChapterManager.AnimalSpecies.Cat) }, new object[] { new LastAnimalEventArgs(ChapterManager.AnimalSpecies.Goat) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.TargetAnimalUsedCount, "TargetAnimalUsedCountAchievement", m, 2, ChapterManager.AnimalSpecies.All),
			new object[] { new TargetAnimalUsedCountEventArgs(1, ChapterManager.AnimalSpecies.All), new TargetAnimalUsedCountEventArgs(1, ChapterManager.AnimalSpecies.Rabbit) },
			new object[] { new TargetAnimalUsedCountEventArgs(2, ChapterManager.AnimalSpecies.All) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.BuyBigPresent, "BuyBigPresentAchievement", m),
			new object[] { new BuyBigPresentEventArgs(false) }, new object[] { new BuyBigPresentEventArgs(true) } };
		yield return new object[] { new AchievementInfo(1, 1, AchievementManager.AchieveSpecies.CompleteAndShare, "CompleteAndShareAchievement", m),
			new object[] { new CompleteAndShareEventArgs(false) }, new object[] { new CompleteAndShareEventArgs(true) } };
	}

	// Each kind stays locked on the failing checks, unlocks on the passing one (saved, counted
	// once), and is not registered again once done.
	[Theory]
	[MemberData(nameof(Kinds))]
	public void EachAchievementKindUnlocksOnlyOnItsCondition(AchievementInfo info, object[] failing, object[] passing)
	{
		TestGame.Fresh();
		GlobalGameManager.Instance.CurrentChapterId = 1;
		ChapterManager cm = ChapterManager.GetInstance();
		// Id 1 is the kind under test, and ids 2-4 are fillers.
		AchievementConfig config = new AchievementConfig(1, info, Filler(2, info), Filler(3, info), Filler(4, info));
		cm.RegisterAchievementEventByChapter(config);
		foreach (object arg in failing)
			Assert.Empty(cm.AchievementCheck(new ArrayList { arg }));
		// The passing args go through together and must unlock id 1 alone.
		List<AchieveSuccessMessageInfo> unlocked = cm.AchievementCheck(new ArrayList(passing));
		Assert.Equal(new[] { 1 }, unlocked.Select(u => u.achieveId));
		Assert.True(cm.isAchievementDone(1, 1));
		// Repeating the passing check unlocks nothing more, and the succeeded count stays at 1.
		Assert.Empty(cm.AchievementCheck(new ArrayList(passing)));
		Assert.Equal(1, cm.GetSuccsedAhievementNumber());
		// After clearing and registering the chapter again, id 1 is left out because its done
		// state outlives CleanAchieveInfo.
		cm.CleanAchieveInfo();
		cm.RegisterAchievementEventByChapter(config);
		Assert.False(cm.EventDict.ContainsKey(1));
	}
}
