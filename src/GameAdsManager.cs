/*
 * Static entry point for showing ads. Init sets up AdsManager and the DORVARA ad SDK once, and
 * also requests a list of table-screen ads. GameOver counts finished games and shows an
 * interstitial on every third one. ShowAds picks which source serves each interstitial. Banner
 * calls go through AdsManager, and their exceptions are logged instead of thrown. Interstitials
 * and banners are both skipped when ad removal has been bought or the iOS paid build is active.
 */
using System;
using System.Collections.Generic;
using DORVARA;
using DORVARA.AdSDK;
using UnityEngine;
public class GameAdsManager
{
    public static string NOTIFICATION_REFLESH_GAMECENTER_BTN = "HandleRefleshGameCenterBtn";
    /// <summary>
    /// Guards Init so that setup and the callback run only on the first call; later calls do
    /// nothing, including skipping their callback.
    /// </summary>
    private static bool isInit = false;
    private static bool isFirstShow = true;
    private static int playTimes;

    private static System.Action _initCallBack;

   
    private static bool _isShowDORVARAAdsBtn;
    public static bool IsShowDORVARAAdsBtn {
        get { return _isShowDORVARAAdsBtn;}
        set { _isShowDORVARAAdsBtn = value;}
    }

    /// <summary>
    /// Filled asynchronously by the SDK callback in InitDORVARAAds; stays null until that request
    /// succeeds, and ShowIosAppStoreAds checks for that.
    /// </summary>
    private static List<BigAdInfo> _tableScreenAdList = null;
    /// <summary>
    /// 主要接口，[非]必须调用
    /// 用于每次启动时初始化广告，务必在好游戏启动时调一次Init
    /// </summary>
    public static void Init()
    {
        Init(null);
    }

    public static void Init(Action suc)
    {
        if (!isInit)
        {
            GameAdsManager.isInit = true;
			AdsManager.InitAds(0,true);
            InitDORVARAAds();
            // Keeps the SDK prefab alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(DORVARA.AdSDK.AdSDK.Instance.AdsSdkPrefab);

            if (suc != null)
            {
                suc();
            }
        }
    }


    public static void InitDORVARAAds()
    {
        string bundleId = DORVARA.Config.GetBundleId();
        string version = DORVARA.Config.ShortVersion();
        string locale = DORVARA.Config.Locale;
        string sdkServerName = DORVARA.Config.AdSdkServerName;
        string encryptKey = DORVARA.Config.AdSdkEncryptKey;
        string channel = DORVARA.Config.GetChannel();
        DORVARA.AdSDK.AdSDK.InitAdSDKForStatic(bundleId, version, locale, sdkServerName, encryptKey, channel);

        // The success callback stores the ad list, and the error callback only logs the message.
        DORVARA.AdSDK.AdSDK.Instance.InitTableScreenAd((List<BigAdInfo> adList) =>
        {
            _tableScreenAdList = adList;
        },
        (string msg) => {
            Debug.Log("error: " + msg);
        });
    }

    /// <summary>
    /// 用于game over页面，播放完call一下
    /// </summary>
    public static void GameOver()
    {
        playTimes++;
        Debug.Log("ad playTime:" + playTimes);
        // Every third finished game triggers an ad: counts 3, 6 and 9 call ShowAds, while 1, 2, 4
        // and 5 do not.
        if (playTimes%3==0)
        {
            ShowAds();
        }
    }

    public static void GameOver(float s)
    {
        // Runs GameOver after a delay of s, scheduled through TaskUtil.
        TaskUtil.Instance.Execute(() =>
        {
            GameOver();

        }, s, true);
    }

    private static void ShowIosAppStoreAds()
    {
        // Runs only when the table-screen list has loaded and the iOS paid build is active; the
        // mask blocks input until the ad's close callback removes it.
        if (_tableScreenAdList != null && ProjectConfig.UseIOSPaidVersion)
        {
            MaskUtilForNGUI.Instance.ShowMask();
            DORVARA.AdSDK.AdSDK.Instance.ShowtTableScreenAd((BigAdInfo adInfo) =>
            {
                // Tapping the ad opens the App Store page only when the ad carries an iTunes id.
                if (!string.IsNullOrEmpty(adInfo.AdditionalData.ItunesId))
                {
                    AppStoreDetailViewer.ShowAppStoreDetail(adInfo.AdditionalData.ItunesId);
                }
            },
            () => {
                MaskUtilForNGUI.Instance.CloseMask();
            },
            (string msg) => {
                Debug.Log(msg);
            });
        }
    }

    private static void ShowAds()
    {
        if (ItemStatusMannager.Instance.IsWipeOffAds || ProjectConfig.UseIOSPaidVersion)
        {
            return;
        }
        // The first ad of the session always comes from AdsManager. After that, the DORVARA
        // table-screen ad is used half the time once its init has finished, since Random.Range(0,
        // 2) returns 0 or 1.
        if (isFirstShow)
        {
            isFirstShow = false;
            AdsManager.ShowInterstitial();
        }
        else
        {
            if (!DORVARA.AdSDK.AdSDK.IsInitTableScreenAdFinish || UnityEngine.Random.Range(0, 2) > 0)
            {
                Debug.Log("show gdt ad");
                AdsManager.ShowInterstitial();
            }
            else
            {
                Debug.Log("show dorvara ad");
                DORVARA.AdSDK.AdSDK.Instance.ShowtTableScreenAd();
            }
        }
    }

    public static void CloseBannerAds()
    {
        try
        {
            AdsManager.CloseBannerAds();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void ShowBannerAdsWithPosition()
    {
        // Default placement is the left edge, 100 units above the actual screen height.
        ShowBannerAdsWithPosition(0, DORVARAUtils.ActualScreenHeight() - 100);
    }

    public static void ShowBannerAdsWithPosition(int x, int y)
    {
        if (ItemStatusMannager.Instance.IsWipeOffAds || ProjectConfig.UseIOSPaidVersion)
        {
            return;
        }
        try
        {
            AdsManager.ShowBannerAdsWithPosition(x, y);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private static GameCenterPanelController GameCenterController
    {
        get;
        set;
    }
}
