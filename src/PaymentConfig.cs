/*
 * Builds the online item table once, in the constructor; GetItemInfo returns that same list, in
 * which ItemFactory looks an item up by ItemId.
 */
using System.Collections.Generic;
using DORVARA.Payment;

/// <summary>
/// The item table of the online payment. Every item is kept for ever; the revive pills until
/// used.
/// </summary>
public class PaymentConfig : IItemIds
{
    private List<ItemInfo> _itemInfos;

    public PaymentConfig()
    {
        _itemInfos = new List<ItemInfo>();
        // Every item has IsTimeAstrict false and AstrictTime 0, so CellDescRender shows 永久有效 and
        // reads no time left.
        _itemInfos.Add(new ItemInfo(ItemId1, "buy_range_minish", false, 0, new ItemBaseInfo("缩小落点范围", 1)));
        _itemInfos.Add(new ItemInfo(ItemId2, "buy_add_two_life", false, 0, new ItemBaseInfo("增加两条生命", 1)));
        _itemInfos.Add(new ItemInfo(ItemId3, "buy_combo_continuous", false, 0, new ItemBaseInfo("延长连击时间", 1)));
        _itemInfos.Add(new ItemInfo(ItemId4, "buy_unlock_stage", false, 0, new ItemBaseInfo("解锁所有关卡", 1)));
        _itemInfos.Add(new ItemInfo(ItemId5, "buy_gift_packs", false, 0, new ItemBaseInfo("炸弹礼包", 1)));
        _itemInfos.Add(new ItemInfo(ItemId6, "buy_reborn_pills", false, 0, new ItemBaseInfo("复活药丸", 1)));
    }

    /// <summary>
    /// These ids lack the offline_ prefix of OfflinePaymentConfig, so the records ItemBuyLogic
    /// saves under one table's ids use different keys from the other's.
    /// </summary>
    public string ItemId1 { get { return "range_minish"; } }
    public string ItemId2 { get { return "add_two_life"; } }
    public string ItemId3 { get { return "combo_continuous"; } }
    public string ItemId4 { get { return "unlock_stage"; } }
    public string ItemId5 { get { return "gift_packs"; } }
    public string ItemId6 { get { return "reborn_pills"; } }

    /// <summary>
    /// Returns the stored list itself, not a copy.
    /// </summary>
    public List<ItemInfo> GetItemInfo()
    {
        return _itemInfos;
    }
}
