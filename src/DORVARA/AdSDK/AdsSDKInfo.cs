/*
 * Collects app and device identity and turns it into a flat string dictionary of request
 * parameters, serialized to JSON with MiniJSON. Device values come from the shared AdSdkUtil
 * instance each time they are read, while app values, installed app ids and the network address
 * are stored here. The dictionary is built lazily on first read. It reflects later changes only
 * when RefreshParameters runs again, except for installed app ids, whose setter also writes into
 * it.
 */
using System.Collections.Generic;
using MiniJSON;


namespace DORVARA.AdSDK
{
    public class AdsSDKInfo
    {
        //当前应用id，版本，区域
        public string CurrentAppId {
            get;
            set;
        }
        public string CurrentAppVersion {
            get;
            set;
        }
        public string CurrentAppLocation {
            get;
            set;
        }


        //广告安装链接前缀
        public string BaseURL {
            get;
            set;
        }

        //广告数据加密key
        public string EncryptKey {
            get;
            set;
        }

        //广告数据请求参数
        public AdRequestParameters RequestParameters {
            get;
            set;
        }

        //os名称，安卓 或者 ios
        public string OsName {
            get {return Util.GetOSName();}
        }

        private string _appIdString;
        //当前应用已经安装应用id
        public string AppIdString {
            // Never returns null: null or empty reads as an empty string.
            get { return string.IsNullOrEmpty(_appIdString) ? string.Empty : _appIdString; }
            set {
                // Reading Parameters here first builds the dictionary if needed, and that
                // dictionary already holds this key, so the value is stored. Only a dictionary
                // assigned through the setter without the key makes the value fall back to empty.
                if (Parameters.ContainsKey ("installed_app_ids")) {
                    Parameters ["installed_app_ids"] = value;
                    _appIdString = value;
                } else {
                    _appIdString = string.Empty;
                }
            }
        }
        private string _networkAddress;
        //当前设备ip地址
        public string NetworkAddress {

            get { return string.IsNullOrEmpty(_networkAddress) ? string.Empty : _networkAddress; }
            set {
                // Not copied into Parameters; it takes effect on the next RefreshParameters.
                _networkAddress = value;
            }
        }

        //os language , (en-US,en-AU,zh-CN,fr-FR....)
        public string OsLanguage {
            get { return Util.GetOSLanguage(); }
        }

        //广告sdk版本 1.6
        public string ADSVersion {
            get { 
                return "1.6"; 
            }
        }

        private string _platform;
        //当前设备系统平台 目前有iOS,Android.
        public string Platform {
            get { return _platform; }
            set { _platform = value; }
        }


        //当前设备id
        public string DeviceId {
            get { return Util.GetDeviceId(); }
        }

        //私有变量
        private Dictionary<string, string> _parameters;
        private AdSdkUtil Util{
			get{ return AdSdkUtil.GetShareInstance ();}
        }
		
        //当前设备系统参数组
        public Dictionary<string, string> Parameters {
            get {
                // The first read builds the dictionary from the current property values.
                if (_parameters == null) {
                    RefreshParameters();
                }
                return _parameters;
            }
            set {
                _parameters = value;
            }
        }

        public string ParametersToString {
            get {
                string requestParamsString = string.Empty;
                // An empty dictionary yields an empty string instead of being serialized.
                if (Parameters.Count > 0) {
                    requestParamsString = Json.Serialize(this.Parameters).ToString();
                }
                return requestParamsString;
            }
        }

        //刷新参数内数据
        public Dictionary<string, string> RefreshParameters() {

            // Replaces the dictionary rather than updating it, so entries added from outside since
            // the last refresh are lost; each value is read fresh from its property.
            _parameters = new Dictionary<string, string>();
            _parameters.Add("platform", Platform);
            _parameters.Add("device_id", DeviceId);
            _parameters.Add("os_name", OsName);
            _parameters.Add("os_language", OsLanguage);

            _parameters.Add("current_app_id", CurrentAppId);
            _parameters.Add("current_app_version", CurrentAppVersion);
            _parameters.Add("current_app_locale", CurrentAppLocation);

            _parameters.Add("installed_app_ids", AppIdString);
            _parameters.Add("network_address", NetworkAddress);
            return _parameters;
        }
    }
}
