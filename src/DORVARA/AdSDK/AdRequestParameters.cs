/*
 * Gathers device and app details as strings and serialises them into one flat JSON object for an
 * ad request.
 */
using System.Collections.Generic;
using MiniJSON;

namespace DORVARA.AdSDK
{
    public class AdRequestParameters
    {
        public string platform = string.Empty; //平台

        public string deviceId = string.Empty; // 设备id

        public string osName = string.Empty; // 系统名

        public string osLanguage = string.Empty; // 系统当前语言

        public string currentAppId = string.Empty; //当前应用id
        public string currentAppVersion = string.Empty; //应用版本号
        public string currentAppLocation = string.Empty; //用户当前使用的地域  位置 (应用内的）

        public string installedAppIds = string.Empty; // 已安装的应用id

        public string networkAddress = string.Empty; //wifi Mac地址

        /// <summary>
        /// Maps each field to a snake_case key; for example, currentAppLocation is sent as
        /// current_app_locale. Every value is a string and stays empty unless set beforehand.
        /// </summary>
        public string GetJsonString()
        {
            return Json.Serialize(new Dictionary<string, string>
                {
                    {"platform",platform},
                    {"device_id",deviceId},
                    {"os_name",osName},
                    {"os_language",osLanguage},
                    {"current_app_id",currentAppId},
                    {"current_app_version",currentAppVersion},
                    {"current_app_locale",currentAppLocation},
                    {"installed_app_ids",installedAppIds},
                    {"network_address",networkAddress}
                }).ToString();
        }
    }
}
