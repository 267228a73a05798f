/*
 * Tracks when time-limited purchased items run out and, once the earliest one has, reloads item
 * purchase state. InitManager scans the configured item list and keeps the smallest remaining time
 * in _cutdownTime. Update checks elapsed CPU-clock time against that value each frame. A
 * table-view refresh notification re-runs the scan one second later through the Reload coroutine.
 * A _cutdownTime of -1 means no countdown is pending.
 */
using System.Collections;
using System.Collections.Generic;
using DORVARA.Payment;
using UnityEngine;

namespace DORVARA
{
    public class ItemExpireManager : MonoBehaviour
    {
        /// <summary>
        /// Remaining time until the earliest time-limited item expires, counted from _prevCUPTime;
        /// a negative value turns the check in Update off.
        /// </summary>
        private long _cutdownTime = -1;
        private long _giftPackCutdown;
        private List<ItemInfo> _itemInfos;
        /// <summary>
        /// CPU-clock reading taken at the last expiry handling; it starts at zero, so the first
        /// countdown is compared against the raw clock reading.
        /// </summary>
        private long _prevCUPTime;

        private ItemStatusMannager _ism
        {
            get { return ItemStatusMannager.Instance; }
        }

        private ItemConfigSwitchPlatform _icsp
        {
            get { return ItemConfigSwitchPlatform.Instance; }
        }

        private void Start()
        {
            NotificationCenter.DefaultCenter.AddObserver(this, ItemStatusMannager.NOTIFICATION_TABLE_VIEW_REFLESH);
            InitManager();
        }

        private void Update()
        {
            var curcputime = DORVARAAbsoluteTime.Instance.CurrentCUPTime();
            // Elapsed time since the last expiry is compared with the countdown, e.g. _prevCUPTime
            // 100, clock 1700 and countdown 1600 fires.
            var tempCUPTime = curcputime - _prevCUPTime;
            if (tempCUPTime >= _cutdownTime && _cutdownTime >= 0)
            {
                // Reset before InitManager because InitManager only ever lowers _cutdownTime, so a
                // stale value would otherwise survive the rescan.
                _cutdownTime = -1;
                _ism.LoadItemBuyIdentifier();
                InitManager();
                _prevCUPTime = curcputime;
            }
        }

        private void InitManager()
        {
            long curTime = DORVARAAbsoluteTime.Instance.CurrentCUPTime();
            // Expire time of the gift pack item, used for every time-limited item when offline pay
            // is on and gift packs were bought.
            _giftPackCutdown = _ism.GetItemExpireTime(_icsp.ItemIds.ItemId5);
            _itemInfos = _icsp.ItemIds.GetItemInfo();
            if (_itemInfos.Count > 0)
            {
                var isFlag = false;
                foreach (var info in _itemInfos)
                {
                    if (info.IsTimeAstrict)
                    {
                        // Offline pay with gift packs bought uses the gift pack's time; online pay
                        // with gift packs keeps -1 so the item is skipped; otherwise the item's
                        // own expire time is read.
                        var expireTime = -1L;
                        if (Config.shareInstance.UseOfflineUniyPay && _ism.IsBuyAddGiftPacks)
                        {
                            expireTime = _giftPackCutdown;
                        }
                        else if (!Config.shareInstance.UseOfflineUniyPay && _ism.IsBuyAddGiftPacks)
                        {
                            expireTime = -1;
                        }
                        else
                        {
                            expireTime = ItemStatusMannager.Instance.GetItemExpireTime(info.ItemId);
                        }

                        if (expireTime > 0)
                        {
                            // Remaining time is the limit minus the expire time, and the loop
                            // keeps the minimum: limits 3600 and 1800 with times 600 and 200 give
                            // 3000 and 1600, so _cutdownTime becomes 1600 unless an earlier
                            // smaller value is still held.
                            var tempCutTime = info.AstrictTime - expireTime;
                            if (_cutdownTime < 0)
                            {
                                _cutdownTime = tempCutTime;
                            }
                            if (_cutdownTime > tempCutTime)
                            {
                                _cutdownTime = tempCutTime;
                            }
                            isFlag = true;
                        }
                    }
                }
                // No time-limited item had a positive expire time, so the countdown is turned off;
                // an empty item list leaves _cutdownTime unchanged.
                if (!isFlag)
                {
                    _cutdownTime = -1;
                }
            }
        }

        /// <summary>
        /// Callback for the refresh notification registered in Start; it starts Reload by name, so
        /// Reload must stay a coroutine on this component.
        /// </summary>
        public void HandleTableViewReflesh()
        {
            StartCoroutine("Reload");
        }

        public IEnumerator Reload()
        {
            yield return new WaitForSeconds(1f);
            InitManager();
        }
    }
}
