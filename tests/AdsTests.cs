// Ads (jobs 19-21): the phone's ad plug-in, the in-house full-screen ad and the promoted apps, driven
// through the host from the program's start, with the server stand-in's default ad store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DORVARA;
using DORVARA.AdSDK;
using DORVARA.Payment;
using DORVARA.Server;
using UnityEngine;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// Starts the game on a new data folder, or on the given one so saved data can be read again,
	/// then waits, taps once and waits until the Menu scene is loaded; the path is returned for a
	/// later restart.
	/// </summary>
	static string Boot(string path = null)
	{
		path = path ?? TestGame.NewDataPath();
		Host.Start(path, p => TestGame.Fresh(p));
		Host.Execute("wait 4");
		Host.Execute("tap");
		Host.Execute("wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		return path;
	}

	/// <summary>
	/// Goes from the menu through chapter 1 into play, so it must follow Boot; it is internal, so
	/// other classes in the assembly can call it.
	/// </summary>
	internal static void Travel()
	{
		Host.Execute("click MenuController.GoToTravelMode");
		Host.Execute("wait 1");
		Host.Execute("click ChapterController.PlayChapter_1");
		Host.Execute("wait 1");
		Host.Execute("click ChapterController.GoToPlaying");
		Host.Execute("wait 2");
		Assert.Equal("TravelMode", Application.loadedLevelName);
	}

	/// <summary>
	/// Counts every logged call with this method name into the ad plug-in's Java class; the totals
	/// build up through a test, so each assertion checks the sum so far.
	/// </summary>
	static int Calls(string method)
	{
		return AndroidJavaClass.Calls.Count(c => c.Method == method);
	}

	/// <summary>
	/// Pauses and then presses Continue on the pause panel; the ad tests count each such pair as
	/// one game over.
	/// </summary>
	static void GameOver()
	{
		Host.Execute("click PauseButton.OnClick");
		Host.Execute("click PausePanelController.Continue");
	}

	/// <summary>
	/// Backdates the private static updateChannelTime by two hours through reflection, then runs
	/// one short host step so the manager sees the interval as passed; GetField gives null and
	/// SetValue throws if the field is renamed.
	/// </summary>
	static void TwoHoursPass()
	{
		FieldInfo f = typeof(AdsManager).GetField("updateChannelTime", BindingFlags.Static | BindingFlags.NonPublic);
		f.SetValue(null, DateTime.Now.AddHours(-2));
		Host.Execute("wait 0.1");
	}

	/// <summary>
	/// Text of each live object named NameLabel, one per promoted-app cell.
	/// </summary>
	static List<string> Cells()
	{
		return EngineHost.LiveObjects().Where(o => o.name == "NameLabel").Select(o => o.GetComponent<UILabel>().text).ToList();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void InterstitialOnEveryThirdGameOverAndNoneAfterAPurchase(bool bought)
	{
		Boot();
		try {
			// TestPaysNextPurchases lets the purchase succeed without a store; it is turned off
			// after one step, and again in finally, so later tests pay normally.
			if (bought) {
				PaymentManager.TestPaysNextPurchases = true;
				string id = ItemConfigSwitchPlatform.Instance.ItemIds.ItemId1;
				PaymentManager.Instance.BuyItem(id, item => ItemStatusMannager.Instance.BuyItem(id), msg => { });
				Host.Execute("wait 0.1");
				PaymentManager.TestPaysNextPurchases = false;
			}
			Travel();
			GameOver();
			GameOver();
			Assert.Equal(0, Calls("Unity_showInterstitialAd"));
			GameOver();
			// Three game overs without a purchase give 1 interstitial and 3 banner show and close
			// pairs; with the item bought all three counts stay 0.
			Assert.Equal(bought ? 0 : 1, Calls("Unity_showInterstitialAd"));
			Assert.Equal(bought ? 0 : 3, Calls("Unity_showBannerWithPosition"));
			Assert.Equal(bought ? 0 : 3, Calls("Unity_closeBanner"));
			Assert.Empty(EngineHost.Exceptions);
		} finally {
			PaymentManager.TestPaysNextPurchases = false;
			Host.Quit();
		}
	}

	[Fact]
	public void AdSwitchReadAgainEveryTwoHoursOnlyWhileOn()
	{
		Boot();
		try {
			Travel();
			GameOver();
			// The first game over shows a banner. With the switch off and two hours passed, no
			// banner follows; turning it back on and passing two more hours still shows none,
			// because the switch is not read again once it is off.
			Assert.Equal(1, Calls("Unity_showBannerWithPosition"));
			GameServer.AdSwitchOn = false;
			TwoHoursPass();
			GameOver();
			Assert.Equal(1, Calls("Unity_showBannerWithPosition"));
			GameServer.AdSwitchOn = true;
			TwoHoursPass();
			GameOver();
			Assert.Equal(1, Calls("Unity_showBannerWithPosition"));
			Assert.Equal(0, Calls("Unity_showInterstitialAd"));
		} finally {
			Host.Quit();
		}
	}

	[Fact]
	public void FullScreenAdFetchedDecodedCachedAndShown()
	{
		Boot();
		try {
			Assert.Equal(1, BigAdInfoData.Inctance.AdCount);
			BigAdInfo ad = BigAdInfoData.Inctance.CurrentAdInfo();
			Assert.Equal("跳跳猫", ad.AdName);
			Assert.Contains("跳跳猫", File.ReadAllText(Path.Combine(AdSdkUtil.CacheFilePath, "AD_SDK_JSON")));
			Assert.True(DORVARAImageFileService.imgExists(ad.AdImageCacheName));
			GameObject view = AdSDK.Instance.AdsSdkPrefab;
			AdSDK.Instance.ShowtTableScreenAd();
			Assert.True(view.activeSelf);
			Assert.NotNull(view.transform.Find("AdImage").GetComponent<SpriteRenderer>().sprite);
			// A tap at 600,836 hides the view and opens no URL; a tap at 320,568, the middle of
			// the default 640x1136 screen, hides it and opens the ad's jump URL.
			Host.Execute("tap 600 836");
			Assert.False(view.activeSelf);
			Assert.Empty(Application.OpenedURLs);
			AdSDK.Instance.ShowtTableScreenAd();
			Host.Execute("tap 320 568");
			Assert.False(view.activeSelf);
			Assert.Equal(new[] { ad.ADJumpUrl }, Application.OpenedURLs);
			Assert.Empty(EngineHost.Exceptions);
		} finally {
			Host.Quit();
		}
	}

	[Fact]
	public void FullScreenAdListWithAnEntryLackingAKey_EndsInTheFailCallback()
	{
		Boot();
		try {
			// This entry has only an id, a name and a picture path, so reading the list must end
			// in the fail callback with a message and not in an exception.
			GameServer.AddAd(new Dictionary<string, object> { { "ad_id", "2" }, { "ad_name", "半条广告" }, { "ad_pic_url", "/ad/pic/big_2_" } });
			string failed = null;
			AdSDK.Instance.InitTableScreenAd(list => failed = "", msg => failed = msg);
			Host.Execute("wait 0.1");
			Assert.Contains("Failed to initialize", failed);
			Assert.Empty(EngineHost.Exceptions);
		} finally {
			Host.Quit();
			// Runs after Quit so the added ad does not reach later tests.
			GameServer.Reset();
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AdsSdkManagerShowsTheAdOnlyOffTheBlackList(bool black)
	{
		Boot();
		try {
			if (black)
				GameServer.AddBlackListedDevice(AdSdkUtil.GetShareInstance().GetDeviceId());
			// The manager shows its static prefab, so the test hands it the SDK's view first; the
			// short wait lets the blacklist answer arrive before ShowTableScreenAd checks it.
			AdsSdkManager.adSdkPrefab = AdSDK.Instance.AdsSdkPrefab;
			AdsSdkManager.IsBlackList();
			Host.Execute("wait 0.1");
			AdsSdkManager.ShowTableScreenAd();
			Assert.Equal(!black, AdsSdkManager.adSdkPrefab.activeSelf);
		} finally {
			Host.Quit();
		}
	}

	[Fact]
	public void PromotedAppsShowTheServersAppsLessTheInstalledClaimedOne()
	{
		Boot();
		try {
			// The second of the server's three apps is the installed one, so its button offers the
			// reward claim; once it is claimed, reopening the panel leaves it out and two names
			// remain.
			Host.Execute("install com.dorvara.tower");
			Host.Execute("click GameCenterBtn.OnClick");
			Assert.Equal(new[] { "跳跳猫", "叠叠塔", "开心农场" }, Cells());
			Assert.Equal("领取奖励", GameObject.Find("UI Root/GameCenterPanel/TableView/Grid/001/DownloadBtn/DownloadLabel").GetComponent<UILabel>().text);
			Host.Execute("click UI Root/GameCenterPanel/TableView/Grid/000/DownloadBtn.OnClick");
			Assert.Equal(new[] { "http://apps.example/com.dorvara.jump" }, Application.OpenedURLs);
			Host.Execute("click UI Root/GameCenterPanel/TableView/Grid/001/DownloadBtn.OnClick");
			Assert.Equal("已领取", GameObject.Find("UI Root/GameCenterPanel/TableView/Grid/001/DownloadBtn/DownloadLabel").GetComponent<UILabel>().text);
			Host.Execute("click GameCenterPanelController.CloseGameCenterPanel");
			Host.Execute("click GameCenterBtn.OnClick");
			Assert.Equal(new[] { "跳跳猫", "开心农场" }, Cells());
			Assert.Empty(EngineHost.Exceptions);
		} finally {
			Host.Quit();
		}
	}

	[Fact]
	public void AdCacheReadBackAfterRestart()
	{
		// Boot stores the ad cache under path; after Quit, TestGame.Fresh on the same path and a
		// static SDK init let the cache be read back without starting the host.
		string path = Boot();
		Host.Quit();
		TestGame.Fresh(path);
		AdSDK.InitAdSDKForStatic(Config.GetBundleId(), "1.0", "cn", Config.AdSdkServerName, Config.AdSdkEncryptKey, "");
		List<BigAdInfo> ads = new BigAdService(new AdsSDKInfo()).FetchBigAdsFromLocal();
		Assert.Equal(new[] { "跳跳猫" }, ads.Select(a => a.AdName));
		List<AdMission> missions = null;
		AdSDK.Instance.FetchUserIntallationStatusFromLocal(m => missions = m, msg => { });
		// The callback must have run before FetchUserIntallationStatusFromLocal returned, or
		// missions would still be null here.
		Assert.Equal(3, missions.Count);
	}
}
