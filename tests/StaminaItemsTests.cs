// Stamina (job 14) and items (job 15), from the host's start: the stamina row, the clocks saved
// between runs, test-paid and unpaid purchases, the buff icons and the seven-day limit.
using System;
using DORVARA;
using DORVARA.Payment;
using UnityEngine;
using Xunit;

public class StaminaItemsTests
{
	/// <summary>
	/// The property holds no reference of its own, so after TestGame.Fresh resets the game's
	/// statics it returns whatever Instance gives in the new run.
	/// </summary>
	static ObscuredUserDefaults Store { get { return ObscuredUserDefaults.Instance; } }

	/// <summary>
	/// With no path a new data folder is made. Otherwise the given folder is reopened, so a second
	/// run sees the data the first one saved. The host then waits, taps once and waits again before
	/// the folder is returned.
	/// </summary>
	static string ToMenu(string path = null)
	{
		path = path ?? TestGame.NewDataPath();
		Host.Start(path, p => TestGame.Fresh(p));
		Host.Execute("wait 4");
		Host.Execute("tap");
		Host.Execute("wait 2");
		return path;
	}

	/// <summary>
	/// Splitting gives one more piece than there are matches. For example, five icons give six
	/// pieces, and a screen without the tag gives one piece and so 0.
	/// </summary>
	static int RedIcons(string screen)
	{
		return screen.Split("[power_red]").Length - 1;
	}

	[Fact]
	public void FirstStart_HasFiveStamina_AndALossOrAClearLeavesThemWhileIsRemovePower()
	{
		string path = ToMenu();
		Assert.Equal(5, RedIcons(Host.Execute("show")));
		Assert.DoesNotContain("CountDownLabel", Host.Execute("show"));
		PowerManager pm = PowerManager.Instance;
		// The pending-deduction calls run in turn; afterwards stamina must still be available and
		// nothing must be left pending.
		pm.TempPowerDeduct();
		pm.TempPowerClear();
		pm.PowerDeduct();
		pm.TempPowerDeduct();
		pm.CheckTempPower();
		Assert.True(pm.IsHavePower);
		Assert.False(pm.IsTemPower);
		// Quitting and reloading the same folder shows that none of these calls changed the saved
		// 5, either in the manager or in the store.
		Host.Quit();
		TestGame.Fresh(path);
		Assert.Equal(5, GlobalGameManager.Instance.UserPower);
		Assert.Equal(5, Store.GetInt("user_power"));
	}

	// A second run on the same data with stamina 2 and the saved clocks 2000 s back: two points for
	// the time closed (by the cpu clock, or by the system clock after a reboot moved the cpu clock
	// back), the rest counted down, then the fifth point. A cpu time saved as 0 or less (a phone
	// restarted shortly before) is no new game either: the saved 2 are loaded, and the time the cpu
	// clock counted since (here over three points) fills the rest.
	[Theory, InlineData("cpu"), InlineData("rebooted"), InlineData("cpu at 0 or less")]
	public void SecondRun_RegainsStaminaForTheTimeClosed_ThenCountsDownToTheNext(string clocks)
	{
		string path = ToMenu();
		Host.Quit();
		TestGame.Fresh(path);
		DORVARAAbsoluteTime clock = DORVARAAbsoluteTime.Instance;
		long now = clock.CurrentCUPTime();
		// "rebooted" saves a cpu time 100000 s ahead of now, so the cpu clock looks to have gone
		// back and the system time, 2000 s back, is the one that must count. "cpu" saves 2000 s
		// back, and the last case saves -3000.
		long cpu = clocks == "rebooted" ? now + 100000 : clocks == "cpu" ? now - 2000 : -3000;
		Store.SetInt("user_power", 2);
		Store.SetLong("prev_power_cpu_time", cpu);
		Store.SetLong("prev_count_power_cpu_time", cpu);
		Store.SetLong("prev_power_system_time", clock.GetTimeStamp(true) - 2000);
		// Saving here puts the written values on disk before the next Fresh reopens the folder.
		PlayerPrefs.Save();
		TestGame.Fresh(path);
		// Loading alone keeps the saved 2; the regained points are expected only once ToMenu
		// starts the host.
		Assert.Equal(2, GlobalGameManager.Instance.UserPower);
		ToMenu(path);
		string screen = Host.Execute("show");
		if (clocks != "cpu at 0 or less") {
			Assert.Equal(4, RedIcons(screen));
			// The next point is 11:30 to 11:49 away. After 60 s the label must read 10:3x or
			// 10:4x, and the further 660 s (720 s in all) is enough for the fifth point to arrive
			// and the countdown to vanish.
			Assert.Matches("CountDownLabel \"11:[34]\\d\"", screen);
			EngineHost.Step(60f, 1f);
			Assert.Matches("CountDownLabel \"10:[34]\\d\"", Host.Execute("show"));
			EngineHost.Step(660f, 1f);
			screen = Host.Execute("show");
		}
		Assert.Equal(5, RedIcons(screen));
		Assert.DoesNotContain("CountDownLabel", screen);
		Assert.Equal(5, Store.GetInt("user_power"));
		Host.Quit();
	}

