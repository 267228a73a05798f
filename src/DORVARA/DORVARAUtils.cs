using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace DORVARA
{
    /// <summary>
    /// Small helpers for sharing: links with a query, screenshots saved to a file, the screen size.
    /// </summary>
    public static class DORVARAUtils
    {
        private const string SCREENSHOT_FILE_NAME = "screenshot.png";

        /// <summary>
        /// Longest wait for the engine to write a screenshot, in real seconds.
        /// </summary>
        private const float SCREENSHOT_TIMEOUT = 5f;

        /// <summary>
        /// Runs the screenshot waits. Lives on a hidden object kept across scene loads, so a
        /// capture taken just before a scene change still reaches its callback.
        /// </summary>
        private class ScreenShotWaiter : MonoBehaviour
        {
            public IEnumerator WaitForFile(string path, Action<string> callback)
            {
                float startTime = Time.realtimeSinceStartup;
                // Checked once a frame: the engine writes the file at the end of a frame, and
                // frames go on while the game is paused.
                while (!File.Exists(path))
                {
                    if (Time.realtimeSinceStartup - startTime > SCREENSHOT_TIMEOUT)
                    {
                        LogUtil.LogError("screenshot was not written: " + path);
                        yield break;
                    }
                    yield return null;
                }
                if (callback != null)
                {
                    callback(path);
                }
            }
        }

        private static ScreenShotWaiter waiter;

        /// <summary>
        /// Adds the parameters to the url as a URL-encoded query, after "&amp;" when the url already
        /// has a query. Example: ("http://a.b/c", {m: "qq", rate: "5%"}) gives
        /// "http://a.b/c?m=qq&amp;rate=5%25".
        /// </summary>
        public static string MakeURLByParams(string url, Dictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return url;
            }
            StringBuilder sb = new StringBuilder(url);
            if (url.IndexOf('?') < 0)
            {
                sb.Append('?');
            }
            else if (!url.EndsWith("?") && !url.EndsWith("&"))
            {
                sb.Append('&');
            }
            bool first = true;
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                if (!first)
                {
                    sb.Append('&');
                }
                first = false;
                string value = pair.Value == null ? string.Empty : pair.Value.ToString();
                sb.Append(Uri.EscapeDataString(pair.Key));
                sb.Append('=');
                sb.Append(Uri.EscapeDataString(value));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Captures the screen to a file in Application.persistentDataPath and hands its full path
        /// to the callback once the file is written. An older screenshot is removed first, so the
        /// callback never gets a stale picture.
        /// </summary>
        public static void ScreenShot(Action<string> callback)
        {
            string path = Path.Combine(Application.persistentDataPath, SCREENSHOT_FILE_NAME);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (waiter == null)
            {
                GameObject obj = new GameObject("_DORVARAUtils");
                UnityEngine.Object.DontDestroyOnLoad(obj);
                waiter = obj.AddComponent<ScreenShotWaiter>();
            }
            // A relative name is written under persistentDataPath, as on the phones.
            Application.CaptureScreenshot(SCREENSHOT_FILE_NAME);
            waiter.StartCoroutine(waiter.WaitForFile(path, callback));
        }

        public static int ActualScreenHeight()
        {
            return Screen.height;
        }
    }
}
