/*
 * Asks the server for the player's position on a named ranking. The float overload formats the
 * score and passes it to the string overload, which posts reg_key, app id, rank name, user id and
 * score to Config.ServerName plus "/custom_rank/". The JSON reply is then routed to succCallback
 * or errorCallback.
 */
using UnityEngine;
using System.Collections;
using System;
using MiniJSON;
using System.Collections.Generic;

namespace DORVARA
{
    public class RankService
    {
        public RankService()
        {

        }
        /// <summary>
        /// The score is sent with a dot as the decimal separator, whatever the device's locale.
        /// </summary>
        public void RequestRank(string userIdentifier, float score, string regKey, string rankName, Action<long, string> succCallback, Action<string> errorCallback)
        {
            // Example: 12.5f is sent as "12.5", not as "12,5".
            RequestRank(userIdentifier, score.ToString(System.Globalization.CultureInfo.InvariantCulture), regKey, rankName, succCallback, errorCallback);
        }

        public void RequestRank(string userIdentifier, string score, string regKey, string rankName, Action<long, string> succCallback, Action<string> errorCallback)
        {
            string api = Config.ServerName + "/custom_rank/";
            HttpService http = new HttpService();
            IDictionary dict = new Dictionary<string, object>();
            dict["reg_key"] = regKey;
            dict["app_id"] = Config.GetBundleId();
            dict["rank_name"] = rankName;
            dict["user_id"] = userIdentifier;
            dict["rank_score"] = score;
            // Sent as a number, unlike the string "0" that QQService sends for the same field
            // name.
            dict["rank_reverse"] = 0;
            LogUtil.LogWarning("score:" + score);
            http.Request(api, dict, "POST", delegate(HttpResponse resp)
            {
                // Invalid JSON yields null, which sends the raw reply text to errorCallback.
                IDictionary respDict = (IDictionary)Json.Deserialize(resp.Text);
                if (respDict != null)
                {
                    try
                    {
                        // MiniJSON parses integers as long, so code and rank unbox directly, and
                        // rate must be a JSON string. A reply whose fields have other types throws
                        // here and is forwarded as exp.ToString() by the catch below.
                        long code = (long)respDict["code"];
                        if (code == 0)
                        {
                            if (succCallback != null)
                            {
                                succCallback((long)respDict["rank"], (string)respDict["rate"]);
                            }
                        }
                        else
                        {
                            if (errorCallback != null)
                            {
                                string errorMsg = " code not 0 ";
                                // Uses the server's "error" field when present. Otherwise the
                                // message becomes "msg:  code not 0 ".
                                if (respDict.Contains("error"))
                                {
                                    errorMsg = respDict["error"].ToString();
                                }
                                errorCallback("msg: " + errorMsg);
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        if (errorCallback != null)
                        {
                            errorCallback(exp.ToString());
                        }
                    }
                }
                else
                {
                    if (errorCallback != null)
                    {
                        errorCallback("rank data isnull:" + resp.Text);
                    }
                }
            }, delegate(string msg, Exception exp)
            {
                if (errorCallback != null)
                {
                    errorCallback(msg);
                }
            }, 10);
        }
    
    }
}
