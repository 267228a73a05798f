/*
 * Drives interstitial and banner ads through a Java class reached with AndroidJavaClass, keeping
 * all state in static fields. InitAds creates a hidden controller object that survives scene
 * loads, initializes the Java side, picks the channel and requests the server's ad switch. Each
 * frame the controller shows an interstitial when the interval has passed and refetches the switch
 * every two hours. Its three public methods take load, load-fail and close notices by ad type,
 * forward them to the static events and keep the showing flags in step. While stopAllAds is true,
 * every show call is refused.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;
using DORVARA;

public class AdsManager {

    /// <summary>
    /// Each event gets the ad type string the controller received, e.g. "interstitial"; a null
    /// event is skipped.
    /// </summary>
    public static Action<string> AdsLoadFailEvent;
    public static Action<string> AdsLoadSuccessEvent;
    public static Action<string> AdsCloseEvent;

    /// <summary>
    /// Seconds between automatic interstitials; 0 or less turns the timer in AdsController.Update
    /// off.
    /// </summary>
    public static int showInterstitialInterval;

    /// <summary>
    /// Hidden MonoBehaviour made by InitAds: it runs the timers each frame and receives ad notices
    /// by method name.
    /// </summary>
    private class AdsController:MonoBehaviour{

        /// <summary>
        /// Time.time of the last automatic show, or of the last interstitial failure or close, so
        /// the interval counts from whichever came last.
        /// </summary>
        private float preShowTime;

        void Start () {
        }
        
        void Update () {
            // Example: interval 60, last show at 100 s; at 160.1 s, with no interstitial showing
            // and ads on, another is shown. While InterstitialShowed is true the timer waits.
            if (!stopAllAds && showInterstitialInterval > 0 && !InterstitialShowed && (Time.time - preShowTime > showInterstitialInterval)) {
                preShowTime = Time.time;
                ShowInterstitial ();
            }

            if (! stopAllAds) {
                // Measured with DateTime.Now, not Time.time. The refresh runs only while ads are
                // on, so after the switch turns ads off this path does not refetch it.
                var durtion = DateTime.Now - updateChannelTime;
                if(durtion.TotalHours >= 2){
                    LoadChannelConfig ();
                    updateChannelTime = DateTime.Now;
                }
            }
        }

        //ads fail receive message
        public void AdsLoadFailMessage(string adsType){
            LogUtil.LogWarning ("ads load fail:" + adsType);
            if (AdsManager.AdsLoadFailEvent != null) {
                AdsManager.AdsLoadFailEvent(adsType);
            }
            // A failed interstitial clears the showing flag and restarts the interval, so the next
            // automatic try waits a full interval.
            if (adsType == AdsManager.interstitialType) {
                AdsManager.InterstitialShowed = false;
                this.preShowTime = Time.time;
            }
        }

        //ads load success message
        public void AdsLoadSuccessMessage(string adsType){
            LogUtil.LogWarning ("AdsLoadSuccessMessage:" + adsType);
            if (AdsManager.AdsLoadSuccessEvent != null) {
                AdsManager.AdsLoadSuccessEvent(adsType);
            }
            if (adsType == AdsManager.interstitialType) {
                // Marks the interstitial as showing once it loads; Update then holds off until a
                // fail or close notice clears the flag.
                AdsManager.InterstitialShowed = true;
            }
        }

        //ads be closed message
        public void AdsCloseMessage(string adsType){
            LogUtil.LogWarning ("AdsCloseMessage:" + adsType);
            if (AdsManager.AdsCloseEvent != null) {
                AdsManager.AdsCloseEvent (adsType);
            }
            if (adsType == AdsManager.interstitialType) {
                AdsManager.InterstitialShowed = false;
                this.preShowTime = Time.time;
            } else {
                // Any type other than interstitial counts as the banner closing, which lets
                // ShowBannerAds show it again.
                AdsManager.bannerShowed = false;
            }
        }

        void OnDestroy(){
            // Clearing isInited lets InitAds run again. Until it does, every show call is refused.
            AdsManager.isInited = false;
        }
    }

    #region properties
    private static bool bannerShowed = false;
    private static bool InterstitialShowed = false;//the current interstitial is showing.

    public static string bannerType{
        get{
            return "banner";
        }
    }

    public static string interstitialType{
        get{ 
            return "interstitial";
        }
    }

    /// <summary>
    /// Starts as gdt. InitAds sets google for the international version, and a successful server
    /// reply sets gdt again. Java show and close calls are made only when the channel is not
    /// google.
    /// </summary>
    private static string channel = "gdt";

    private static readonly string GDT = "gdt";
    private static readonly string GOOGLE = "google";

    #endregion

    //when data of channel updated, compare now time to updated time;
    private static DateTime updateChannelTime;

    private static string googleInterstitialID;
    private static string googleBannerID ;

    /// <summary>
    /// Set by reloadChannelConfig the first time the google channel is seen; reset to false in
    /// InitAds.
    /// </summary>
    private static bool googleInited = false;

    /// <summary>
    /// Master switch checked by every show call; CloseBannerAds ignores it. InitAds (offline pay)
    /// and CloseAllAdsPermently set it, and a server reply can set it either way.
    /// </summary>
    private static bool stopAllAds = false;

    /// <summary>
    /// Created in InitAds, so every method that calls it first checks isInited.
    /// </summary>
    private static AndroidJavaClass jc;

    public static bool isInited = false;

    #region public methods

    /// <summary>
    /// Example: InitAds(90) on a device shows an interstitial about every 90 seconds once the
    /// server opens ads. In the Windows editor it at most sets stopAllAds and leaves isInited
    /// false.
    /// </summary>
    public static void InitAds(int showInterstitialIntervalSeconds = 0, bool useAutoPreload = false){
        if (!isInited) {
            if (Config.shareInstance.UseOfflineUniyPay){
                LogUtil.LogWarning("UseOfflineUniyPay: close all ads at wait for read server config.");
                // Ads stay off until the server reply read in LoadChannelConfig opens them.
                stopAllAds = true;
            }
            if (Application.platform != RuntimePlatform.WindowsEditor){
                showInterstitialInterval = showInterstitialIntervalSeconds;
                isInited = true;
                bannerShowed = false;
                InterstitialShowed = false;
                GameObject obj = new GameObject("External<AdsManager>");
                obj.AddComponent<AdsController>();
                // Keeps the controller alive across scene loads, so the timers and notice handlers
                // last the whole session.
                UnityEngine.Object.DontDestroyOnLoad(obj);
                jc = new AndroidJavaClass("com.renlaro.service.GDTService");
                jc.CallStatic("Unity_initAds",useAutoPreload);
                googleInited = false;
                if (Config.IsInternationalVersion())
                {
                    channel = GOOGLE;
                }else{
                    channel = GDT;
                }
                googleInterstitialID = Config.GoogleInterstitialID;
                googleBannerID = Config.GoogleBannerID;

                // reloadChannelConfig must see the channel chosen just above. LoadChannelConfig
                // then sends its request, and the reply may later change the channel and
                // stopAllAds.
                reloadChannelConfig();
                LoadChannelConfig ();
                // Starts the two-hour refresh clock that Update measures against.
                updateChannelTime = DateTime.Now;

            }
        } else {
            LogUtil.LogError("ads manager can't init more than one times.");
        }
    }

    /// <summary>
    /// Sets googleInited the first time it runs with the google channel; later calls leave it set.
    /// </summary>
    static void reloadChannelConfig(){
        try{
            if(channel.Equals(GOOGLE) && !googleInited)
            {
                googleInited = true;
            }

        } catch (EntryPointNotFoundException ex) {
            LogUtil.Log("error:" + ex.ToString());
        }
    }

    /// <summary>
    /// Returns false when ads are not inited, are switched off or run in the Windows editor.
    /// Otherwise it returns the Java result for gdt, or true for google, where no call is made.
    /// InterstitialShowed is set first so Update does not fire again meanwhile.
    /// </summary>
    public static bool ShowInterstitial(){
        var success = true;
        if (isInited && Application.platform != RuntimePlatform.WindowsEditor && !stopAllAds) {
            InterstitialShowed = true;
            try {
                if(channel != GOOGLE) {
                    success = jc.CallStatic<bool>("Unity_showInterstitialAd");
                }
                LogUtil.Log ("CallFromUnity_ShowInterstitial success");
            } catch (EntryPointNotFoundException e) {
                LogUtil.LogError ("CallFromUnity_ShowInterstitial error:" + e.ToString ());
                InterstitialShowed = false;
            }
        } else {
            success = false;
            LogUtil.LogWarning("ads not inited or closed:isInited=" + isInited + " stopAllAds=" + stopAllAds);
        }
        return success;
    }
    
    /// <summary>
    /// Shows the banner ads.
    /// </summary>
	public static void ShowBannerAds () {
        if (isInited && Application.platform != RuntimePlatform.WindowsEditor && !stopAllAds) {
            // bannerShowed stops a second request. CloseBannerAds, CloseAllAdsPermently or a
            // non-interstitial close notice clears it.
            if (! bannerShowed) {
                try {
                    if(channel != GOOGLE) {
                        jc.CallStatic ("Unity_showBanner");
                    }
                    LogUtil.Log ("CallFromUnity_ShowBanner");
                } catch (EntryPointNotFoundException e) {
                    LogUtil.LogError ("CallFromUnity_ShowBanner error:" + e.ToString ());
                }
                bannerShowed = true;
            } else {
                LogUtil.LogWarning ("because banner is showed,not show banner.");
            }
        } else {
            LogUtil.LogWarning("ads not inited or closed:isInited=" + isInited + " stopAllAds=" + stopAllAds);
        }
    }

	/// <summary>
	/// Uses the same gates as ShowBannerAds but stays silent when refused; x and y reach Java as
	/// decimal strings.
	/// </summary>
	public static void ShowBannerAdsWithPosition (int x, int y) {
        if (isInited && Application.platform != RuntimePlatform.WindowsEditor && !stopAllAds && !bannerShowed) {
            try {
                if(channel != GOOGLE) {
                    jc.CallStatic ("Unity_showBannerWithPosition",x.ToString(), y.ToString());
                }
                LogUtil.Log("ShowBannerAdsWithPosition");
            } catch (EntryPointNotFoundException e) {
                LogUtil.Log ("error:" + e.ToString ());
            }
            bannerShowed = true;
        }
	}
	
    /// <summary>
    /// Closes the banner ads.
    /// </summary>
	public static void CloseBannerAds () {
        // Unlike the show calls, this ignores stopAllAds, so a banner can still be closed after
        // ads are switched off.
        if (isInited && Application.platform != RuntimePlatform.WindowsEditor) {
            if (! bannerShowed) {
                return;
            }

            try{
                if(channel != GOOGLE) {
                    jc.CallStatic ("Unity_closeBanner");
                }
                // Cleared only when the call did not throw, so after a missing entry point the
                // banner still counts as showing.
                bannerShowed = false;
            } catch (EntryPointNotFoundException e) {
                LogUtil.Log("error:" + e.ToString());
            }

		}
	}

    /// <summary>
    /// Closes the all ads permently.
    /// </summary>
    public static void CloseAllAdsPermently()
    {
        if (isInited && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // Set before the Java call, so show calls are refused even if that call throws. In
            // this class only a server reply in LoadChannelConfig sets it back.
            stopAllAds = true;
            try{
                if(channel != GOOGLE)
                {
                    jc.CallStatic ("Unity_closeAllAds");
                }
                bannerShowed = false;
            } catch (EntryPointNotFoundException e) {
                LogUtil.Log ("error:" + e.ToString ());
            }
        }
    }


    #endregion

    /// <summary>
    /// Fetches the server's ad switch with a 10-second GET. Under offline pay it also sends the pay
    /// company as platform.
    /// </summary>
    private static void LoadChannelConfig(){
            var svr = new HttpService ();
            var param = new Dictionary<string, string> ();
            param.Add ("os_name", "android");
            if (Config.shareInstance.UseOfflineUniyPay) {
                param.Add ("platform", DORVARA.Payment.Services.TencentOfflinePayService.PayCompany());
            }
            param.Add ("app_id", Config.GetBundleId ());
            param.Add ("locale", Config.Locale);
            svr.Request (Config.ServerName + "/adblock/", param, HttpRequest.GET, (response) => {
            try{
                var data = (IDictionary)Json.Deserialize (response.Text);
                if (data != null) {
                    // Only code 0 applies the reply; any other code leaves channel and stopAllAds
                    // unchanged.
                    var code = (long)data["code"];
                    if(code == 0){
                        var channelInfo = (IDictionary)data["channel"];
                        var ch = GDT;
                        channel = ch;
                        // Example: {"code":0,"channel":{"gdt":1}} opens all ads, while "gdt":0 or
                        // no gdt key closes them. The channel becomes gdt either way.
                        if(channelInfo.Contains(ch) && ((long)channelInfo[ch]) != 0)
                        {
                            LogUtil.LogWarning ("ads server config readed: open all ads.");
                            stopAllAds = false;
                        }
                        else
                        {
                            LogUtil.LogWarning ("ads server config readed: close all ads.");
                            stopAllAds = true;
                        }
                        // Called after channel is reassigned, so googleInited follows the new
                        // channel.
                        reloadChannelConfig();
                    }
                }else{
                    LogUtil.LogError("ads server response error");
                }
            }catch(NullReferenceException e){
                LogUtil.LogWarning("get error data." + e.ToString());
                MtaUtil.ReportError("get error data." + e.ToString());
            }
        }, (msg, ex) => {
            MtaUtil.ReportError("get rank data fail");
        }, 10);
    }

}
