// The foundations every job uses: the two save stores, the clock, the config, HTTP to the server,
// notifications and delayed tasks.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using DORVARA;
using DORVARA.Server;
using UnityEngine;
using Xunit;

public class FoundationTests
{
	/// <summary>
	/// The two stores have different types, and dynamic lets one test body call the same-named
	/// methods on either.
	/// </summary>
	static dynamic Store(bool obscured)
	{
		return obscured ? (object)ObscuredUserDefaults.Instance : UserDefaults.DefaultInstance();
	}

	[Theory, InlineData(false), InlineData(true)]
	public void Store_ReadsMissingKeysAsDefaults_BoolsAsNumbers_LongsAsText(bool obscured)
	{
		TestGame.Fresh();
		dynamic store = Store(obscured);
		// Missing keys read as 0, false, the empty string and 0L.
		Assert.Equal(0, (int)store.GetInt("none"));
		Assert.False((bool)store.GetBool("none"));
		Assert.Equal("", (string)store.GetString("none"));
		Assert.Equal(0L, (long)store.GetLong("none"));
		store.SetBool("b", true);
		store.SetLong("l", 9876543210123L);
		// A bool is stored as a number, 1 for true, and a long is stored as its decimal text.
		Assert.Equal(1, (int)store.GetInt("b"));
		Assert.Equal("9876543210123", (string)store.GetString("l"));
		Assert.Equal(9876543210123L, (long)store.GetLong("l"));
	}

	[Fact]
	public void Stores_KeepSeparateKeySpaces()
	{
		TestGame.Fresh();
		UserDefaults.DefaultInstance().SetInt("k", 5);
		ObscuredUserDefaults.Instance.SetString("s", "x");
		// Each store has its own keys, so a key set in one reads as the default in the other.
		Assert.Equal(0, ObscuredUserDefaults.Instance.GetInt("k"));
		Assert.Equal("", UserDefaults.DefaultInstance().GetString("s"));
		Assert.Equal(5, UserDefaults.DefaultInstance().GetInt("k"));
		Assert.Equal("x", ObscuredUserDefaults.Instance.GetString("s"));
	}

	[Theory, InlineData(false), InlineData(true)]
	public void Store_KeepsSynchronizedValuesAcrossRestart(bool obscured)
	{
		string path = TestGame.Fresh();
		dynamic store = Store(obscured);
		store.SetInt("i", 7);
		store.SetBool("b", true);
		store.SetLong("l", 9876543210123L);
		store.SetString("s", "text");
		// Synchronize writes to disk. The later SetInt is never synchronized, so the restart below
		// loses it and reads 0.
		store.Synchronize();
		store.SetInt("unsaved", 1);
		// Reopening the same folder reloads both stores from disk.
		TestGame.Fresh(path);
		store = Store(obscured);
		Assert.Equal(7, (int)store.GetInt("i"));
		Assert.True((bool)store.GetBool("b"));
		Assert.Equal(9876543210123L, (long)store.GetLong("l"));
		Assert.Equal("text", (string)store.GetString("s"));
		Assert.Equal(0, (int)store.GetInt("unsaved"));
	}

	[Fact]
	public void AbsoluteTime_CountsOnCpuClock_AndOnSystemClockAfterReboot()
	{
		TestGame.Fresh();
		DORVARAAbsoluteTime clock = DORVARAAbsoluteTime.Instance;
		long cpu = clock.CurrentCUPTime();
		long system = clock.GetTimeStamp(true);
		// CheckAbsoluteTime takes a saved system time and a saved CPU time. Here the CPU clock
		// moved 100 since the save, so the elapsed time is 100 even though the system clock moved
		// 5000. The range allows a couple of units to pass during the call.
		Assert.InRange(clock.CheckAbsoluteTime(system - 5000, cpu - 100), 100, 102);
		// A saved CPU time ahead of the current one means the CPU clock restarted, so the elapsed
		// time falls back to the system clock: 500.
		Assert.InRange(clock.CheckAbsoluteTime(system - 500, cpu + 100000), 500, 502);
	}

	[Fact]
	public void Config_ReadsProjectConfig()
	{
		TestGame.Fresh();
		Assert.IsType<ProjectConfig>(Config.shareInstance);
		Assert.Equal("http://ads-center.example", Config.ServerName);
		Assert.Equal("cn.1.0", Config.Version());
	}

