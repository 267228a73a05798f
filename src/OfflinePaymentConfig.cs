/*
 * Builds the offline item table once, in the constructor, and GetItemInfo hands out that same
 * list; ItemFactory finds an item's ItemInfo in it by ItemId.
 */
using System.Collections.Generic;
using DORVARA.Payment;

/// <summary>
/// The item table of the offline (carrier) payment. Items 1 to 5 last seven days from their
/// purchase; the revive pills are kept until used.
/// </summary>
public class OfflinePaymentConfig : IItemIds
{
    /// <summary>
    /// 604800 seconds, 7 × 24 × 3600; before purchase ItemBuyLogic shows it as "有效期 7 天".
    /// </summary>
    private const int SEVEN_DAYS = 7 * 24 * 3600;

    private List<ItemInfo> _itemInfos;

    public OfflinePaymentConfig()
    {
        _itemInfos = new List<ItemInfo>();
        // The ids come from the properties below, which return constants, so they are ready while
        // the constructor runs.
        _itemInfos.Add(new ItemInfo(ItemId1, "offline_buy_range_minish", true, SEVEN_DAYS, new ItemBaseInfo("缩小落点范围", 1)));
        _itemInfos.Add(new ItemInfo(ItemId2, "offline_buy_add_two_life", true, SEVEN_DAYS, new ItemBaseInfo("增加两条生命", 1)));
        _itemInfos.Add(new ItemInfo(ItemId3, "offline_buy_combo_continuous", true, SEVEN_DAYS, new ItemBaseInfo("延长连击时间", 1)));
        _itemInfos.Add(new ItemInfo(ItemId4, "offline_buy_unlock_stage", true, SEVEN_DAYS, new ItemBaseInfo("解锁所有关卡", 1)));
        _itemInfos.Add(new ItemInfo(ItemId5, "offline_buy_gift_packs", true, SEVEN_DAYS, new ItemBaseInfo("炸弹礼包", 1)));
        // Not time-limited, so its AstrictTime of 0 is not read and the row shows 永久有效.
        _itemInfos.Add(new ItemInfo(ItemId6, "offline_buy_reborn_pills", false, 0, new ItemBaseInfo("复活药丸", 1)));
    }

    public string ItemId1 { get { return "offline_range_minish"; } }
    public string ItemId2 { get { return "offline_add_two_life"; } }
    public string ItemId3 { get { return "offline_combo_continuous"; } }
    public string ItemId4 { get { return "offline_unlock_stage"; } }
    public string ItemId5 { get { return "offline_gift_packs"; } }
    public string ItemId6 { get { return "offline_reborn_pills"; } }

    public List<ItemInfo> GetItemInfo()
    {
        // Returns the stored list, not a copy, so a change made by one caller is seen by all
        // others.
        return _itemInfos;
    }
}
