/*
 * Holds one advertised app mission: id, name, icon file name and URL, download link, draw status
 * and an AdReward, built either empty or from a parsed dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORVARA.AdSDK
{
    public class AdMission
    {
        public string appId;
        public string appName;
        public string appIcon;
        public string appIconUrl;
        public string downLoadURL;
        public int drawStatus;
        public AdReward reward = new AdReward();
        /// <summary>
        /// appIconUrl is not set here and stays null.
        /// </summary>
        public AdMission()
        {
            appId = string.Empty;
            appName = string.Empty;
            appIcon = string.Empty;
            downLoadURL = string.Empty;
            drawStatus = 0;
            reward = new AdReward();
        }
        /// <summary>
        /// Every key read below must exist or the indexer throws, and draw_status must parse as an
        /// int.
        /// </summary>
        public AdMission(Dictionary<string, object> dataDict, string baseUrl)
        {
            appId = dataDict["app_id"].ToString();
            appName = dataDict["app_name"].ToString();
            // For example, app_id 42 gives ad_b_42_icon.png.
            appIcon = "ad_b_" + appId + "_icon.png";
            // Joins baseUrl, the prefix and 0.png with no separator added.
            appIconUrl = baseUrl + dataDict["pic_url_prefix"].ToString() + "0.png";
            downLoadURL = dataDict["download_url"].ToString();
            drawStatus = int.Parse(dataDict["draw_status"].ToString());
            // If reward is not a dictionary, the cast yields null, which is passed on to AdReward.
            Dictionary<string, object> rewardDict = dataDict["reward"] as Dictionary<string, object>;
            reward = new AdReward(rewardDict);
        }
    }

}
