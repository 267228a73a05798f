using UnityEngine;
using System;

public class MessagePushController : MonoBehaviour
{
	public static void NotificationMessage (string message, int hour, bool isRepeatDay)
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		DateTime time = new DateTime (year, month, day, hour, 0, 0);
		NotificationMessage (message, time, isRepeatDay);
	}

	public static void NotificationMessage (string message, DateTime newDate, bool isRepeatDay)
	{
		if (newDate > DateTime.Now) {
			#if UNITY_ANDROID
			if (Application.platform != RuntimePlatform.OSXEditor) {
				AndroidJavaClass notification = new AndroidJavaClass ("com.renlaro.notification.NotificationService");
				try {
					notification.CallStatic ("addNotificationSinceNow", DORVARA.Config.ProductName, message, (int)(newDate - DateTime.Now).TotalSeconds, isRepeatDay);
				} catch (Exception ex) {
					Debug.LogWarning ("call android native notification failed:" + ex.ToString ());
				}
			}
			#endif
		}
	}
	
	void Awake ()
	{
		CleanNotification ();
	}
	
	void OnApplicationPause (bool paused)
	{
		
		if (paused) {
			DateTime now = DateTime.Now;
			DateTime notificationTime = new DateTime (now.Year, now.Month, now.Day, 9, 0, 0);
			notificationTime = notificationTime.AddDays (1);
			DateTime day2 = notificationTime.AddDays (2);
			DateTime day4 = notificationTime.AddDays (4);
			DateTime day6 = notificationTime.AddDays (6);
			NotificationMessage (MessageShare.GetPushMessage (0), notificationTime, false);
			notificationTime = notificationTime.AddHours (4);
			NotificationMessage (MessageShare.GetPushMessage (1), notificationTime, false);
			notificationTime = notificationTime.AddHours (7);
			NotificationMessage (MessageShare.GetPushMessage (2), notificationTime, false);
			NotificationMessage (MessageShare.GetPushMessage (3), day2, false);
			day2 = day2.AddHours (4);
			NotificationMessage (MessageShare.GetPushMessage (4), day2, false);
			day2 = day2.AddHours (7);
			NotificationMessage (MessageShare.GetPushMessage (5), day2, false);
			NotificationMessage (MessageShare.GetPushMessage (6), day4, false);
			day4 = day4.AddHours (4);
			NotificationMessage (MessageShare.GetPushMessage (4), day4, false);
			day4 = day4.AddHours (7);
			NotificationMessage (MessageShare.GetPushMessage (5), day4, false);
			NotificationMessage (MessageShare.GetPushMessage (3), day6, false);
			day6 = day6.AddHours (4);
			NotificationMessage (MessageShare.GetPushMessage (4), day6, false);
			day6 = day6.AddHours (7);
			NotificationMessage (MessageShare.GetPushMessage (5), day6, false);
		} else {
			CleanNotification ();
		}
	}

	void CleanNotification ()
	{
		Debug.Log ("clean local notifications");
		#if UNITY_ANDROID
		if (Application.platform != RuntimePlatform.OSXEditor) {
			AndroidJavaClass notification = new AndroidJavaClass ("com.renlaro.notification.NotificationService");
			try {
				notification.CallStatic ("cancelAll");
			} catch (Exception ex) {
				Debug.LogWarning ("cancel android native notification failed:" + ex.ToString ());
			}
		}
		#endif
	}
}
