/*
 * Provides build-wide settings through the ConfigInterface properties: product name, version
 * strings, locale, share addresses, server addresses, SDK identifiers and feature switches. Most
 * values are constants. The others are derived from IsInternationalVersion, IsDebugMode and
 * UseOfflineUniyPay, so changing one of those getters changes names, versions, server addresses
 * and channel ids together. With the current switches the build is the domestic, non-debug,
 * offline-pay variant.
 */
using UnityEngine;
using DORVARA;

public class ProjectConfig : ConfigInterface
{
    public string ProductName
    {
        get{
            // The international switch chooses the name. While the switch is false, the Chinese
            // name is returned.
            return IsInternationalVersion ? "Capture The World" : "攻占世界";
        }
    }

    public bool IsInternationalVersion {
        get { return false; }
    }

    public bool IsDebugMode
    {
        get { return false; }
    }

    public string Version
    {
        // Built as language tag, a dot, then the short version. With the switch false this is
        // "cn.1.0".
        get { return (IsInternationalVersion ? "en":"cn") + "." + ShortVersion; }
    }

    public string ShortVersion
    {
        // The short version comes from the English or Chinese getter according to the same switch.
        get { return IsInternationalVersion ? ShortVersion_En : ShortVersion_Zh; }
    }

    public string ShortVersion_En
    {
        get { return "1.0"; }
    }

    public string ShortVersion_Zh
    {
        get { return "1.0"; }
    }

    public string Locale
    {
        // Takes the first two characters of Version, so Locale is "cn" or "en". This only works
        // while Version keeps that two-letter prefix.
        get{return Version.Substring(0,2);}
    }

    public string WeixinShareLink
    {
        get
        {
            return "http://s.share.example/biu/?a=android_c1";
        }
    }

    public string QZoneShareLink
    {
        get
        {
            return "http://s.share.example/biu/?a=qzone";
        }
    }

    public string ServerName
    {
        get
        {
            // The debug switch chooses the test server. While it returns false, the production
            // address is used.
            if (IsDebugMode){
                return "http://test-ads-center.example";
            }else{
                return "http://ads-center.example";
            }
        }
    }

    public string TencentUnipayMakeOrderUrl{
        get
        {
           // The order address is ServerName plus a fixed path, so it follows the debug switch as
           // well.
           return ServerName + "/payment/capturetheworld/make_order/";
        }
    }


    public string MtaChannerl
    {
        get
        {
            // With offline pay on, the channel is the pay service's company string, plus "_en" for
            // international builds. Otherwise it is a fixed Android channel name chosen by the
            // same switch.
            if (UseOfflineUniyPay)
            {
                return DORVARA.Payment.Services.TencentOfflinePayService.PayCompany() + (IsInternationalVersion ? "_en" : "");
            }
                
            return IsInternationalVersion ? "androide_en" : "android";
        }
    }

    public string MtaIOSKey
    {
        get
        {
            return "YOUR_MTA_IOS_KEY";
        }
    }
    public string MtaAndroidKey
    {
        get
        {
            return "YOUR_MTA_ANDROID_KEY";
        }
    }

    public string OpenQQAppId
    {
        get
        {
            return "YOUR_QQ_APP_ID";
        }
    }

    public string OpenQQAppKey
    {
        get
        {
            return "YOUR_QQ_APP_KEY";
        }
    }

    public string WeiXinAppId {
        get
        {
            return "YOUR_WEIXIN_APP_ID";
        }
    }

    public string WeiXinAppKey {
        get
        {
            return "YOUR_WEIXIN_APP_KEY";
        }
    }

    public string XinGeAndroidAppId {
        get{
            return "YOUR_XINGE_ANDROID_APP_ID";
        }
    }

    public string XinGeAndroidAppKey {
        get{
            return "YOUR_XINGE_ANDROID_APP_KEY";
        }
    }

    public string XinGeIOSAppId {
        get{
            return "YOUR_XINGE_IOS_APP_ID";
        }
    }
    public string XinGeIOSAppKey {
        get{
            return "YOUR_XINGE_IOS_APP_KEY";
        }
    }

