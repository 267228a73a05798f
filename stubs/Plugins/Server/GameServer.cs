// Stand-in for the game's servers (the hosts ProjectConfig names for ServerName and
// AdSdkServerName): a small HTTP server on 127.0.0.1 at a free port. The game reaches it through
// the HTTP_PROXY setting, which Start() sets, so requests arrive as proxy requests with their full
// original URL and are routed by path alone. (System.Net.HttpListener turns such requests away when
// its prefix is 127.0.0.1, because it matches prefixes by the URL's host, so the server reads the
// plain HTTP/1.1 requests from a TcpListener bound to 127.0.0.1 itself.) Every answer is computed
// from what was sent and what is kept in memory:
//   /custom_rank/             scores per product and rank name; answers rank and rate
//   /penguin/rank/            QQ scores per app; answers the friend rank (every player known to
//                             the app stands as a friend: there is no QQ friend list here)
//   /adblock/                 the ad switch (AdSwitchOn, on by default)
//   /cdkeys/availabel/query/  whether a gift code is still unredeemed
//   /cdkeys/draw/             redeems a known gift code, once
//   /ad/a/, /ad/missions/, /ad/draw/, /ad/blacklist/   the ad SDK's calls (see AdSDK.cs), with
//                             the "data" field in AdSdkUtil's keyed encoding
//   /ad/pic/...               the pictures the kept ads and missions name (an ad's ad_pic_url +
//                             "1.jpg" or "2.jpg", a mission's pic_url_prefix + "0.png"), each a
//                             blank PNG made here; any other picture is not found
// The ad store starts (at Start, when empty, and at Reset) with a small default list: one
// full-screen ad and three promoted apps (Defaults below); AddAd and AddMission add more.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using MiniJSON;

namespace DORVARA.Server {
	public static class GameServer {
		static readonly object stateLock = new object();
		static TcpListener listener;
		static string address;

		// Scores by product ("app_id/rank_name"), then by user.
		static Dictionary<string, Dictionary<string, double>> scores = new Dictionary<string, Dictionary<string, double>>();
		// QQ scores by app id, then by openid.
		static Dictionary<string, Dictionary<string, double>> qqScores = new Dictionary<string, Dictionary<string, double>>();
		// Gift codes: code -> {jewel, gold}; and the codes already redeemed, with the user.
		static Dictionary<string, long[]> cdKeys = new Dictionary<string, long[]>();
		static Dictionary<string, string> redeemed = new Dictionary<string, string>();
		static List<Dictionary<string, object>> ads = new List<Dictionary<string, object>>();
		static List<Dictionary<string, object>> missions = new List<Dictionary<string, object>>();
		static HashSet<string> claimed = new HashSet<string>();
		static HashSet<string> blackListedDevices = new HashSet<string>();
		static bool adSwitchOn = true;

		/// <summary>The server's address ("http://127.0.0.1:PORT/"), or null when stopped.</summary>
		public static string Address {
			get { return address; }
		}

		/// <summary>The ad switch /adblock/ answers with; on by default.</summary>
		public static bool AdSwitchOn {
			get { lock (stateLock) { return adSwitchOn; } }
			set { lock (stateLock) { adSwitchOn = value; } }
		}

		/// <summary>
		/// Starts listening (once) on a free port of 127.0.0.1 and points HTTP_PROXY at it; returns
		/// the address.
		/// </summary>
		public static string Start() {
			lock (stateLock) {
				if (listener != null) {
					return address;
				}
				listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
				if (ads.Count == 0 && missions.Count == 0) {
					Defaults();
				}
				TcpListener current = listener;
				Thread thread = new Thread(() => Serve(current));
				thread.IsBackground = true;
				thread.Name = "GameServer";
				thread.Start();
				Environment.SetEnvironmentVariable("HTTP_PROXY", address);
				return address;
			}
		}

		/// <summary>Stops listening and clears HTTP_PROXY if it still points here. Kept data stays.</summary>
		public static void Stop() {
			lock (stateLock) {
				if (listener == null) {
					return;
				}
				if (Environment.GetEnvironmentVariable("HTTP_PROXY") == address) {
					Environment.SetEnvironmentVariable("HTTP_PROXY", null);
				}
				listener.Stop();
				listener = null;
				address = null;
			}
		}

		/// <summary>Forgets all kept data and puts the settings back to their defaults.</summary>
		public static void Reset() {
			lock (stateLock) {
				scores.Clear();
				qqScores.Clear();
				cdKeys.Clear();
				redeemed.Clear();
				ads.Clear();
				missions.Clear();
				claimed.Clear();
				blackListedDevices.Clear();
				adSwitchOn = true;
				Defaults();
			}
		}

