/*
 * Purchase logic for reborn pills. A purchase adds the item's configured amount to the global pill
 * count and saves it, and the cell description shows the current count.
 */
using DORVARA.Payment;
using UnityEngine;

public class Item6Logic : ItemBuyLogic
{
    private static string itemId{get { return   ItemConfigSwitchPlatform.Instance.ItemIds.ItemId6;}}
    #region implemented abstract members of ItemBuyLogic

    public Item6Logic()
        : base()
    {
        
    }

    public override void BuyItemWithItemInfo(ItemInfo itemInfo)
    {
        if (itemInfo != null)
        {
            base.BuyItemWithItemInfo(itemInfo);
            GlobalGameManager gm = GlobalGameManager.Instance;
            // The grant comes from the purchased item's ItemBaseInfo.Amount. For example, an
            // amount of 5 raises 10 pills to 15.
            gm.RebornPillCount += itemInfo.ItemBaseInfo.Amount;
            gm.SavePillCount();
        }
        else
        {
            Debug.Log(" ItemInfo is null, buy Item6 failed ");
        }
        
        
    }
    
    public override void CellRender(ShopCellModel cellInfo)
    {
        if (cellInfo != null)
        {
            base.CellRender(cellInfo);
            // Runs after the base render, so the cell state it sets is applied last.
            NotBoughtItemStatus();
        }
        else
        {
            Debug.Log(" cellInfo is null, cell render failed ");
        }    
        
        
    }
    
    public override void CellDescRender()
    {
        // Does nothing when Cell is null.
        if (this.Cell != null)
        {
            GlobalGameManager gm = GlobalGameManager.Instance;
            Cell.DictLabel.text = "  已拥有 " + gm.RebornPillCount + " 个";
        }
    }
    #endregion
}