	/// <summary>
	/// The test-pay flag is on only for this one purchase, and finally turns it off even if BuyItem
	/// throws. The callback marks the purchase as paid, records the item and posts the table
	/// refresh. One engine frame runs before the flag is read, and the result is false if the
	/// callback never ran.
	/// </summary>
	static bool Paid(string itemId)
	{
		bool paid = false;
		PaymentManager.TestPaysNextPurchases = true;
		try {
			PaymentManager.Instance.BuyItem(itemId, it => {
				paid = true;
				ItemStatusMannager.Instance.BuyItem(itemId);
				NotificationCenter.DefaultCenter.PostNotification(null, ItemStatusMannager.NOTIFICATION_TABLE_VIEW_REFLESH);
			}, null);
			EngineHost.Frame(Host.FrameTime);
		} finally {
			PaymentManager.TestPaysNextPurchases = false;
		}
		return paid;
	}

	[Theory, InlineData(1), InlineData(2), InlineData(3), InlineData(4), InlineData(5), InlineData(6)]
	public void PaidPurchase_SavesTheItemAndAppliesIt(int item)
	{
		ToMenu();
		ItemStatusMannager ism = ItemStatusMannager.Instance;
		IItemIds ids = ItemConfigSwitchPlatform.Instance.ItemIds;
		// The item argument counts from 1, so item 1 maps to index 0.
		string id = new[] { ids.ItemId1, ids.ItemId2, ids.ItemId3, ids.ItemId4, ids.ItemId5, ids.ItemId6 }[item - 1];
		int pills = GlobalGameManager.Instance.RebornPillCount;
		Assert.True(Paid(id));
		Assert.Contains("\"is_allready_buy\"", Store.GetString(id));
		// Item 5 is expected to act as items 1 to 4 together plus 25 pills. Item 6 adds one pill
		// and is the only one that leaves ads on.
		Assert.Equal(item == 1 || item == 5, ism.IsBuyRangeMinish);
		Assert.Equal(item == 2 || item == 5, ism.IsBuyAddTwoLife);
		Assert.Equal(item == 3 || item == 5, ism.IsBuyComboContinuous);
		Assert.Equal(item == 4 || item == 5, GlobalGameManager.Instance.GetFinishedChapterNum() == 13);
		Assert.Equal(item != 6, ism.IsWipeOffAds);
		Assert.Equal(pills + (item == 5 ? 25 : item == 6 ? 1 : 0), GlobalGameManager.Instance.RebornPillCount);
		Host.Execute("wait 1");
		Host.Execute("load ChapterScene");
		Host.Execute("wait 1");
		// Items 4 and 5 set the finished count to 13, so those runs open chapter 9; the others
		// open chapter 1.
		Host.Execute("click ChapterController.PlayChapter_" + (item == 4 || item == 5 ? 9 : 1));
		Host.Execute("wait 1");
		Host.Execute("click ChapterController.GoToPlaying");
		Host.Execute("wait 2");
		Assert.Equal(item == 5 ? 1 : 0, Store.GetInt("9_4TravelModeAchievement"));
		string screen = Host.Execute("show");
		// The same split trick counts hearts: 5 with items 2 or 5, and 3 otherwise.
		Assert.Equal(item == 2 || item == 5 ? 5 : 3, screen.Split("Heart").Length - 1);
		Assert.Contains(item == 1 || item == 5 ? "Buffer1 [Buffer1]" : "Buffer1 [Buffer_gray_1]", screen);
		Host.Quit();
	}

