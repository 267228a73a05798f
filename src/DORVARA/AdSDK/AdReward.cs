/*
 * Describes a mission reward: text, silver and gold amounts, and untyped extra data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORVARA.AdSDK
{
    public class AdReward
    {
        public string description;
        public float silver;
        public float gold;
        public object additionalData;

        public AdReward()
        {
            description = string.Empty;
            silver = 0;
            gold = 0;
            additionalData = new object ();
        }
        /// <summary>
        /// Each key must exist or the indexer throws, and float.Parse uses the current culture.
        /// </summary>
        public AdReward(Dictionary<string,object> dataDict)
        {
            description = dataDict["desc"].ToString();
            silver = float.Parse(dataDict["silver"].ToString()) ;
            gold = float.Parse(dataDict["gold"].ToString());
            additionalData = dataDict["additional_data"];
        }

    }

}
