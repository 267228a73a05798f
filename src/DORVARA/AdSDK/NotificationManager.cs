/*
 * Exposes two public static, non-readonly strings used as notification names for showing and
 * closing a screen ad.
 */
using UnityEngine;

namespace DORVARA.AdSDK
{
	public class NotificationManager
	{	
		public NotificationManager ()
		{
		}


		public static string Notification_ShowTableScreenAd = "ShowTableScreenAd";

		public static string Notification_CloseTableScreen = "NotofocationCloseTableScreen";

	}
}
