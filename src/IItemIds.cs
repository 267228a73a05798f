using System.Collections.Generic;
using DORVARA.Payment;

/// <summary>
/// The shop's item table for one kind of payment. Items: 1 smaller landing range, 2 two more lives,
/// 3 longer combo, 4 all chapters unlocked, 5 gift pack (items 1 to 4 and 25 pills), 6 revive pills.
/// </summary>
public interface IItemIds
{
    string ItemId1 { get; }
    string ItemId2 { get; }
    string ItemId3 { get; }
    string ItemId4 { get; }
    string ItemId5 { get; }
    string ItemId6 { get; }

    List<ItemInfo> GetItemInfo();
}
