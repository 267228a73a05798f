/*
 * Provides static entry points for remote notifications and a hidden MonoBehaviour that collects
 * token callbacks. AddCallBack creates its list on first use and appends to it. SuccessCallBack
 * passes one token to every queued callback in order and then empties the list, so each callback
 * fires at most once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace DORVARA
{
    public class RemoteNotificationServices
    {
        static RemoteNotificationServicesObject monoObj;
        private class RemoteNotificationServicesObject : MonoBehaviour
        {
            List<Action<string>> successCallBackList;

            float delta = 0;

            float interval = 0.5f;
            void Update()
            {
                
            }

            void SuccessCallBack(string token)
            {
                // This assumes AddCallBack ran first; before that the list is null.
                foreach (var item in successCallBackList)
                {
                    item(token);
                }
                successCallBackList.Clear();
            }

            public void AddCallBack(Action<string> callBack)
            {
                if (successCallBackList == null)
                {
                    successCallBackList = new List<Action<string>>();
                }
                successCallBackList.Add(callBack);
            }
        }

        public static void RegisterRemoteNotification()
        {
        }


        public static void GetDeviceToken(Action<string> addSuccess)
        {
        }

        public static void ClearRemoteNotifications()
        {

        }

        public static void UnregisterForRemoteNotifications()
        {

        }
    }
}
