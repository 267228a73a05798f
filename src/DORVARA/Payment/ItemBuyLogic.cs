using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace DORVARA.Payment
{
    /// <summary>
    /// What buying an item does, and how its shop row looks. The base records the purchase; the
    /// ItemNLogic subclasses add the item's own effect.
    /// </summary>
    public class ItemBuyLogic
    {
        private const int SECONDS_PER_DAY = 24 * 3600;

        private ShopCellModel _cell;

        public ItemBuyLogic()
        {
        }

        /// <summary>
        /// The item this logic is for; set by ItemFactory and by each purchase.
        /// </summary>
        public ItemInfo Info { get; set; }

        public ShopCellModel Cell
        {
            get { return _cell; }
        }

        /// <summary>
        /// Saves the purchase in ObscuredUserDefaults under the item id, where
        /// ItemStatusMannager.GetItemExpireTime reads it: the item's buy mark and the purchase time
        /// on both clocks, e.g. {"is_allready_buy":"...","expire_system_time":1700000000,
        /// "expire_CUP_time":5400}. A new purchase replaces the old one, so it restarts the time
        /// limit.
        /// </summary>
        public virtual void BuyItemWithItemInfo(ItemInfo itemInfo)
        {
            Info = itemInfo;
            DORVARAAbsoluteTime at = DORVARAAbsoluteTime.Instance;
            Dictionary<string, object> record = new Dictionary<string, object>();
            record["is_allready_buy"] = itemInfo.BuyIdentifier;
            record["expire_system_time"] = at.GetTimeStamp(true);
            record["expire_CUP_time"] = at.CurrentCUPTime();

            ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
            userDefault.SetString(itemInfo.ItemId, Json.Serialize(record));
            userDefault.Synchronize();
            Debug.Log(itemInfo.ItemId + ": bought");
        }

        /// <summary>
        /// Keeps the cell and fills it: the title, the description, and the buy state.
        /// </summary>
        public virtual void CellRender(ShopCellModel cellInfo)
        {
            _cell = cellInfo;
            if (Info != null)
            {
                cellInfo.NameLabel.text = Info.ItemBaseInfo.Title;
            }
            CellDescRender();
            if (Info != null && ItemStatusMannager.Instance.IsbuyWithItemId(Info.ItemId))
            {
                ShowBuyState(true);
            }
            else
            {
                NotBoughtItemStatus();
            }
        }

        /// <summary>
        /// Writes how long the item lasts: the time left of a bought time-limited item, else its
        /// time limit, or that it lasts for ever.
        /// </summary>
        public virtual void CellDescRender()
        {
            if (_cell == null || Info == null)
            {
                return;
            }
            if (Info.IsTimeAstrict)
            {
                long passTime = ItemStatusMannager.Instance.GetItemExpireTime(Info.ItemId);
                if (passTime >= 0)
                {
                    long leftTime = Info.AstrictTime - passTime;
                    _cell.DictLabel.text = "  剩余 " + (leftTime / SECONDS_PER_DAY) + " 天 " + (leftTime % SECONDS_PER_DAY / 3600) + " 小时";
                }
                else
                {
                    _cell.DictLabel.text = "  有效期 " + (Info.AstrictTime / SECONDS_PER_DAY) + " 天";
                }
            }
            else
            {
                _cell.DictLabel.text = "  永久有效";
            }
        }

        /// <summary>
        /// Shows the cell as one that can be bought.
        /// </summary>
        protected void NotBoughtItemStatus()
        {
            ShowBuyState(false);
        }

        /// <summary>
        /// A bought cell is greyed and takes no taps; a cell that can be bought is lit and tappable.
        /// </summary>
        private void ShowBuyState(bool bought)
        {
            if (_cell == null)
            {
                return;
            }
            _cell.CellBg.color = bought ? Color.gray : Color.white;
            BoxCollider boxCollider = _cell.CellObject.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = !bought;
            }
        }
    }
}
