/*
 * Works out how much of a timed item's limit is left, using the shared item status manager and the
 * platform item config. GetBufferInfos is a virtual hook whose base version returns null, so
 * callers must handle a null array.
 */
using UnityEngine;

public class BufferConfig
{
    private long _giftPackCutdown;

    public BufferConfig()
    {
        
    }

    public ItemStatusMannager Ism
    {
        get { return ItemStatusMannager.Instance; }
    }

    public ItemConfigSwitchPlatform Icsp
    {
        get { return ItemConfigSwitchPlatform.Instance;}
    }

    public virtual BufferInfo[] GetBufferInfos(GameObject[] BufferObj)
    {
        return null;
    }
    /// <summary>
    /// Returns AstrictTime minus the elapsed time, or -1 when the item is not in the cache or no
    /// positive elapsed time is found. For example, a limit of 3600 with 600 elapsed gives 3000.
    /// </summary>
    public long InitCutdown(string ItemId)
    {
        long expireTime = -1;
        if (Ism.ItemInfoCache.ContainsKey(ItemId))
        {

            long juetTime = 0;
          DORVARA.Payment.ItemInfo itemInfo;

            //使用offlineUnipay
            if (DORVARA.Config.shareInstance.UseOfflineUniyPay && Ism.IsBuyAddGiftPacks)
            {
                // When the gift pack has been bought on this payment path, the limit comes from
                // ItemId5's info. The cache must hold that id, or the indexer throws.
                juetTime = _giftPackCutdown;
                itemInfo = Ism.ItemInfoCache[Icsp.ItemIds.ItemId5];
            }
            else
            {
                juetTime = ItemStatusMannager.Instance.GetItemExpireTime(ItemId);
                itemInfo = Ism.ItemInfoCache[ItemId];
            }

            // Zero or negative elapsed time, including the -1 "not bought" result, leaves
            // expireTime at -1.
            if (juetTime > 0)
            {
                expireTime = itemInfo.AstrictTime - juetTime;
            }
            
        }
        return expireTime;
    }
}
