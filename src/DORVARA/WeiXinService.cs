/*
 * Shares links and screenshots to WeiXin friends or to the circle through a native Android class.
 * The public wrappers first register callbacks on WeiXinCallbackManager and then call
 * SendMessageToFriend_ or SendMessageToCircle_. Those methods build the level image name and call
 * one Java method with "friend" or "circle" as the target. The screenshot methods capture the
 * screen first and send the image through a separate Java method. Every native call is skipped in
 * the OSXEditor, and only a missing entry point is caught and reported to MtaUtil.
 */
using UnityEngine;
using System;

namespace DORVARA
{
    public static class WeiXinService
    {

        static Action<string> onSuccessCallBack;
        static Action<string> onFailCallBack;

        public static void SendMessageToFriendWithURL(string title, string imagePath, string text, string level, string url)
        {
            var weixinCallbackManager = WeiXinCallbackManager.SharedInstance;
            // Passing null for both callbacks clears any callbacks left from an earlier share, so
            // a late native reply cannot fire them.
            weixinCallbackManager.UpdateCallBack(null, null);
            SendMessageToFriend_(title, imagePath, text, level, url);
        }

        public static void SendMessageToCircleWithURL(string title, string imagePath, string text, string level, string url)
        {
            var weixinCallbackManager = WeiXinCallbackManager.SharedInstance;
            weixinCallbackManager.UpdateCallBack(null, null);
            SendMessageToCircle_(title, imagePath, text, level, url);
        }

        public static void SendMessageToFriend(string title, string imagePath, string text, string level)
        {
            var weixinCallbackManager = WeiXinCallbackManager.SharedInstance;
            weixinCallbackManager.UpdateCallBack(null, null);
            // These overloads without a URL use Config.WeixinShareLink.
            SendMessageToFriend_(title, imagePath, text, level, Config.WeixinShareLink);
        }

        public static void SendMessageToCircle(string title, string imagePath, string text, string level)
        {
            var weixinCallbackManager = WeiXinCallbackManager.SharedInstance;
            weixinCallbackManager.UpdateCallBack(null, null);
            SendMessageToCircle_(title, imagePath, text, level, Config.WeixinShareLink);
        }

        /// <summary>
        /// Only this overload and the matching friend overload let the caller observe the result,
        /// through WeiXinCallbackManager.
        /// </summary>
        public static void SendMessageToCircle(string title, string imagePath, string text, string level, string url, Action successAction, Action<string> failAction)
        {
            var weixinCallbackManager = WeiXinCallbackManager.SharedInstance;
            weixinCallbackManager.UpdateCallBack(successAction, failAction);
            SendMessageToCircle_(title, imagePath, text, level, url);
        }

        public static void SendMessageToFriend(string title, string imagePath, string text, string level, string url, Action successAction, Action<string> failAction)
        {
            var weixinCallbackManager = WeiXinCallbackManager.SharedInstance;
            weixinCallbackManager.UpdateCallBack(successAction, failAction);
            SendMessageToFriend_(title, imagePath, text, level, url);
        }

        /// <summary>
        /// The underscore methods leave the callbacks untouched, so calling them directly keeps
        /// whatever WeiXinCallbackManager last received.
        /// </summary>
        public static void SendMessageToFriend_(string title, string imageName, string text, string level, string url)
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                try
                {
                    // Example: level "3" becomes "level3.png". A null or empty level is passed to
                    // Java unchanged.
                    if (level != null && !level.Equals(string.Empty))
                    {
                        level = "level" + level + ".png";
                    }
                    // A new AndroidJavaClass is created for each call here, unlike QQService,
                    // which caches its own.
                    AndroidJavaClass jc = new AndroidJavaClass("com.renlaro.service.TencentService");
                    jc.CallStatic("Unity_sendMessageToWeiXin", title, imageName, text, level, url, "friend");
                    MtaUtil.MtaSimpleTimerEventReport("ShareToWXFriend");
                }
                catch (EntryPointNotFoundException ex)
                {
                    MtaErrorReport("CallFromUnity_SendMessageToFriend not define, error:" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// This is the same as SendMessageToFriend_, except that it sends "circle" and logs a
        /// different report event.
        /// </summary>
        public static void SendMessageToCircle_(string title, string imageName, string text, string level, string url)
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                try
                {
                    if (level != null && !level.Equals(string.Empty))
                    {
                        level = "level" + level + ".png";
                    }
                    AndroidJavaClass jc = new AndroidJavaClass("com.renlaro.service.TencentService");
                    jc.CallStatic("Unity_sendMessageToWeiXin", title, imageName, text, level, url, "circle");
                    MtaUtil.MtaSimpleTimerEventReport("ShareToWXCircle");
                }
                catch (EntryPointNotFoundException ex)
                {
                    MtaErrorReport("CallFromUnity_SendMessageToCircle not define, error:" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// The screenshot is sent with the fixed file name "share_thumb.png" and "friend". This
        /// method does not reset the callbacks in WeiXinCallbackManager.
        /// </summary>
        public static void SendScreenShotToFriend()
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                DORVARAUtils.ScreenShot(delegate(string image)
                {
                    try
                    {
                        string filename = "share_thumb.png";
                        LogUtil.Log("BEFORE:share to screenshot to friend");
                        AndroidJavaClass jc = new AndroidJavaClass("com.renlaro.service.TencentService");
                        jc.CallStatic("Unity_sendImageToWeiXin", image, filename, "friend");
                        LogUtil.Log("AFTER:share to screenshot to friend");
                        MtaUtil.MtaSimpleTimerEventReport("ShareScreenToWXFriend");   
                    }
                    catch (EntryPointNotFoundException ex)
                    {
                        LogUtil.LogError(ex);
                        MtaErrorReport("CallFromUnity_SendScreenShotToFriend not define, error:" + ex.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The same flow as SendScreenShotToFriend, but with "circle" as the target.
        /// </summary>
        public static void SendScreenShotToCircle()
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                DORVARAUtils.ScreenShot(delegate(string image)
                {
                    try
                    {
                        string filename = "share_thumb.png";
                        LogUtil.Log("BEFORE:share to screenshot to circle");

                        AndroidJavaClass jc = new AndroidJavaClass("com.renlaro.service.TencentService");
                        jc.CallStatic("Unity_sendImageToWeiXin", image, filename, "circle");

                        LogUtil.Log("AFTER:share to screenshot to circle");


                        MtaUtil.MtaSimpleTimerEventReport("ShareScreenToWXCircle");
                    }
                    catch (EntryPointNotFoundException ex)
                    {
                        LogUtil.LogError(ex);
                        MtaErrorReport("CallFromUnity_SendScreenShotToCircle not define, error:" + ex.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The error-reporting path used by the catch blocks above.
        /// </summary>
        public static void MtaErrorReport(string msg)
        {
            MtaUtil.ReportError(msg);
        }
    }
}
