/*
 * Purchase and shop-cell logic for item 2. Both overrides guard against null and otherwise defer
 * entirely to ItemBuyLogic.
 */
using DORVARA.Payment;
using UnityEngine;

public class Item2Logic : ItemBuyLogic
{

    #region implemented abstract members of ItemBuyLogic

    public Item2Logic()
        : base()
    {
        
    }

    public override void BuyItemWithItemInfo(ItemInfo itemInfo)
    {
        
        // On null, the base purchase is skipped and only a log line is written.
        if (itemInfo != null)
        {
            base.BuyItemWithItemInfo(itemInfo);
            
        }
        else
        {
            Debug.Log(" ItemInfo is null, buy Item2 failed ");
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
    #endregion
}
