/*
 * Holds the current app's id, version and location as public fields, all set together through the
 * constructor with no checks on their values.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using MiniJSON;

namespace DORVARA.AdSDK
{
	public class AppInfo
	{
		//当前应用id
		public string currentAppId;

		//当前应用版本
		public string currentAppVersion ;

		// 当前应用区域
		public string currentAppLocation;

		public AppInfo( string id, string version, string location )
		{
			this.currentAppId = id ;
			this.currentAppVersion = version;
			this.currentAppLocation = location;
		}

	}
}