	// The shop (job 25): a tap on item 2's row buys it through billing (paid only by this test's own
	// call); the table reloads with the row greyed, untappable and showing the time left, and the
	// next chapter starts with five lives.
	[Fact]
	public void ShopRowTap_BuysTheItem_GreysItsRow_AndTheItemIsInForce()
	{
		ToMenu();
		Host.Execute("click ShopBtn.OnClick");
		Host.Execute("wait 1");
		// Paying is switched on only around the row tap, so later purchases stay unpaid.
		PaymentManager.TestPaysNextPurchases = true;
		try {
			Host.Execute("click 001.OnClick");
		} finally {
			PaymentManager.TestPaysNextPurchases = false;
		}
		Assert.Contains("\"is_allready_buy\"", Store.GetString(ItemConfigSwitchPlatform.Instance.ItemIds.ItemId2));
		GameObject row = GameObject.Find("001");
		Assert.Equal(Color.gray, row.GetComponent<UISprite>().color);
		Assert.False(row.GetComponent<BoxCollider>().enabled);
		// Right after the purchase the row must show the full seven days left.
		Assert.Contains("NameLabel \"增加两条生命\"\n      DictLabel \"  剩余 7 天 0 小时\"", Host.Execute("show"));
		Host.Execute("click BackBtn.OnClick");
		Host.Execute("wait 1");
		// A chapter is then started, and it must begin with five hearts.
		AdsTests.Travel();
		Assert.Equal(5, Host.Execute("show").Split("Heart").Length - 1);
		Host.Quit();
	}

	[Fact]
	public void TimedItem_ShowsItsTimeLeft_AndIsDroppedAfterSevenDays()
	{
		ToMenu();
		ItemStatusMannager ism = ItemStatusMannager.Instance;
		string id = ItemConfigSwitchPlatform.Instance.ItemIds.ItemId3;
		Assert.True(Paid(id));
		Host.Execute("wait 1");
		Host.Execute("load TravelMode");
		Host.Execute("wait 1");
		GameObject buff = GameObject.Find("Buffer3");
		Assert.Equal("Buffer3", buff.GetComponent<UISprite>().spriteName);
		// The timer ring starts full. After 3.5 days it must be about half, and after a further
		// 3.5 days plus 1200 s, 605 998 s in all, the seven days (604 800 s) are over.
		Assert.InRange(buff.transform.FindChild("Rand").GetComponent<UISprite>().fillAmount, 0.99f, 1f);
		EngineHost.Step(3.5f * 86400f, 600f);
		Assert.True(ism.IsBuyComboContinuous);
		Assert.InRange(buff.transform.FindChild("Rand").GetComponent<UISprite>().fillAmount, 0.45f, 0.55f);
		EngineHost.Step(3.5f * 86400f + 1200f, 600f);
		Assert.False(ism.IsBuyComboContinuous);
		// An item that has run out reports -1 as its expiry time.
		Assert.Equal(-1, ism.GetItemExpireTime(id));
		Assert.Equal("Buffer_gray_3", buff.GetComponent<UISprite>().spriteName);
		Host.Quit();
	}

	[Fact]
	public void UnpaidPurchase_OnTheRevivePanel_ShowsTheRetryAlert_AndChangesNothing()
	{
		ToMenu();
		GlobalGameManager gm = GlobalGameManager.Instance;
		// Before the revive tip, the day's share is taken and no pills are left.
		gm.WeiXinShare();
		gm.RebornPillCount = 0;
		Host.Execute("load TravelMode");
		Host.Execute("wait 1");
		bool? revived = null;
		GameLogicManager.Instance.rebornPanelController.ShowRebornTip(1, r => revived = r);
		// The click prints nothing. With test paying off the purchase stays unpaid, and the retry
		// alert must follow.
		Assert.Equal("", Host.Execute("click BuyButton.OnClick"));
		Host.Execute("wait 1");
		Assert.Contains("Message \"购买失败，是否重试？\"", Host.Execute("show"));
		Host.Execute("click CloseButton.OnClick");
		// Closing the alert reports no revive, and the pills, the item's stored entry and the ads
		// flag stay as they were.
		Assert.False(revived);
		Assert.Equal(0, gm.RebornPillCount);
		Assert.Equal("", Store.GetString(ItemConfigSwitchPlatform.Instance.ItemIds.ItemId6));
		Assert.False(ItemStatusMannager.Instance.IsWipeOffAds);
		Host.Quit();
	}

	[Fact]
	public void PendingChargeAndShareDate_AreReadBackFromTheStoreTheyAreWrittenTo()
	{
		string path = TestGame.Fresh();
		GlobalGameManager gm = GlobalGameManager.Instance;
		// A pending stamina time of 1234 and today's share are written, then saved before the same
		// folder is reloaded.
		gm.PrevTempPowerCacheCPUTime = 1234;
		gm.SaveTempPowerTime();
		gm.WeiXinShare();
		string next = gm.WeiXinShareTimeForEveryday;
		PlayerPrefs.Save();
		TestGame.Fresh(path);
		// After the reload the pending deduction must still be there, and the share must still
		// count as done for the day.
		Assert.True(PowerManager.Instance.IsTemPower);
		Assert.Equal(next, GlobalGameManager.Instance.WeiXinShareTimeForEveryday);
		Assert.False(GlobalGameManager.Instance.CheckWeiXinShare());
	}
}
