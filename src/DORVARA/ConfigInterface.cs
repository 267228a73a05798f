/*
 * Declares the read-only settings a build carries: product, version and locale strings, debug and
 * international switches, share links, server names, and per-platform identifiers and keys for
 * outside services. Each member is a get-only property, so callers can read settings but never
 * change them through this interface; the values a build holds come from whichever class
 * implements it.
 */
namespace DORVARA {
  /// <summary>
  /// The project's settings. Config creates the implementation (ProjectConfig) by reflection and
  /// forwards every read to it.
  /// </summary>
  public interface ConfigInterface
  {
    string ProductName { get; }
    bool IsInternationalVersion { get; }
    bool IsDebugMode { get; }
    string Version { get; }
    string ShortVersion { get; }
    string Locale { get; }
    string WeixinShareLink { get; }
    string QZoneShareLink { get; }
    string ServerName { get; }
    string TencentUnipayMakeOrderUrl { get; }
    string MtaChannerl { get; }
    string MtaIOSKey { get; }
    string MtaAndroidKey { get; }
    string OpenQQAppId { get; }
    string OpenQQAppKey { get; }
    string WeiXinAppId { get; }
    string WeiXinAppKey { get; }
    string XinGeAndroidAppId { get; }
    string XinGeAndroidAppKey { get; }
    string XinGeIOSAppId { get; }
    string XinGeIOSAppKey { get; }
    string GdtIOSAppId { get; }
    string GdtIOSInterstitialAdId { get; }
    string GdtIOSBannerAdId { get; }
    string GdtAndroidAppId { get; }
    string GdtAndroidInterstitialAdId { get; }
    string GdtAndroidBannerAdId { get; }
    string GoogleInterstitialID { get; }
    string GoogleBannerID { get; }
    /// <summary>
    /// GetChannel and GetBundleId are properties despite their Get prefixes, so callers read them
    /// without parentheses.
    /// </summary>
    string GetChannel { get; }
    string GetBundleId { get; }
    string AdSdkServerName { get; }
    string AdSdkEncryptKey { get; }
    string Icon { get; }
    bool UseOfflineUniyPay { get; }
    string CompanyName { get; }
    string OfflineUniyPayServiceTel { get; }
    bool UseChinaMobileMM { get; }
    string MMAppID { get; }
    string MMAppKey { get; }
    bool UseMSDK { get; }
  }
}
