// Stand-in for the ad SDK plug-in's helper, AdSdkUtil (in namespace DORVARA, where the callers
// reach it, some with only "using DORVARA"): the cache folder, MD5 names, the ad protocol's keyed
// encoding, opening a download link, the screen size and the device facts the SDK sends. The keyed
// encoding is plain: the text's UTF-8 bytes XOR-ed with the key's UTF-8 bytes, then Base64; the
// server stand-in (DORVARA.Server.GameServer) uses the same two methods.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DORVARA {
	public class AdSdkUtil {
		static AdSdkUtil shareInstance;
		const string DeviceIdKey = "AD_SDK_DEVICE_ID";

		public static AdSdkUtil GetShareInstance() {
			if (shareInstance == null) {
				shareInstance = new AdSdkUtil();
			}
			return shareInstance;
		}

		/// <summary>The folder for the SDK's cache file and ad images (made when first asked for).</summary>
		public static string CacheFilePath {
			get {
				string path = Path.Combine(Application.persistentDataPath, "AdSDK");
				if (!Directory.Exists(path)) {
					Directory.CreateDirectory(path);
				}
				return path;
			}
		}

		/// <summary>The MD5 of the text's UTF-8 bytes, as lower-case hex.</summary>
		public static string GetMD5(string text) {
			using (MD5 md5 = MD5.Create()) {
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash) {
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}

		/// <summary>The text XOR-ed with the key, as Base64. An empty key leaves the bytes as they are.</summary>
		public static string EncryptToBase64(string text, string key) {
			if (text == null) {
				return null;
			}
			return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), key));
		}

		/// <summary>The reverse of EncryptToBase64; text that is not Base64 gives null.</summary>
		public static string DecryptFromBase64(string text, string key) {
			if (text == null) {
				return null;
			}
			try {
				return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text), key));
			} catch (FormatException) {
				return null;
			}
		}

		static byte[] Xor(byte[] data, string key) {
			if (string.IsNullOrEmpty(key)) {
				return data;
			}
			byte[] keyBytes = Encoding.UTF8.GetBytes(key);
			byte[] result = new byte[data.Length];
			for (int i = 0; i < data.Length; i++) {
				result[i] = (byte)(data[i] ^ keyBytes[i % keyBytes.Length]);
			}
			return result;
		}

		/// <summary>Starts the download of a promoted app: the device opens its link.</summary>
		public static void AdDownload(string url, string appName) {
			Debug.Log("AD SDK download " + appName + ": " + url);
			Application.OpenURL(url);
		}

		/// <summary>
		/// The screen's diagonal in inches; a screen that reports no dpi is taken as a phone's
		/// 320 dpi.
		/// </summary>
		public static float ScreenSizeWithInch() {
			float dpi = Screen.dpi;
			if (dpi <= 0) {
				dpi = 320f;
			}
			float w = Screen.width;
			float h = Screen.height;
			return Mathf.Sqrt(w * w + h * h) / dpi;
		}

		/// <summary>"iOS" on an iPhone, else "Android".</summary>
		public string GetOSName() {
			return Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
		}

		/// <summary>The system language as a culture name such as "en-US" or "zh-CN".</summary>
		public string GetOSLanguage() {
			string name = CultureInfo.CurrentCulture.Name;
			return string.IsNullOrEmpty(name) ? "en-US" : name;
		}

		/// <summary>An id made once for this device and kept in the saved values.</summary>
		public string GetDeviceId() {
			string id = PlayerPrefs.GetString(DeviceIdKey, "");
			if (string.IsNullOrEmpty(id)) {
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(DeviceIdKey, id);
				PlayerPrefs.Save();
			}
			return id;
		}
	}
}
