/*
 * Purchase logic for the gift pack. Besides the base purchase, it reports the purchase to
 * achievement checking, replays item 4's purchase to unlock all chapters, grants 25 reborn pills
 * and refills power. The constructor builds two parallel lists that pair each bundled ItemBuyLogic
 * with the ItemInfo it is bought with. The shop cell is drawn taller, with its own background and
 * without icon or labels.
 */
using System.Collections.Generic;
using DORVARA.Payment;
using UnityEngine;
using System.Collections;

public class Item5Logic : ItemBuyLogic
{
    /// <summary>
    /// Entry i of this list is bought with entry i of _otherItemInfo, so both lists must be filled
    /// in the same order.
    /// </summary>
    private List<ItemBuyLogic> _otherItemBuyLogic;
    private List<ItemInfo> _otherItemInfo;

    #region implemented abstract members of ItemBuyLogic

    public Item5Logic()
        : base()
    {
        _otherItemBuyLogic = new List<ItemBuyLogic>();
        //添加其他道具控制
        _otherItemBuyLogic.Add(new Item4Logic()); //解锁所有关卡

        IDictionary<string, ItemInfo> tmpTableInfo = ItemStatusMannager.Instance.ItemInfoCache;

        // Reading the cache here can trigger ItemStatusMannager's static setup. A missing ItemId4
        // entry throws and fails construction.
        ItemInfo item4Info = tmpTableInfo [ItemConfigSwitchPlatform.Instance.ItemIds.ItemId4];

        _otherItemInfo = new List<ItemInfo>();
        _otherItemInfo.Add(item4Info);

    }

    public override void BuyItemWithItemInfo (ItemInfo itemInfo)
    {
        if (itemInfo != null) {
            base.BuyItemWithItemInfo (itemInfo);

            //炸弹礼包每天限购 1 天, 购买关闭 大礼包功能
            var tmpArgs = new BuyBigPresentEventArgs (true);
            ArrayList args = new ArrayList ();
            args.Add (tmpArgs);
            // The event is wrapped in an ArrayList because AchievementCheck takes its arguments as
            // a list.
            ChapterManager.GetInstance ().AchievementCheck (args);

            if (_otherItemBuyLogic != null && _otherItemInfo != null) {
                for (int i = 0; i < _otherItemBuyLogic.Count; i++) {
                    ItemBuyLogic iBuyLogic = _otherItemBuyLogic [i];
                    iBuyLogic.BuyItemWithItemInfo (_otherItemInfo [i]);
                }
                // The 25 pills are granted only when both lists exist, and they are saved straight
                // away.
                GlobalGameManager.Instance.RebornPillCount += 25;
                GlobalGameManager.Instance.SavePillCount();

            }
            // RepPower refills only when IsInfinitePower holds. ItemStatusMannager.BuyItem
            // refreshes the purchase flags only after this method returns, but
            // PowerManager.IsRemovePower returning true already makes that property true.
            PowerManager.Instance.RepPower ();
        } else {
            Debug.Log (" ItemInfo is null, buy Item5 failed "); 
        }
    }
    
    public override void CellRender(ShopCellModel cellInfo)
    {
        if (cellInfo != null)
        {
            base.CellRender(cellInfo);     

            //增大高度
            UIWidget widget = cellInfo.CellObject.GetComponent<UIWidget>();
            widget.height = 186;
            //重置高度
            BoxCollider boxCollider = cellInfo.CellObject.GetComponent<BoxCollider>();
            // The collider keeps its width and takes the new widget height of 186, so the
            // clickable area matches the taller cell.
            Vector3 tmpVectorz = new Vector3(boxCollider.size.x, widget.height, 1);
            boxCollider.size = tmpVectorz;
            //设置背景
            cellInfo.CellBg.spriteName = "gift_bg";
            cellInfo.CellBg.MakePixelPerfect();

            cellInfo.Icon.gameObject.SetActive(false);
            cellInfo.NameLabel.gameObject.SetActive(false);
            cellInfo.DictLabel.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log(" cellInfo is null, cell render failed ");
        }    
        
        
    }
    
    public override void CellDescRender()
    {
        return;
    }
    
    #endregion
}
