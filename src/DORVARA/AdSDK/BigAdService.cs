using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using DORVARA;
using DORVARA.AdSDK;

/// <summary>
/// Big ad service. provided  big ad service.
/// </summary>
/// 

namespace DORVARA.AdSDK
{
	/// <summary>
	/// Fetches the ad list from the server, caches the decrypted list text under KEY_BIG_DATA and
	/// turns it into BigAdInfo entries.
	/// </summary>
	public class BigAdService{
		AdsSDKInfo _adsSDKInfo;
		string KEY_BIG_DATA = "big_ads_data_str";
		public BigAdService(AdsSDKInfo adsSDKInfo)
		{
			this._adsSDKInfo = adsSDKInfo;
		}
		/// <summary>
		/// Gets the big ad info list.
		/// </summary>
		/// <value>The ad info list.</value>
		public List<BigAdInfo> BigAdInfoList {
			get;
			private set ;
		}

		/// <summary>
		/// Inits the ad misson list.
		/// </summary>
		/// <param name="success">Success.</param>
		/// <param name="fail">Fail.</param>
		public void InitBigAdData (Action<List<BigAdInfo>> successAction, Action<string> failAction)
		{
			string dataString = Json.Serialize (_adsSDKInfo.Parameters).ToString ();

			LogUtil.Log ("dataString = " +dataString);
			// send http request 
			if (_adsSDKInfo.EncryptKey != string.Empty) {
				// The request body is encrypted only when a key is set; otherwise the plain JSON
				// is sent as "data".
				dataString = AdSdkUtil.EncryptToBase64 (dataString, _adsSDKInfo.EncryptKey);
			}
			LogUtil.Log ("dataString encrypt = " + dataString);
			Dictionary<string, string> parameters = new Dictionary<string, string> ();
			parameters.Add ("data", dataString);
			HttpService httpService = new HttpService ();
 			httpService.Request (_adsSDKInfo.BaseURL + "/ad/a/" , parameters,"POST",(HttpResponse respones) => {

				try{
					string jsonString = respones.Text;

					var jsonObject = Json.Deserialize (jsonString) as Dictionary<string, object>;

					if (jsonObject == null || jsonObject.ContainsKey ("ads") == false) {
						if(failAction!=null){
							 failAction(" AD SDK Failed to initialize, ad data is null ");
						}
						return ;
					}
					string ads = jsonObject ["ads"].ToString ();
					string deCryptData = AdSdkUtil.DecryptFromBase64 (ads, _adsSDKInfo.EncryptKey);
					// The list text is cached only after it is parsed, so a list that fails to
					// build is not stored.
					BigAdInfoList = CheckAdDataUpgrade(deCryptData);
					BigAdDataInCache(deCryptData);
					BigAdInfoData data = BigAdInfoData.Inctance ;
					data.BigAsInfoList = BigAdInfoList;
					// Must follow the list assignment, because the CurrentAdIndex setter reads
					// BigAsInfoList.Count.
					data.CurrentAdIndex = 0;
					LogUtil.Log(" AD SDK initialize success ");
					if(successAction!=null){
						successAction(BigAdInfoList);
					}
				}catch ( System.Exception e){

					// A malformed answer (a missing key, say) is turned into a failAction call here.
					LogUtil.LogWarning(" AD SDK Failed to initialize  ");
					if(failAction!=null){
						failAction (
							" AD SDK Failed to initialize, Might fail the HTTP request. systemError : " + e.Message);
					}

				}
			}  ,(string msg ,Exception ex) => {
				LogUtil.LogWarning(" AD SDK Failed to initialize ");
				if(failAction!=null){
					// The transport error text reaches failAction Base64-encrypted with
					// EncryptKey, unlike the plain messages above.
					failAction(AdSdkUtil.EncryptToBase64 (msg,_adsSDKInfo.EncryptKey));
				}
				return;
			},timeoutSeconds:10); // Resource request  Download time limit  （10s）
		}

		/// <summary>
		/// Gets the ad misson from local.
		/// </summary>
		/// <param name="success">Success.</param>
		/// <param name="fail">Fail.</param>
		public void GetBigAdsFromLocal (Action<List<BigAdInfo>> successAction, Action<string> failAction)
		{
			List<BigAdInfo> bigAdInfoList = FetchBigAdsFromLocal();
			// failAction runs when the list is empty and also when successAction is null.
			if (bigAdInfoList.Count > 0 && successAction != null) {

				successAction(bigAdInfoList);
			} else {
				failAction(" AdMission list is null ");
			}
		}

		public List<BigAdInfo> FetchBigAdsFromLocal ()
		{
			DORVARACache cache = DORVARACache.CreateCache;
			string deCryptData =  cache.GetKeyValue<string>(KEY_BIG_DATA);
			return CheckAdDataUpgrade(deCryptData);
		}

		/// <summary>
		/// Checks the ad data upgrade.
		/// </summary>
		/// <returns>The ad data upgrade.</returns>
		/// <param name="deCryptData">De crypt data.</param>
		private List<BigAdInfo> CheckAdDataUpgrade (string deCryptData)
		{
			List<BigAdInfo> returnBigAdInfoList = new List<BigAdInfo>();
			LogUtil.Log("deCryptData = " + deCryptData );
			// Text that does not parse to a JSON array gives an empty list.
			List<object> bigAdsDictList = Json.Deserialize (deCryptData) as List<object>;
			if (bigAdsDictList == null) {
				return returnBigAdInfoList;
			}
			for (int index = 0; index < bigAdsDictList.Count; index++) {
				var bigAdDictionary = bigAdsDictList [index] as Dictionary<string, object>;
				BigAdInfo bigAdInfo = new BigAdInfo ();
				// Each entry must be a JSON object with all five keys; a missing key throws
				// KeyNotFoundException.
				bigAdInfo.AdName = bigAdDictionary ["ad_name"].ToString ();
				bigAdInfo.AdDesc = bigAdDictionary ["ad_desc"].ToString ();
				bigAdInfo.Identifier = bigAdDictionary ["ad_id"].ToString ();
				bigAdInfo.AdImageUrl = bigAdDictionary ["ad_pic_url"].ToString ();
				bigAdInfo.ADJumpUrl = bigAdDictionary ["ad_jump_url"].ToString ();
				bigAdInfo.BaseUrl = this._adsSDKInfo.BaseURL;
				AdsAdditionalData additionalData = new AdsAdditionalData() ;
				// additional_data and itunes_id are optional; without them ItunesId keeps its
				// default.
				if (bigAdDictionary.ContainsKey ("additional_data")) {
					var dictAdditional = bigAdDictionary ["additional_data"] as Dictionary<string ,object >;
					if(dictAdditional!=null&&dictAdditional.ContainsKey ("itunes_id")){
						 additionalData.ItunesId = dictAdditional["itunes_id"].ToString ();
					}
				}
				bigAdInfo.AdditionalData = additionalData;
				// Screens over 6 inches get "2.jpg". Every ad gets the same file name, so all ads
				// share one local image file.
				bigAdInfo.AdImageName = "1.jpg";
				if (AdSdkUtil.ScreenSizeWithInch() > 6) {
					bigAdInfo.AdImageName = "2.jpg";
				}
				bigAdInfo.AdImageCacheName = bigAdInfo.AdImageName;
				returnBigAdInfoList.Add (bigAdInfo);
			}

			return returnBigAdInfoList;
		}

		private void BigAdDataInCache (string jsonString)
		{	
			DORVARACache cache = DORVARACache.CreateCache;
			cache.SetKeyValue<string> (KEY_BIG_DATA, jsonString);
			cache.Synchronize ();
		}
	}
}