    public string GdtIOSAppId {
        get{
            return "YOUR_GDT_IOS_APP_ID";
        }
    }

    public string GdtIOSInterstitialAdId{
        get{
            return "YOUR_GDT_IOS_INTERSTITIAL_AD_ID";
        }
    }
    public string GdtIOSBannerAdId{
        get{
            return "YOUR_GDT_IOS_BANNER_AD_ID";
        }
    }

    public string GdtAndroidAppId {
        get{
            return "YOUR_GDT_ANDROID_APP_ID";
        }
    }

    public string GdtAndroidInterstitialAdId{
        get{
            return "YOUR_GDT_ANDROID_INTERSTITIAL_AD_ID";
        }
    }
    public string GdtAndroidBannerAdId{
        get{
            return "YOUR_GDT_ANDROID_BANNER_AD_ID";
        }
    }

    public string GoogleInterstitialID
    {
        get
        {
            // The interstitial and banner ad ids are both chosen by the international switch.
            return IsInternationalVersion ? "YOUR_GOOGLE_INTERSTITIAL_ID_EN" : "YOUR_GOOGLE_INTERSTITIAL_ID_CN";
        }
    }

    public string GoogleBannerID
    {
        get
        {
            return IsInternationalVersion ? "YOUR_GOOGLE_BANNER_ID_EN" : "YOUR_GOOGLE_BANNER_ID_CN";
        }
    }

    public string GetChannel{
        get{
            // Uses the same offline-pay switch as MtaChannerl, but never adds a language suffix.
            if (UseOfflineUniyPay){
                return DORVARA.Payment.Services.TencentOfflinePayService.PayCompany();
            }else{
                return "channel_android";
            }
        }
    }

    public string GetBundleId{
        get{
            return "com.tencent.tmgp.renlaro.capturetheworld";
        }
    }

    public string AdSdkServerName
    {
        get
        {
            // Makes the same debug-based choice between two server addresses as ServerName.
            if (IsDebugMode)
            {
                return "http://test-ads-center.example";
            }else{
                return "http://ads-center.example";
            }
        }
    }

    public string AdSdkEncryptKey {
        get{
            return "YOUR_AD_SDK_ENCRYPT_KEY";
        }
    }

    public string Icon
    {
        get
        {
            return "icon.png";
        }
    }

    public bool UseOfflineUniyPay
    {
        get
        {
            // This switch decides the result of both MtaChannerl and GetChannel.
            return true;
        }
    }

	public string CompanyName{
		get{return "示例科技有限公司";}
	}

	public string OfflineUniyPayServiceTel{
		get{return "000-00000000";}
	}

    public bool UseChinaMobileMM
    {
        get
        {
            return true;
        }
    }

    public string MMAppID
    {
        get
        {
            return "YOUR_MM_APP_ID";
        }
    }

    public string MMAppKey
    {
        get
        {
            return "YOUR_MM_APP_KEY";
        }
    }

    public bool UseMSDK
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// This and the members below are static, so callers read them without an instance.
    /// </summary>
    public static string RankRegKey() {
        return "YOUR_RANK_REG_KEY";
    }

    public static string RankName()
    {
        return "CaptureTheWorld_rank";
    }

    public static string JumpShareLink
    {
        get
        {
            return "http://s.share.example/captureTheWorld";
        }
    }

    public static string QQRankRegKey
    {
        get
        {
            return "YOUR_QQ_APP_ID";
        }
    }

    // 腾讯内购服务集成相关
    public static string TencentOfflinePayOfferId
    {
        get
        {
            return "YOUR_TENCENT_OFFER_ID";
        }
    }

    public static string TencentOfflinePayGameName
    {
        get
        {
            // Reads the product name from DORVARA.Config.shareInstance, not from this object.
            return DORVARA.Config.shareInstance.ProductName;
        }
    }

    public static bool UseIOSPaidVersion
    {
        get
        {
            return false;
        }
    }
}