	[Fact]
	public void RankService_GetsRankAndRateFromServer()
	{
		TestGame.Fresh();
		GameServer.Start();
		try {
			// The rate is the share of ranked players the score beats. Bob at 100 beats alice, 1
			// of 2, so 50.00. Alice lowered to 30 ranks second and beats nobody.
			Assert.Equal("1 0.00", Rank("alice", 50f));
			Assert.Equal("1 50.00", Rank("bob", 100f));
			Assert.Equal("2 0.00", Rank("alice", 30f));
			// a fractional score on a device whose locale writes a decimal comma
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			CultureInfo.CurrentCulture = comma;
			try {
				// 75.5 must still reach the server as 75.5: it ranks second of three and beats
				// one, giving 33.33.
				Assert.Equal("2 33.33", Rank("carol", 75.5f));
			} finally {
				CultureInfo.CurrentCulture = culture;
			}
		} finally {
			GameServer.Stop();
		}
	}

	static string Rank(string user, float score)
	{
		string answer = null;
		new RankService().RequestRank(user, score, ProjectConfig.RankRegKey(), ProjectConfig.RankName(),
			(rank, rate) => answer = rank + " " + rate, error => answer = "error: " + error);
		Await(() => answer != null);
		return answer;
	}

	static void Await(System.Func<bool> done)
	{
		// Polls up to 250 times at 20 ms, about five seconds, pumping a frame each time. It
		// returns even if `done` stays false, leaving the failure to the caller's assertions.
		for (int i = 0; i < 250 && !done(); i++) {
			Thread.Sleep(20);
			EngineHost.Frame(0.02f);
		}
	}

	[Fact]
	public void HttpService_Reused_SendsEachNewRequestAndReportsItsReplyOnce()
	{
		TestGame.Fresh();
		GameServer.Start();
		try {
			HttpService http = new HttpService();
			List<string> replies = new List<string>();
			foreach (string[] entry in new[] { new[] { "alice", "50" }, new[] { "bob", "100" } }) {
				Hashtable form = new Hashtable { { "user_id", entry[0] }, { "rank_score", entry[1] } };
				int before = replies.Count;
				// The same HttpService instance sends both forms, and each reply is added to the
				// list as it arrives.
				http.Request(Config.ServerName + "/custom_rank/", form, "POST", response => replies.Add(response.Text));
				Await(() => replies.Count > before);
				// Half a second more lets any second report of the same reply show up in the
				// count.
				EngineHost.Step(0.5f);
			}
			Assert.Equal(2, replies.Count);
			Assert.Contains("\"rate\":\"0.00\"", replies[0]);
			Assert.Contains("\"rate\":\"50.00\"", replies[1]);
		} finally {
			GameServer.Stop();
		}
	}

	class Observer : MonoBehaviour
	{
		public Hashtable received;

		/// <summary>
		/// The method is named after the notification it observes.
		/// </summary>
		void Ping(NotificationCenter.Notification n)
		{
			received = n.data;
		}
	}

	[Fact]
	public void NotificationCenter_DeliversByNameWithData_SkippingDestroyedObservers()
	{
		TestGame.Fresh();
		Observer gone = new GameObject("gone").AddComponent<Observer>();
		Observer live = new GameObject("live").AddComponent<Observer>();
		NotificationCenter.DefaultCenter.AddObserver(gone, "Ping");
		NotificationCenter.DefaultCenter.AddObserver(live, "Ping");
		// The object is destroyed and a frame passes before posting, so delivery must skip the
		// dead observer without throwing.
		Object.Destroy(gone.gameObject);
		EngineHost.Frame(0.02f);
		Hashtable data = new Hashtable { { "n", 3 } };
		// A notification of another name reaches no one.
		NotificationCenter.DefaultCenter.PostNotification(live, "Other", new Hashtable());
		Assert.Null(live.received);
		NotificationCenter.DefaultCenter.PostNotification(live, "Ping", data);
		// The same Hashtable instance is handed over.
		Assert.Same(data, live.received);
		Assert.Null(gone.received);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void TaskUtil_GameTimeDelayWaitsOutPause_RealTimeDelayRunsDuringIt(bool realTime)
	{
		TestGame.Fresh();
		bool ran = false;
		// With game time stopped, only the real-time delay can fire.
		Time.timeScale = 0f;
		TaskUtil.Instance.Execute(() => ran = true, 1f, realTime);
		EngineHost.Step(0.9f);
		Assert.False(ran);
		EngineHost.Step(0.3f);
		// At 1.2 s of real time the real-time task has run, while the game-time task has counted
		// no time.
		Assert.Equal(realTime, ran);
		Time.timeScale = 1f;
		// Once game time runs again, 1.2 s is past the 1 s delay.
		EngineHost.Step(1.2f);
		Assert.True(ran);
	}
}
