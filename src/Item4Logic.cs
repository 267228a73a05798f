/*
 * Purchase logic for item 4. After the base purchase it unlocks every chapter through the global
 * game manager. Its shop cell is rendered by the base class, and the description step is left
 * empty.
 */
using DORVARA.Payment;
using UnityEngine;

public class Item4Logic : ItemBuyLogic
{
    private static string itemId{get { return   ItemConfigSwitchPlatform.Instance.ItemIds.ItemId4;}}


    #region implemented abstract members of ItemBuyLogic


    public Item4Logic()
        : base()
    {
        
    }

    public override void BuyItemWithItemInfo(ItemInfo itemInfo)
    {
        if (itemInfo != null)
        {
            // The base purchase runs first, and chapters are unlocked only when a non-null info
            // was given.
            base.BuyItemWithItemInfo(itemInfo);

            //游戏管理器中解锁所有关卡
            GlobalGameManager.Instance.SetAllChapterUnlock();
            Debug.Log(" all chapter unloak succes ");
        }
        else
        {
            Debug.Log(" ItemInfo is null, buy Item4 failed ");
        }
        
        
    }
    
    public override void CellRender(ShopCellModel cellInfo)
    {
        if (cellInfo != null)
        {
            base.CellRender(cellInfo);
        }
        else
        {
            Debug.Log(" cellInfo is null, cell render failed ");
        }    
        
        
    }

    /// <summary>
    /// Overridden as a no-op, so no description text is written for this cell.
    /// </summary>
    public override void CellDescRender()
    {
        return;
    }

    #endregion
}
