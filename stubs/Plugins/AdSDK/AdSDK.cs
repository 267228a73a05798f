// Stand-in for the ad SDK plug-in's entry point (DORVARA.AdSDK.AdSDK): the full-screen ad list, the
// promoted-app missions, their reward claim and the device black list. The full-screen ad list is
// the first commit's own BigAdService (with DORVARACache and DORVARAImageFileService); the other
// calls post the SDK's parameters, encoded with AdSdkUtil's keyed encoding, to the ad server named
// at InitAdSDKForStatic:
//   /ad/missions/  -> {"code":0,"missions":<encoded JSON list of missions>}
//   /ad/draw/      -> {"code":0,"draw_status":<n>}       (extra parameter app_id)
//   /ad/blacklist/ -> {"code":0,"black":<0 or 1>}
// Every call sends the apps installed on the phone (InstalledApps, the phone's package list, which
// the host sets) as installed_app_ids. The missions are cached with the installed apps they were
// loaded for; the local fetch reloads them when the phone's apps have changed, and a claim's new draw
// status is written into the cached list. The SDK's own object is the project's prefab
// Resources/AdSDK/AdsSdkPrefab (the full-screen ad view, AdShowController).
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace DORVARA.AdSDK {
	public class AdSDK {
		static AdSDK instance;
		static AdsSDKInfo sdkInfo;
		const string KeyMissionsData = "ad_missions_data_str";
		const string KeyMissionsInstalled = "ad_missions_installed_apps";

		/// <summary>The ids of the apps installed on the phone.</summary>
		public static List<string> InstalledApps = new List<string>();

		GameObject adsSdkPrefab;

		public static AdSDK Instance {
			get {
				if (instance == null) {
					instance = new AdSDK();
				}
				return instance;
			}
		}

		/// <summary>True once the full-screen ad list has been loaded.</summary>
		public static bool IsInitTableScreenAdFinish { get; private set; }

		/// <summary>The SDK's own object (made from its prefab when first asked for), which holds the
		/// full-screen ad view (AdShowController).</summary>
		public GameObject AdsSdkPrefab {
			get {
				if (adsSdkPrefab == null) {
					adsSdkPrefab = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("AdSDK/AdsSdkPrefab"));
					adsSdkPrefab.name = "AdsSdkPrefab";
				}
				return adsSdkPrefab;
			}
		}

		/// <summary>Sets the app's facts, the ad server and the key for all later calls.</summary>
		public static void InitAdSDKForStatic(string bundleId, string version, string locale, string serverName, string encryptKey, string channel) {
			AdsSDKInfo info = new AdsSDKInfo();
			info.CurrentAppId = bundleId;
			info.CurrentAppVersion = version;
			info.CurrentAppLocation = locale;
			info.BaseURL = serverName;
			info.EncryptKey = encryptKey == null ? string.Empty : encryptKey;
			info.Platform = channel;
			sdkInfo = info;
		}

		/// <summary>Loads the full-screen ad list from the server (BigAdService).</summary>
		public void InitTableScreenAd(Action<List<BigAdInfo>> successAction, Action<string> failAction) {
			if (sdkInfo == null) {
				Fail(failAction, " AD SDK is not initialised ");
				return;
			}
			BigAdService service = new BigAdService(sdkInfo);
			service.InitBigAdData(list => {
				IsInitTableScreenAdFinish = true;
				if (successAction != null) {
					successAction(list);
				}
			}, failAction);
		}

		/// <summary>Shows the full-screen ad, if the SDK object holds the ad view.</summary>
		public void ShowtTableScreenAd() {
			ShowtTableScreenAd(null, null, null);
		}

		/// <summary>
		/// Shows the full-screen ad; a tap on it goes to jumpAction instead of the download link,
		/// closeAction runs when it is closed, failAction when there is no ad to show.
		/// </summary>
		public void ShowtTableScreenAd(Action<BigAdInfo> jumpAction, Action closeAction, Action<string> failAction) {
			AdShowController controller = AdsSdkPrefab.GetComponent<AdShowController>();
			if (controller == null) {
				Fail(failAction, " AD SDK - no ad view ");
				return;
			}
			controller.CustomTableScreenAdJump = jumpAction;
			controller.CloseTableScreenAdCallBack = closeAction;
			controller.ShowTableScreenAd();
			if (!controller.gameObject.activeSelf) {
				Fail(failAction, " AD SDK - no ad ready to show ");
			}
		}

		/// <summary>
		/// Loads the promoted-app missions from the server and keeps them for
		/// FetchUserIntallationStatusFromLocal; missions of installed apps with no reward to claim
		/// (draw status 0) are left out.
		/// </summary>
		public void GetAdMissionsFromRemoteButFilterInstalledApp(Action<List<AdMission>> successAction, Action<string> failAction) {
			string installed = string.Join(",", InstalledApps.ToArray());
			Post("/ad/missions/", null, data => {
				string listText = AdSdkUtil.DecryptFromBase64(data.ContainsKey("missions") ? data["missions"] as string : null, sdkInfo.EncryptKey);
				DORVARACache cache = DORVARACache.CreateCache;
				cache.SetKeyValue<string>(KeyMissionsData, listText);
				cache.SetKeyValue<string>(KeyMissionsInstalled, installed);
				cache.Synchronize();
				if (successAction != null) {
					successAction(NotInstalledOrClaimable(ParseMissions(listText)));
				}
			}, failAction);
		}

		/// <summary>The missions kept from the last load, or loaded now if none are kept or the
		/// phone's apps have changed since.</summary>
		public void FetchUserIntallationStatusFromLocal(Action<List<AdMission>> successAction, Action<string> failAction) {
			string listText, installed;
			DORVARACache.CreateCache.TryGetKeyValue<string>(KeyMissionsData, out listText);
			DORVARACache.CreateCache.TryGetKeyValue<string>(KeyMissionsInstalled, out installed);
			if (string.IsNullOrEmpty(listText) || installed != string.Join(",", InstalledApps.ToArray())) {
				GetAdMissionsFromRemoteButFilterInstalledApp(successAction, failAction);
				return;
			}
			if (successAction != null) {
				successAction(NotInstalledOrClaimable(ParseMissions(listText)));
			}
		}

		static List<AdMission> NotInstalledOrClaimable(List<AdMission> missions) {
			missions.RemoveAll(m => InstalledApps.Contains(m.appId) && m.drawStatus == 0);
			return missions;
		}

		static void KeepDrawStatus(string appId, int status) {
			DORVARACache cache = DORVARACache.CreateCache;
			string listText;
			cache.TryGetKeyValue<string>(KeyMissionsData, out listText);
			List<object> list = Json.Deserialize(listText ?? "") as List<object>;
			if (list == null) {
				return;
			}
			foreach (object entry in list) {
				Dictionary<string, object> dict = entry as Dictionary<string, object>;
				if (dict != null && Convert.ToString(dict["app_id"]) == appId) {
					dict["draw_status"] = status;
				}
			}
			cache.SetKeyValue<string>(KeyMissionsData, Json.Serialize(list));
			cache.Synchronize();
		}

		/// <summary>Claims the reward of the app's mission; the callback gets the new draw status.</summary>
		public void UpdateDrawStatus(string appId, Action<int> successAction, Action<string> failAction) {
			Dictionary<string, string> extra = new Dictionary<string, string>();
			extra["app_id"] = appId;
			Post("/ad/draw/", extra, data => {
				if (!data.ContainsKey("draw_status")) {
					Fail(failAction, " AD SDK - no draw status ");
					return;
				}
				int status = Convert.ToInt32(data["draw_status"]);
				KeepDrawStatus(appId, status);
				if (successAction != null) {
					successAction(status);
				}
			}, failAction);
		}

		/// <summary>Asks the server whether this device is on the ad black list.</summary>
		public void CheckWhetherInBlackList(Action<bool> successAction, Action<string> failAction) {
			Post("/ad/blacklist/", null, data => {
				if (!data.ContainsKey("black")) {
					Fail(failAction, " AD SDK - no black list answer ");
					return;
				}
				if (successAction != null) {
					successAction(Convert.ToInt64(data["black"]) != 0);
				}
			}, failAction);
		}

		/// <summary>
		/// Posts the SDK's parameters (and extra ones) as the encoded "data" field; a reply that is a
		/// JSON object with code 0 goes to done, anything else to failAction.
		/// </summary>
		void Post(string path, Dictionary<string, string> extra, Action<Dictionary<string, object>> done, Action<string> failAction) {
			if (sdkInfo == null) {
				Fail(failAction, " AD SDK is not initialised ");
				return;
			}
			sdkInfo.AppIdString = string.Join(",", InstalledApps.ToArray());
			Dictionary<string, string> parameters = new Dictionary<string, string>(sdkInfo.RefreshParameters());
			if (extra != null) {
				foreach (KeyValuePair<string, string> pair in extra) {
					parameters[pair.Key] = pair.Value;
				}
			}
			Dictionary<string, string> form = new Dictionary<string, string>();
			form["data"] = AdSdkUtil.EncryptToBase64(Json.Serialize(parameters), sdkInfo.EncryptKey);
			HttpService http = new HttpService();
			http.Request(sdkInfo.BaseURL + path, form, HttpRequest.POST, (HttpResponse response) => {
				Dictionary<string, object> data = Json.Deserialize(response.Text) as Dictionary<string, object>;
				if (data == null || !data.ContainsKey("code") || Convert.ToInt64(data["code"]) != 0) {
					Fail(failAction, " AD SDK - bad answer: " + response.Text);
					return;
				}
				done(data);
			}, (string msg, Exception ex) => {
				Fail(failAction, msg);
			}, 10);
		}

		List<AdMission> ParseMissions(string listText) {
			List<AdMission> missions = new List<AdMission>();
			List<object> list = Json.Deserialize(listText) as List<object>;
			if (list == null) {
				return missions;
			}
			foreach (object entry in list) {
				Dictionary<string, object> dict = entry as Dictionary<string, object>;
				if (dict == null) {
					continue;
				}
				try {
					missions.Add(new AdMission(dict, sdkInfo == null ? string.Empty : sdkInfo.BaseURL));
				} catch (Exception e) {
					// An entry without the keys AdMission reads is left out.
					Debug.LogWarning(" AD SDK - bad mission entry: " + e.Message);
				}
			}
			return missions;
		}

		static void Fail(Action<string> failAction, string msg) {
			Debug.LogWarning(msg);
			if (failAction != null) {
				failAction(msg);
			}
		}
	}
}
