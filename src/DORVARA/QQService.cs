/*
 * Fetches the player's QQ friend ranking and shares screenshots to QZone through a native Android
 * class. GetFriendRank saves its arguments and callbacks in static fields, registers LoginCallBack
 * with QQCallbackManager and starts a native login. The login JSON then reaches LoginCallBack,
 * which posts the saved values to the server, and parseRankData turns the reply into a QQRank for
 * successCallBack or a message for failCallBack. Because this state is static, only one ranking
 * request can be pending, and a later call replaces the earlier one's values. In the OSXEditor, a
 * fixed login JSON and the text asset qqrankmock take the place of the native login and the server
 * reply.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System;
using System.Collections.Generic;

namespace DORVARA
{
    public static class QQService
    {
        /// <summary>
        /// UUID, score and _regKey are written by GetFriendRank and read only later, inside
        /// LoginCallBack, so they hold whatever the most recent GetFriendRank call stored.
        /// </summary>
        static string UUID = string.Empty;
        static string score = "0";
        static string _regKey = string.Empty;
        /// <summary>
        /// Guards init so that jc is created once and then reused by every native call.
        /// </summary>
        static bool isInit = false;
        /// <summary>
        /// Read by parseRankData and by the HTTP failure path in LoginCallBack, not by
        /// GetFriendRank itself, so they must be set before the login reply arrives.
        /// </summary>
        static System.Action<QQRank> successCallBack;
        static System.Action<string> failCallBack;
        static AndroidJavaClass jc;
        static AndroidJavaClass tencentServiceJC;

        /// <summary>
        /// Every method that calls into jc runs this first, because jc stays null until the first
        /// call.
        /// </summary>
        public static void init()
        {
            if (!isInit)
            {
                jc = new AndroidJavaClass("com.renlaro.service.TencentService");
                isInit = true;
            }
        }

        /// <summary>
        /// In the OSXEditor this returns false without touching the native layer, so editor code
        /// always sees a logged-out player.
        /// </summary>
        public static bool HasLogin()
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                init();
                return jc.CallStatic<bool>("Unity_isQQLogined");
            }
            return false;
        }

        /// <summary>
        /// 分享进入游戏页面获得 QQ 好友排名列表
        /// </summary>
        public static void GetFriendRank(string userIdentifier, string rankScore, System.Action<QQRank> successAction, System.Action<string> failAction, string MSDKRegKey = "")
        {
            // These values are stored before the native login starts, because LoginCallBack reads
            // them from the static fields rather than from its arguments.
            successCallBack = successAction;
            failCallBack = failAction;
            UUID = userIdentifier;
            score = rankScore;
            _regKey = MSDKRegKey;
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                init();
                var qqCallbackManager = QQCallbackManager.SharedInstance;
                // LoginCallBack is a property, so each read builds a new delegate. The manager
                // receives that delegate together with failAction, which is passed here directly
                // instead of the stored failCallBack.
                qqCallbackManager.UpdateCallBack(LoginCallBack, failAction);

                // The ranking request is started only from LoginCallBack, so nothing more happens
                // here until the manager invokes that delegate with the login JSON.
                jc.CallStatic("Unity_QQLogin");
                MtaUtil.MtaSimpleTimerEventReport("GetQQRank");
            }
            else
            {
                // In the OSXEditor a fixed login JSON is handed straight to LoginCallBack, so the
                // request and parsing steps still run without the native layer.
                string userInfoJsonString = "{\"ret\":0,\"pay_token\":\"PAY_TOKEN_PLACEHOLDER\",\"pf\":\"desktop_m_qq-10000144-android-2002-\",\"openid\":\"OPENID_PLACEHOLDER\",\"expires_in\":7776000,\"pfkey\":\"PFKEY_PLACEHOLDER\",\"msg\":\"\",\"access_token\":\"ACCESS_TOKEN_PLACEHOLDER\"}";
                LoginCallBack(userInfoJsonString);
            }
        }

        /// <summary>
        /// Registers the share callbacks and then delegates to the two-argument overload. That
        /// overload never touches the callbacks, so calling it directly leaves the previously
        /// registered callbacks in place.
        /// </summary>
        public static void ShareScreenShotToQZone(string title, string description, System.Action<string> successCallBack, System.Action<string> failCallBack)
        {
            var qqCallbackManager = QQCallbackManager.SharedInstance;
            qqCallbackManager.UpdateShareCallBack(successCallBack, failCallBack);
            ShareScreenShotToQZone(title, description);
        }

        /// <summary>
        /// 分享图片到 QQ 空间
        /// </summary>
        /// <param name="title">分享标题</param>
        /// <param name="description">分享描述</param>
        public static void ShareScreenShotToQZone(string title, string description)
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                init();

                // The screenshot string from DORVARAUtils.ScreenShot is forwarded together with
                // the title, the description and Config.QZoneShareLink. Only
                // EntryPointNotFoundException is caught and reported; any other exception leaves
                // the callback.
                DORVARAUtils.ScreenShot(delegate(string image) {
                    try
                    {
                        jc.CallStatic("Unity_shareToQzone", image, title, description, Config.QZoneShareLink);
                        MtaUtil.MtaSimpleTimerEventReport("ShareToQzone");
                    }
                    catch (EntryPointNotFoundException ex)
                    {
                        MtaUtil.ReportError(ex.ToString());
                        LogUtil.LogError("call share to qzone error:" + ex);
                    }
                });
            }
        }

        /// <summary>
        /// 登录回调
        /// </summary>
        static System.Action<string> LoginCallBack
        {
            get
            {
                // Reads openid and access_token from the login JSON. A missing openid leaves
                // myOpenId null, and parseRankData then throws on myOpenId.Equals for the first
                // item and reports a decode failure.
                return new System.Action<string>((string userInfoJsonString) => {
                    LogUtil.Log("====qq login info received==");
                    IDictionary userJson = (IDictionary)Json.Deserialize(userInfoJsonString);
                    string myOpenId = (string)userJson["openid"];
                    HttpService http = new HttpService();
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    string api = string.Empty;
                    // The two server routes expect different fields. The msdk_rank form sends
                    // reg_key, rank_score, rank_reverse and the token as accessToken, while the
                    // rank form sends golds, oauth_consumer_key, api_name and the token as
                    // access_token.
                    if (Config.shareInstance.UseMSDK)
                    {

                        dict.Add("uid", UUID);
                        dict.Add("reg_key", _regKey);
                        dict.Add("rank_score", score);
                        dict.Add("rank_reverse", "0");
                        dict.Add("locale", Config.Locale);
                        dict.Add("openid", myOpenId);
                        dict.Add("accessToken", (string)userJson["access_token"]);
                        api = Config.ServerName + "/penguin/msdk_rank/";
                    }
                    else
                    {
                        dict.Add("uid", UUID);
                        dict.Add("golds", score);
                        dict.Add("locale", Config.Locale);
                        dict.Add("oauth_consumer_key", Config.OpenQQAppId);
                        dict.Add("openid", myOpenId);
                        dict.Add("access_token", (string)userJson["access_token"]);
                        dict.Add("api_name", "get_app_friends");
                        api = Config.ServerName + "/penguin/rank/";
                    }

                    string mockResponseText = string.Empty;
                    // The qqrankmock asset is loaded before the request is sent. If it is absent,
                    // Resources.Load returns null and reading .text throws before the request is
                    // made.
                    if (Application.platform == RuntimePlatform.OSXEditor)
                    {
                        TextAsset qqRankMockFile = (TextAsset)Resources.Load("qqrankmock");
                        mockResponseText = qqRankMockFile.text;
                    }

                    // In the OSXEditor both the success and failure branches parse the local text,
                    // so the editor produces a ranking even when the server cannot be reached. On
                    // a device, a failure reaches failCallBack with the message prefixed.
                    http.Request(api, dict, "POST", delegate(HttpResponse response)
                    {
                        if (Application.platform != RuntimePlatform.OSXEditor)
                        {
                            parseRankData(response.Text, myOpenId);
                        }
                        else
                        {
                            parseRankData(mockResponseText, myOpenId);
                        }
                        return;
                    }, delegate(string msg, System.Exception ex)
                    {
                        string failMsg = "get friend rank fail:" + msg;
                        MtaUtil.ReportError(failMsg);
                        if (Application.platform != RuntimePlatform.OSXEditor)
                        {
                            if (failCallBack != null)
                            {
                                failCallBack(failMsg);
                            }
                        }
                        else
                        {
                            parseRankData(mockResponseText, myOpenId);
                        }
                        return;
                    }, 10);
                });
            }
        }

        
        /// <summary>
        /// Walks the "items" list and builds one QQRankItem per entry. The entry whose openid
        /// equals myOpenId is flagged IsMe and stored as myRankItem, and if several match, the last
        /// one wins. An empty list still reaches successCallBack with no items, while a missing
        /// list gives "Empty rank.". Example: gold "1500" becomes 1500m, and a missing gold gives a
        /// null string, which Convert.ToDecimal turns into 0.
        /// </summary>
        public static void parseRankData(string data, string myOpenId)
        {
            try
            {
                IDictionary rankJson = Json.Deserialize(data) as IDictionary;
                // If the data is not a JSON object, rankJson is null and failCallBack is called.
                if (rankJson != null)
                {
                    IList items = (IList)rankJson["items"];
                    if (items != null)
                    {
                        QQRank rank = new QQRank();
                        int rankIndex = 0;
                        foreach (IDictionary friend in items)
                        {
                            ++rankIndex;
                            QQRankItem item = new QQRankItem();
                            item.openId = (string)friend["openid"];
                            // The rank must arrive as a JSON integer, which MiniJSON yields as a
                            // long for this unboxing cast.
                            item.rank = (long)friend["rank"];
                            item.golds = Convert.ToDecimal((string)friend["gold"]);
                            item.image = (string)friend["figureurl_2"];
                            item.nickName = (string)friend["nickname"];
                            if (myOpenId.Equals(item.openId)) {
                                item.IsMe = true;
                                rank.myRankItem = item;
                            }
                            rank.addItem(item); 
                        }

                        if (successCallBack != null)
                        {
                            successCallBack(rank);
                        }
                    }else
                    {
                        if (failCallBack != null)
                        {
                            failCallBack("Empty rank.");
                        }
                    }
                }
                else if (failCallBack != null)
                {
                    failCallBack("decode friend rank error with data:" + data);
                }
            }
            catch (NullReferenceException e)
            {
                string failMsg = "decode friend rank error with data:" + data;
                MtaUtil.ReportError(failMsg);
                if (failCallBack != null)
                {
                    failCallBack(failMsg);
                }
            }
        }
    }


}