		static void Defaults()
		{
			ads.Add(new Dictionary<string, object> { { "ad_id", "1" }, { "ad_name", "跳跳猫" }, { "ad_desc", "一起来跳吧" },
				{ "ad_pic_url", "/ad/pic/big_1_" }, { "ad_jump_url", "http://apps.example/com.dorvara.jump" } });
			string[][] apps = {
				new[] { "com.dorvara.jump", "跳跳猫", "16" },
				new[] { "com.dorvara.tower", "叠叠塔", "32" },
				new[] { "com.dorvara.farm", "开心农场", "8" }
			};
			foreach (string[] app in apps)
				missions.Add(new Dictionary<string, object> { { "app_id", app[0] }, { "app_name", app[1] },
					{ "pic_url_prefix", "/ad/pic/" + app[0] + "_" }, { "download_url", "http://apps.example/" + app[0] },
					{ "reward", new Dictionary<string, object> { { "desc", "安装“" + app[1] + "”，奖励:宝石x" + app[2] }, { "silver", 0 }, { "gold", long.Parse(app[2]) }, { "additional_data", "" } } } });
		}

		/// <summary>A blank PNG for a picture path that a kept ad or mission names, else null.</summary>
		static byte[] Picture(string target)
		{
			string path = Url(target).AbsolutePath;
			lock (stateLock) {
				foreach (Dictionary<string, object> ad in ads)
					if (path == ad["ad_pic_url"] + "1.jpg" || path == ad["ad_pic_url"] + "2.jpg")
						return UnityEngine.EngineHost.BlankPng;
				foreach (Dictionary<string, object> mission in missions)
					if (path == mission["pic_url_prefix"] + "0.png")
						return UnityEngine.EngineHost.BlankPng;
			}
			return null;
		}

		static Uri Url(string target)
		{
			Uri uri;
			if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) {
				uri = new Uri(new Uri("http://127.0.0.1/"), target);
			}
			return uri;
		}

		/// <summary>Makes a gift code known, worth the given jewels and gold.</summary>
		public static void AddCdKey(string code, long jewel, long gold) {
			lock (stateLock) {
				cdKeys[code] = new long[] { jewel, gold };
			}
		}

		/// <summary>Sets another player's best score on the board of a product (app_id, rank_name).</summary>
		public static void AddScore(string appId, string rankName, string user, double score) {
			lock (stateLock) {
				string product = appId + "/" + rankName;
				if (!scores.ContainsKey(product)) {
					scores[product] = new Dictionary<string, double>();
				}
				scores[product][user] = score;
			}
		}

		/// <summary>Adds a full-screen ad (ad_id, ad_name, ad_desc, ad_pic_url, ad_jump_url, ...).</summary>
		public static void AddAd(Dictionary<string, object> ad) {
			lock (stateLock) {
				ads.Add(new Dictionary<string, object>(ad));
			}
		}

		/// <summary>
		/// Adds a promoted-app mission (app_id, app_name, pic_url_prefix, download_url, reward);
		/// draw_status is computed per device.
		/// </summary>
		public static void AddMission(Dictionary<string, object> mission) {
			lock (stateLock) {
				missions.Add(new Dictionary<string, object>(mission));
			}
		}

		/// <summary>Puts a device id on the ad black list.</summary>
		public static void AddBlackListedDevice(string deviceId) {
			lock (stateLock) {
				blackListedDevices.Add(deviceId);
			}
		}

		static void Serve(TcpListener tcp) {
			while (true) {
				TcpClient client;
				try {
					client = tcp.AcceptTcpClient();
				} catch (Exception) {
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(client));
			}
		}

		/// <summary>Reads one request from the connection, answers it and closes the connection.</summary>
		static void Handle(TcpClient client) {
			using (client) {
				try {
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 10000;
					string[] requestLine = ReadLine(stream).Split(' ');
					long length = 0;
					string line;
					while ((line = ReadLine(stream)).Length > 0) {
						int colon = line.IndexOf(':');
						if (colon > 0 && line.Substring(0, colon).Trim().ToLowerInvariant() == "content-length") {
							length = long.Parse(line.Substring(colon + 1).Trim(), CultureInfo.InvariantCulture);
						}
					}
					byte[] body = new byte[length];
					int read = 0;
					while (read < length) {
						int n = stream.Read(body, read, (int)length - read);
						if (n <= 0) {
							break;
						}
						read += n;
					}
					int status = 200;
					string target = requestLine.Length > 1 ? requestLine[1] : "/";
					string type = "image/png";
					byte[] bytes = Picture(target);
					if (bytes == null) {
						type = "application/json; charset=utf-8";
						string answer;
						try {
							answer = Answer(target, Encoding.UTF8.GetString(body, 0, read), out status);
						} catch (Exception e) {
							status = 500;
							answer = Json.Serialize(Error(500, e.Message));
						}
						bytes = Encoding.UTF8.GetBytes(answer);
					}
					string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\n" +
						"Content-Type: " + type + "\r\n" +
						"Content-Length: " + bytes.Length + "\r\n" +
						"Connection: close\r\n\r\n";
					byte[] headBytes = Encoding.ASCII.GetBytes(head);
					stream.Write(headBytes, 0, headBytes.Length);
					stream.Write(bytes, 0, bytes.Length);
					stream.Flush();
				} catch (Exception) {
					// A connection that breaks off gets no answer.
				}
			}
		}

