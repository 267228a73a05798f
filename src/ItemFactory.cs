using System;
using DORVARA.Payment;

/// <summary>
/// Makes the buy logic of an item of the current item table: ItemId1 gives Item1Logic, and so on
/// up to ItemId6.
/// </summary>
public class ItemFactory
{
    public ItemBuyLogic CreateItemBuyLogic(string itemId)
    {
        IItemIds ids = ItemConfigSwitchPlatform.Instance.ItemIds;
        ItemBuyLogic logic;
        if (itemId == ids.ItemId1)
        {
            logic = new Item1Logic();
        }
        else if (itemId == ids.ItemId2)
        {
            logic = new Item2Logic();
        }
        else if (itemId == ids.ItemId3)
        {
            logic = new Item3Logic();
        }
        else if (itemId == ids.ItemId4)
        {
            logic = new Item4Logic();
        }
        else if (itemId == ids.ItemId5)
        {
            logic = new Item5Logic();
        }
        else if (itemId == ids.ItemId6)
        {
            logic = new Item6Logic();
        }
        else
        {
            throw new ArgumentException("no buy logic for item " + itemId);
        }
        logic.Info = ids.GetItemInfo().Find(info => info.ItemId == itemId);
        return logic;
    }
}
