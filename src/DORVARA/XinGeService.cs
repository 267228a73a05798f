/*
 * Sets a push tag through the Java class com.renlaro.service.XinGeService. SetTag logs the tag
 * and, outside the OSXEditor, calls the static setTag method. A failure is logged as a warning
 * instead of being thrown, and the Java class handle is disposed in every case.
 */
using UnityEngine;

namespace DORVARA
{
    public static class XinGeService
    {
        public static void SetTag(string tag)
        {
            LogUtil.Log("set tag in Unity:" + tag);
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.renlaro.service.XinGeService");
                try
                {
                    // Any exception from the native call is swallowed after logging, so callers
                    // cannot tell whether the tag was set.
                    jc.CallStatic("setTag", tag);
                }
                catch (System.Exception ex)
                {
                    LogUtil.LogWarning("com.renlaro.service.XinGeService:" + ex.ToString());
                }
                finally
                {
                    // Dispose runs whether or not setTag throws, because the handle is created
                    // again on each call.
                    jc.Dispose();
                }
            }
        }

        public static void DelTag(string tag)
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
            }
        }

        public static void LogoutDevice()
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
            }
        }

    }
}
