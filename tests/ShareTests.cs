// Sharing and the phone's replies: WeChat shares with their callbacks, screenshots, QQ friend rank.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORVARA;
using UnityEngine;
using Xunit;

public class ShareTests
{
	/// <summary>
	/// Prefix for host commands that deliver a native reply to the game's callback object; a
	/// callback name and its argument follow, as in Phone + "WeixinShareFail -1".
	/// </summary>
	const string Phone = "native External<NativeCodeExternalObject>.";

	/// <summary>
	/// Starts the host with a freshly reset game on the given data folder and taps past the start
	/// screen to the menu; calling it again with the same path keeps the saved data, which the
	/// restart test relies on.
	/// </summary>
	static void ToMenu(string path)
	{
		Host.Start(path, p => TestGame.Fresh(p));
		Host.Execute("wait 4");
		Host.Execute("tap");
		Host.Execute("wait 1");
	}

	static int Pills()
	{
		return GlobalGameManager.Instance.RebornPillCount;
	}

	/// <summary>
	/// The most recent recorded Java call; at least one call must have been made before this is
	/// used.
	/// </summary>
	static AndroidJavaCall LastCall()
	{
		return AndroidJavaClass.Calls[AndroidJavaClass.Calls.Count - 1];
	}

	[Fact]
	public void MenuShare_PhoneSuccessGivesOnePillADay_FailGivesNone()
	{
		ToMenu(TestGame.NewDataPath());
		int pills = Pills();
		Host.Execute("click ShareBtn.OnClick");
		AndroidJavaCall call = LastCall();
		Assert.Equal("Unity_sendMessageToWeiXin", call.Method);
		Assert.Equal(new object[] { "前方高能！神经病能量将席卷全球！！", "icon.png", "", "", ProjectConfig.JumpShareLink, "circle" }, call.Args);
		// A failed share reply leaves the pill count unchanged.
		Host.Execute(Phone + "WeixinShareFail -1");
		Assert.Equal(pills, Pills());
		Host.Execute("click ShareBtn.OnClick");
		// The first success gives one pill and shows the tip panel; a second success the same day
		// adds nothing.
		Host.Execute(Phone + "WeixinShareSuccess");
		Assert.Equal(pills + 1, Pills());
		Assert.NotNull(GameObject.Find("ShareWeiXinTipPanel(Clone)"));
		Host.Execute("click ShareBtn.OnClick");
		Host.Execute(Phone + "WeixinShareSuccess");
		Assert.Equal(pills + 1, Pills());
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	[Fact]
	public void DailyPill_StaysTakenAfterARestart()
	{
		string path = TestGame.NewDataPath();
		ToMenu(path);
		Host.Execute("click ShareBtn.OnClick");
		Host.Execute(Phone + "WeixinShareSuccess");
		int pills = Pills();
		Host.Quit();
		// The restart reloads the saved share day from the same folder, so the next success adds
		// no pill.
		ToMenu(path);
		Host.Execute("click ShareBtn.OnClick");
		Host.Execute(Phone + "WeixinShareSuccess");
		Assert.Equal(pills, Pills());
		Host.Quit();
	}

	[Fact]
	public void ChapterTwoClearShare_UnlocksTheShareAchievement()
	{
		ToMenu(TestGame.NewDataPath());
		Host.Execute("click MenuController.GoToTravelMode");
		Host.Execute("wait 1");
		Host.Execute("click ChapterController.PlayChapter_2");
		Host.Execute("click ChapterController.GoToPlaying");
		Host.Execute("wait 1");
		// The success panel is shown directly rather than by clearing the chapter, so its share
		// button can be clicked at once.
		GameLogicManager.Instance.successPanelController.Show();
		Host.Execute("click UI Root/SuccessPanel/ShareButton.OnClick");
		// The link is the fifth argument, as in the menu share's argument list.
		string url = (string)LastCall().Args[4];
		Assert.StartsWith(ProjectConfig.JumpShareLink + "?m=stage&msg=", url);
		// The achievement is marked only when the phone reports success, not when the share is
		// sent.
		Assert.False(ChapterManager.GetInstance().isAchievementDone(2, 4));
		Host.Execute(Phone + "WeixinShareSuccess");
		Assert.True(ChapterManager.GetInstance().isAchievementDone(2, 4));
		Host.Execute("wait 2");
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}

	[Fact]
	public void ScreenShotShares_HandTheSavedFileToThePhone()
	{
		ToMenu(TestGame.NewDataPath());
		WeiXinService.SendScreenShotToCircle();
		AndroidJavaCall call = LastCall();
		Assert.Equal("Unity_sendImageToWeiXin", call.Method);
		Assert.True(File.Exists((string)call.Args[0]));
		Assert.Equal("circle", call.Args[2]);
		string shared = null;
		QQService.ShareScreenShotToQZone("t", "d", msg => shared = msg, null);
		call = LastCall();
		Assert.Equal(new object[] { "Unity_shareToQzone", Config.QZoneShareLink }, new[] { call.Method, call.Args[3] });
		Host.Execute(Phone + "QQShareSuccess ok");
		Assert.Equal("ok", shared);
		Host.Quit();
	}

	static QQRank FriendRank(string openId, string score)
	{
		// Requests the rank, then answers the login that the request makes with a JSON reply for
		// openId; the short wait lets the rank reply arrive, and null is returned if it never
		// does.
		QQRank got = null;
		QQService.GetFriendRank("uid-" + openId, score, rank => got = rank, msg => Assert.Fail(msg));
		Host.Execute(Phone + "QQLoginSuccess {\"ret\":0,\"openid\":\"" + openId + "\",\"access_token\":\"token-" + openId + "\"}");
		Host.Execute("wait 0.1");
		return got;
	}

	[Fact]
	public void FriendRank_FromTheServer_MarksThePlayer()
	{
		ToMenu(TestGame.NewDataPath());
		// Clears the server's stored scores so only this test's two entries rank: B at 300, then A
		// at 120.5, which puts A second.
		DORVARA.Server.GameServer.Reset();
		Assert.False(QQService.HasLogin());
		FriendRank("B", "300");
		// the login's access token is not written to the log
		StringWriter log = new StringWriter();
		// Console output is captured around the second lookup only, to check that the request path
		// is logged but the token is not; finally restores the console even if the lookup throws.
		TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		QQRank rank;
		try {
			rank = FriendRank("A", "120.5");
		} finally {
			System.Console.SetOut(console);
		}
		Assert.Contains("/penguin/", log.ToString());
		Assert.DoesNotContain("token-A", log.ToString());
		Assert.Equal("Unity_QQLogin", LastCall().Method);
		Assert.Equal(new[] { "B", "A" }, rank.items.Select(i => i.openId));
		Assert.Equal(new[] { false, true }, rank.items.Select(i => i.IsMe));
		Assert.Equal("A", rank.myRankItem.openId);
		Assert.Equal(2, rank.myRankItem.rank);
		Assert.Equal(120.5m, rank.myRankItem.golds);
		string failed = null;
		// A failed login passes its code to the failure callback as text, and the rank callback is
		// never called.
		QQService.GetFriendRank("uid", "1", rank2 => Assert.Fail("no rank"), msg => failed = msg);
		Host.Execute(Phone + "QQLoginFail 100");
		Assert.Equal("100", failed);
		Host.Quit();
	}

	/// <summary>
	/// The query is joined with ? or &amp;, a trailing ? is reused, and values are percent-escaped,
	/// so 5% becomes 5%25.
	/// </summary>
	[Theory]
	[InlineData("http://a.b/c", "http://a.b/c?m=qq&rate=5%25")]
	[InlineData("http://a.b/c?x=1", "http://a.b/c?x=1&m=qq&rate=5%25")]
	[InlineData("http://a.b/c?", "http://a.b/c?m=qq&rate=5%25")]
	public void MakeURLByParams_AddsAnEscapedQuery(string url, string expected)
	{
		Assert.Equal(expected, DORVARAUtils.MakeURLByParams(url, new Dictionary<string, object> { { "m", "qq" }, { "rate", "5%" } }));
	}

	[Fact]
	public void MakeURLByParams_EscapesTextAndKeepsAnEmptyQueryOff()
	{
		// Non-ASCII text is escaped as UTF-8 bytes, and an empty dictionary leaves the URL with no
		// ? added.
		Assert.Equal("u?msg=%E4%B8%8A%20a%26b%3D", DORVARAUtils.MakeURLByParams("u", new Dictionary<string, object> { { "msg", "上 a&b=" } }));
		Assert.Equal("u", DORVARAUtils.MakeURLByParams("u", new Dictionary<string, object>()));
	}
}