		static string ReadLine(NetworkStream stream) {
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n') {
				if (b != '\r') {
					sb.Append((char)b);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Routes a request target (a full URL, as a proxy gets it, or a path) by its path; the
		/// parameters are those of the query string and the form body.
		/// </summary>
		static string Answer(string target, string body, out int status) {
			Uri uri = Url(target);
			NameValueCollection form = HttpUtility.ParseQueryString(uri.Query);
			if (body.Length > 0) {
				form.Add(HttpUtility.ParseQueryString(body));
			}
			string path = uri.AbsolutePath;
			if (!path.EndsWith("/")) {
				path += "/";
			}
			status = 200;
			Dictionary<string, object> answer;
			lock (stateLock) {
				switch (path) {
				case "/custom_rank/":
					answer = Rank(form);
					break;
				case "/penguin/rank/":
					answer = QQRank(form);
					break;
				case "/adblock/":
					answer = new Dictionary<string, object> { { "code", 0 }, { "channel", new Dictionary<string, object> { { "gdt", adSwitchOn ? 1 : 0 } } } };
					break;
				case "/cdkeys/availabel/query/":
					answer = CdKeyQuery(form);
					break;
				case "/cdkeys/draw/":
					answer = CdKeyDraw(form);
					break;
				case "/ad/a/":
				case "/ad/missions/":
				case "/ad/draw/":
				case "/ad/blacklist/":
					answer = Ad(path, form);
					break;
				default:
					status = 404;
					answer = Error(404, "no such path: " + path);
					break;
				}
			}
			return Json.Serialize(answer);
		}

		static Dictionary<string, object> Error(long code, string error) {
			return new Dictionary<string, object> { { "code", code }, { "error", error } };
		}

		/// <summary>
		/// Keeps the user's best score for the product (higher is better, or lower with
		/// rank_reverse 1) and answers the rank (1 + players with a better score) and the rate: the
		/// share of all players whose score this user beats, as a percentage with two decimals.
		/// </summary>
		static Dictionary<string, object> Rank(NameValueCollection form) {
			string user = form["user_id"];
			string scoreText = form["rank_score"];
			double score;
			if (string.IsNullOrEmpty(user) || scoreText == null ||
			    !double.TryParse(scoreText, NumberStyles.Float, CultureInfo.InvariantCulture, out score)) {
				return Error(1, "user_id and a numeric rank_score are needed");
			}
			bool reverse = form["rank_reverse"] == "1";
			string product = form["app_id"] + "/" + form["rank_name"];
			Dictionary<string, double> board;
			if (!scores.TryGetValue(product, out board)) {
				board = new Dictionary<string, double>();
				scores[product] = board;
			}
			double kept;
			if (!board.TryGetValue(user, out kept) || (reverse ? score < kept : score > kept)) {
				board[user] = score;
			}
			double best = board[user];
			long better = 0;
			long beaten = 0;
			foreach (KeyValuePair<string, double> entry in board) {
				if (entry.Key == user) {
					continue;
				}
				if (reverse ? entry.Value < best : entry.Value > best) {
					better++;
				} else if (reverse ? entry.Value > best : entry.Value < best) {
					beaten++;
				}
			}
			string rate = (100.0 * beaten / board.Count).ToString("F2", CultureInfo.InvariantCulture);
			return new Dictionary<string, object> { { "code", 0 }, { "rank", better + 1 }, { "rate", rate } };
		}

		/// <summary>
		/// Keeps the player's best golds for the app (oauth_consumer_key) and answers every player
		/// of the app, best first: openid, rank (1 + players with more golds), gold as text, and
		/// the empty nickname and picture (no QQ profiles here).
		/// </summary>
		static Dictionary<string, object> QQRank(NameValueCollection form) {
			string openId = form["openid"];
			double golds;
			if (string.IsNullOrEmpty(openId) || form["golds"] == null ||
			    !double.TryParse(form["golds"], NumberStyles.Float, CultureInfo.InvariantCulture, out golds)) {
				return Error(1, "openid and numeric golds are needed");
			}
			string app = form["oauth_consumer_key"] ?? "";
			Dictionary<string, double> board;
			if (!qqScores.TryGetValue(app, out board)) {
				board = new Dictionary<string, double>();
				qqScores[app] = board;
			}
			double kept;
			if (!board.TryGetValue(openId, out kept) || golds > kept) {
				board[openId] = golds;
			}
			List<KeyValuePair<string, double>> players = new List<KeyValuePair<string, double>>(board);
			players.Sort((a, b) => a.Value != b.Value ? b.Value.CompareTo(a.Value) : string.CompareOrdinal(a.Key, b.Key));
			List<object> items = new List<object>();
			foreach (KeyValuePair<string, double> p in players) {
				long better = 0;
				foreach (double other in board.Values) {
					if (other > p.Value) {
						better++;
					}
				}
				items.Add(new Dictionary<string, object> { { "openid", p.Key }, { "rank", better + 1 },
					{ "gold", p.Value.ToString(CultureInfo.InvariantCulture) }, { "figureurl_2", "" }, { "nickname", "" } });
			}
			return new Dictionary<string, object> { { "code", 0 }, { "items", items } };
		}

		/// <summary>status 1 while some known gift code is still unredeemed, else 0.</summary>
		static Dictionary<string, object> CdKeyQuery(NameValueCollection form) {
			long status = 0;
			foreach (string code in cdKeys.Keys) {
				if (!redeemed.ContainsKey(code)) {
					status = 1;
				}
			}
			return new Dictionary<string, object> { { "code", 0 }, { "status", status } };
		}

		/// <summary>Redeems a known code once, answering its jewels and gold.</summary>
		static Dictionary<string, object> CdKeyDraw(NameValueCollection form) {
			string code = form["code"];
			long[] worth;
			if (string.IsNullOrEmpty(code) || !cdKeys.TryGetValue(code, out worth)) {
				return Error(1, "unknown code");
			}
			if (redeemed.ContainsKey(code)) {
				return Error(2, "code already redeemed");
			}
			redeemed[code] = form["uid"];
			return new Dictionary<string, object> { { "code", 0 }, { "jewel", worth[0] }, { "gold", worth[1] } };
		}

		/// <summary>The ad SDK's calls: the decoded "data" parameters decide each answer.</summary>
		static Dictionary<string, object> Ad(string path, NameValueCollection form) {
			string key = Config.AdSdkEncryptKey;
			// Base64 has no spaces: a "+" that reached the form unescaped was read as a space.
			string data = form["data"] == null ? null : form["data"].Replace(' ', '+');
			string plain = AdSdkUtil.DecryptFromBase64(data, key);
			Dictionary<string, object> parameters = Json.Deserialize(plain) as Dictionary<string, object>;
			if (parameters == null) {
				return Error(1, "data is not the encoded parameters");
			}
			string device = parameters.ContainsKey("device_id") ? Convert.ToString(parameters["device_id"]) : "";
			string installedText = parameters.ContainsKey("installed_app_ids") ? Convert.ToString(parameters["installed_app_ids"]) : "";
			List<string> installed = new List<string>(installedText.Split(','));
			switch (path) {
			case "/ad/a/":
				return new Dictionary<string, object> { { "code", 0 }, { "ads", AdSdkUtil.EncryptToBase64(Json.Serialize(ads), key) } };
			case "/ad/missions/":
				List<object> list = new List<object>();
				string currentApp = parameters.ContainsKey("current_app_id") ? Convert.ToString(parameters["current_app_id"]) : "";
				foreach (Dictionary<string, object> mission in missions) {
					string appId = Convert.ToString(mission["app_id"]);
					if (appId == currentApp) {
						continue;
					}
					Dictionary<string, object> entry = new Dictionary<string, object>(mission);
					entry["draw_status"] = installed.Contains(appId) && !claimed.Contains(device + "/" + appId) ? 1 : 0;
					list.Add(entry);
				}
				return new Dictionary<string, object> { { "code", 0 }, { "missions", AdSdkUtil.EncryptToBase64(Json.Serialize(list), key) } };
			case "/ad/draw/":
				string app = parameters.ContainsKey("app_id") ? Convert.ToString(parameters["app_id"]) : "";
				if (!installed.Contains(app)) {
					return Error(1, "app not installed");
				}
				claimed.Add(device + "/" + app);
				return new Dictionary<string, object> { { "code", 0 }, { "draw_status", 0 } };
			default:
				return new Dictionary<string, object> { { "code", 0 }, { "black", blackListedDevices.Contains(device) ? 1 : 0 } };
			}
		}
	}
}
