/*
 * Exposes project settings as static members, each of which forwards to one ConfigInterface
 * object. That object is built by reflection from a type named ProjectConfig on first access to
 * any member, then cached in a static field and shared by all callers. ActivityCodeService is one
 * such caller: it reads ServerName, the bundle id and the locale for its requests. No setting
 * values are stored here, so each read goes back to that object.
 */
using UnityEngine;
using System;

namespace DORVARA {
  /// <summary>
  /// Static access to the project's settings, all read through one instance created on demand.
  /// </summary>
  public class Config
  {
    /// <summary>
    /// Stays null after a failed lookup, so the next access tries the reflection lookup again and
    /// logs the error again.
    /// </summary>
    private static ConfigInterface _shareInstance;

      public static ConfigInterface shareInstance {
      get{
              // Lazy creation without a lock. It assumes first access happens on a single thread.
              if (_shareInstance == null) {
                  try{
                      // The name is not assembly-qualified, so Type.GetType searches only the
                      // calling assembly and mscorlib. A ProjectConfig in another assembly, or
                      // inside a namespace, is not found.
                      var typeName = "ProjectConfig";
                      // Looks up a type named exactly "ProjectConfig" by reflection. If it cannot
                      // be found, the error is logged and the app quits.
                      var type = Type.GetType (typeName, true);
                      // The type needs a public parameterless constructor and must implement
                      // ConfigInterface. A missing constructor or a wrong type throws an exception
                      // other than TypeLoadException, which the catch below does not handle.
                      _shareInstance = (ConfigInterface)Activator.CreateInstance (type);
                  } catch (TypeLoadException) {
                      LogUtil.LogError("Can't load ProjectConfig.\n请参考JDKLib/Script/ProjectConfig.tpl实现");
                      Application.Quit ();
                  }
            }

              // If the lookup failed, this is still null, so any property read through it will
              // throw.
              return _shareInstance;
      }
    }


    #region shared config variable
    /// <summary>
    /// Every member below is a one-line pass-through, so reading any one of them first is what
    /// triggers the lazy creation above.
    /// </summary>
    public static string ProductName{
      get{
              return shareInstance.ProductName;
      }
    }

    /// <summary>
    /// Some settings are methods and some are properties, even though each reads an interface
    /// property. Callers must use the matching form, as in Config.GetBundleId() versus
    /// Config.Locale.
    /// </summary>
    public static bool IsInternationalVersion ()
    {
      return shareInstance.IsInternationalVersion;
    }

    public static bool IsDebugMode ()
    {
      return shareInstance.IsDebugMode;
    }

    public static string ShortVersion()
    {
      return shareInstance.ShortVersion;
    }

    /// <summary>
    /// ActivityCodeService builds URLs as ServerName plus a path starting with "/cdkeys/", so a
    /// value ending in a slash gives a doubled slash in the request path.
    /// </summary>
    public static string ServerName {
      get{
              return shareInstance.ServerName;
      }
    }

    public static string TencentUnipayMakeOrderUrl ()
    {
      return shareInstance.TencentUnipayMakeOrderUrl;
    }

    public static string MtaIOSKey {
      get{
              return shareInstance.MtaIOSKey;
      }
    }

    public static string MtaAndroidKey {
      get{
              return shareInstance.MtaAndroidKey;
      }
    }

    public static string OpenQQAppId {
      get{
              return shareInstance.OpenQQAppId;
      }
    }

    public static string OpenQQAppKey {
      get {
              return shareInstance.OpenQQAppKey;
      }
    }

    public static string WeiXinAppId {
      get{
              return shareInstance.WeiXinAppId;
      }
    }

    public static string WeiXinAppKey {
      get{
              return shareInstance.WeiXinAppKey;
      }
    }

    public static string XinGeAndroidAppId {
      get {
          return shareInstance.XinGeAndroidAppId;
      }
    }

    public static string XinGeAndroidAppKey
    {
      get
      {
              return shareInstance.XinGeAndroidAppKey;
      }
    }

    public static string XinGeIOSAppId
    {
      get
      {
              return shareInstance.XinGeIOSAppId;
      }
    }

    public static string XinGeIOSAppKey
    {
      get
      {
              return shareInstance.XinGeIOSAppKey;
      }
    }

    public static string GdtIOSAppId {
      get {
          return shareInstance.GdtIOSAppId;
      }
    }

    public static string GdtIOSInterstitialAdId {
      get {
          return shareInstance.GdtIOSInterstitialAdId;
      }
    }

    public static string GdtIOSBannerAdId {
      get {
          return shareInstance.GdtIOSBannerAdId;
      }
    }

    public static string GdtAndroidAppId
    {
      get
      {
              return shareInstance.GdtAndroidAppId;
      }
    }

    public static string GdtAndroidInterstitialAdId {
      get{
              return shareInstance.GdtAndroidInterstitialAdId;
      }
    }

    public static string GdtAndroidBannerAdId {
      get {
          return shareInstance.GdtAndroidBannerAdId;
      }
    }

    public static bool UseOfflineUniyPay {
      get {
          return shareInstance.UseOfflineUniyPay;
      }
    }

    public static string CompanyName {
      get {
          return shareInstance.CompanyName;
      }
    }

    public static string OfflineUniyPayServiceTel {
      get {
          return shareInstance.OfflineUniyPayServiceTel;
      }
    }

    public static bool UseChinaMobileMM {
      get {
          return shareInstance.UseChinaMobileMM;
      }
    }

    public static string MMAppID{
      get {
          return shareInstance.MMAppID;
      }
    }

    public static string MMAppKey{
      get {
          return shareInstance.MMAppKey;
      }
    }

    public static bool UseMSDK {
      get {
          return shareInstance.UseMSDK;
      }
    }

    /// <summary>
    /// Sent as the app_id parameter of both gift-code requests in ActivityCodeService.
    /// </summary>
    public static string GetBundleId() {
      return shareInstance.GetBundleId;
    }

    /// <summary>
    /// Sent unchanged as the locale parameter of the gift-code requests.
    /// </summary>
    public static string Locale {
      get {
          return shareInstance.Locale;
      }
    }

    public static string GetChannel() {
      return shareInstance.GetChannel;
    }

    public static string GoogleInterstitialID {
      get {
          return shareInstance.GoogleInterstitialID;
      }
    }

    public static string GoogleBannerID {
      get {
          return shareInstance.GoogleBannerID;
      }
    }

    public static string MtaChannerl {
      get {
          return shareInstance.MtaChannerl;
      }
    }

    public static string WeixinShareLink {
      get {
          return shareInstance.WeixinShareLink;
      }
    }

    public static string QZoneShareLink {
      get {
          return shareInstance.QZoneShareLink;
      }
    }

    public static string AdSdkServerName {
      get {
          return shareInstance.AdSdkServerName;
      }
    }

    public static string AdSdkEncryptKey {
      get {
          return shareInstance.AdSdkEncryptKey;
      }
    }

    #endregion

    /// <summary>
    /// Sits outside the shared region and is separate from ShortVersion. Both return whatever the
    /// ProjectConfig instance provides.
    /// </summary>
    public static string Version ()
    {
      return shareInstance.Version;
    }
  }
}
