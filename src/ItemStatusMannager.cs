/*
 * Tracks which in-app items the player owns and carries out purchases. The static constructor
 * creates the single instance, derives the bought flags from obscured stored records, caches every
 * configured ItemInfo by ItemId and creates a persistent ItemExpireManager object. BuyItem(string)
 * looks up the cache, and BuyItem(ItemInfo) lets the platform factory's ItemBuyLogic apply the
 * purchase before the flags are derived again. A stored record counts as bought only when its
 * marker equals the item's BuyIdentifier and, for timed items, when its elapsed time is still
 * under the limit. Owning item 5 turns every other flag on.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;
using DORVARA;
using DORVARA.Payment;

/// <summary>
/// Item status mannager.  
/// </summary>

#pragma  warning disable 0618

public class ItemStatusMannager
{
    private static ItemStatusMannager _instance;

    public static string NOTIFICATION_TABLE_VIEW_REFLESH = "HandleTableViewReflesh";
    public static string NOTIFICATION_BUY_ITEM_TIP = "HandleShowBuyItemTip";
    
    /// <summary>
    /// Filled once in the static constructor, with ItemIds as keys and the configured ItemInfo as
    /// values.
    /// </summary>
    private IDictionary<string, ItemInfo> itemInfoCache;
    
    private IItemIds _pc;
    
    /// <summary>
    /// LoadItemBuyIdentifier recomputes these flags; each one reads true when its own item is
    /// bought or when item 5 is.
    /// </summary>
    private bool _isBuyAddTwoLife = false;
    private bool _isBuyRangeMinish = false;
    private bool _isBuyComboContinuous = false;
    private bool _isBuyUnlockStage = false;
    private bool _isBuyAddGiftPacks = false;
    private bool _isHaveRestoreItem = false;



    public ItemStatusMannager()
    {
    }

    static ItemStatusMannager()
    {
        _instance = new ItemStatusMannager();
 
        // Runs before _pc and the cache are set. This order works because the check path reaches
        // FindItemInfo, which reads the config through paymentConfig's lazy getter rather than the
        // cache.
        _instance.LoadItemBuyIdentifier();

        _instance._pc = ItemConfigSwitchPlatform.Instance.ItemIds;
        _instance.itemInfoCache = new Dictionary<string, ItemInfo>();
        var itemInfoList = _instance.paymentConfig.GetItemInfo();
 
        int totalIndex = itemInfoList.Count;
        if (totalIndex > 0)
        {
            foreach (var item in itemInfoList)
            {     
                // Dictionary.Add throws on a repeated ItemId, which would abort the static
                // constructor.
                _instance.itemInfoCache.Add(item.ItemId, item);
            }

        }


        // The object is kept across scene loads, so the ItemExpireManager component it hosts
        // survives scene changes.
        var ieObject = new GameObject("ItemExpireManager");
        ieObject.AddComponent <ItemExpireManager>();
        GameObject.DontDestroyOnLoad(ieObject);
    }


    public IDictionary<string, ItemInfo> ItemInfoCache
    {
        get { return itemInfoCache; }
    }

    #region Properties

    public static ItemStatusMannager Instance
    {
        get
        {
            if( _instance == null )
            {
                Debug.LogError(" ItemStatusMannager uninitialized , Please first initialization ItemStatusMannager " );
            }
                
            return _instance;
        }
    }

    /// <summary>
    /// Fetches the platform item config on first use while _pc is still null, as it is during the
    /// static constructor's first flag load.
    /// </summary>
    private IItemIds paymentConfig 
    {
        get
        {
            if( _pc == null )
            {
                _pc = ItemConfigSwitchPlatform.Instance.ItemIds;
            }
            return _pc;
        }
    }

    private UserDefaults UserDefault {
        get { return UserDefaults.DefaultInstance(); }
    }

    #region can DORVARA

    public bool IsBuyAddTwoLife {
        get { return _isBuyAddTwoLife; }
    }
    
    public bool IsBuyRangeMinish {
        get { return _isBuyRangeMinish; }
    }
    
    public bool IsBuyComboContinuous {
        get { return _isBuyComboContinuous; }
    }
    
    public bool IsBuyAddUnlockStage {
        get { return _isBuyUnlockStage; }
    }

    public bool IsBuyAddGiftPacks {
        get { return _isBuyAddGiftPacks; }
    }

    #endregion

    /// <summary>
    /// 是否去广告
    /// </summary>
    public bool IsWipeOffAds {
        get {
            // True as soon as any one of the five items counts as bought.
            return _isBuyAddTwoLife || _isBuyRangeMinish || _isBuyComboContinuous || _isBuyUnlockStage || _isBuyAddGiftPacks;
        }
    }

    /// <summary>
    /// 永久体力(建议只在ItemStatusMannager和GameScene中调用该属性)
    /// </summary>
    public bool IsInfinitePower {
        get {
            // PowerManager.IsRemovePower returns true unconditionally, so this property is true
            // whatever the purchase flags say.
            if (PowerManager.Instance.IsRemovePower) {
                return true;
            }
            return _isBuyAddGiftPacks;
        }
    }

    public bool IsHaveRestoreItem {
        get { return _isHaveRestoreItem;}
        set { _isHaveRestoreItem = value;}
    }


    #endregion

    public ObscuredUserDefaults ObscuredUserDefault {
        get { return ObscuredUserDefaults.Instance;}
    }

    #region Method


    public void BuyItem(ItemInfo itemInfo)
    {
        //创建buy对象 -> 调用方法buyObj.buyItem()

        ItemFactory bf = ItemConfigSwitchPlatform.Instance.itemBuyLogic;

        // The platform factory chooses the ItemBuyLogic subclass from the item id.
        ItemBuyLogic itemBuy = bf.CreateItemBuyLogic(itemInfo.ItemId);

        itemBuy.BuyItemWithItemInfo(itemInfo);

        // The flags are refreshed only after the purchase logic has run, so that logic still sees
        // the flags from before this purchase.
        LoadItemBuyIdentifier();

    }


    /// <summary>
    /// 根据ItemId购买用户需要购买的内容
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    public void BuyItem(string itemId)
    {
        if (null != itemId)
        {
            // Unknown or null ids are only logged, and nothing is bought.
            if (itemInfoCache.ContainsKey(itemId))
            {            
                ItemInfo itemInfo = itemInfoCache[itemId];
                BuyItem(itemInfo);
            }
            else
            {
                Debug.Log(" itemId is not found "  );
            }
        }
        else
        {
            Debug.Log(" itemId is null " );
        }
    }


    public void LoadItemBuyIdentifier()
    {
        IItemIds pc = ItemConfigSwitchPlatform.Instance.ItemIds;

        // Item 5 is checked first because its flag feeds every other flag. With item 5 bought, all
        // five flags are true even if items 1 to 4 have no records.
        _isBuyAddGiftPacks = CheckBuyStatus(pc.ItemId5);

        _isBuyRangeMinish = _isBuyAddGiftPacks || CheckBuyStatus(pc.ItemId1);

        _isBuyAddTwoLife = _isBuyAddGiftPacks || CheckBuyStatus(pc.ItemId2);

        _isBuyComboContinuous = _isBuyAddGiftPacks || CheckBuyStatus(pc.ItemId3);

        _isBuyUnlockStage = _isBuyAddGiftPacks || CheckBuyStatus(pc.ItemId4);
    }

    /// <summary>
    /// 检测购买状态
    /// </summary>
    public bool CheckBuyStatus(string itemId)
    {
        // Any value from 0 up counts as bought: 1 for items with no time limit, or the elapsed time
        // for timed items still inside their limit.
        long expireTime = GetItemExpireTime(itemId);
        if (expireTime >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 获取内购时效时间
    /// </summary>
    public long GetItemExpireTime(string itemId)
    {
      
        // The record is a JSON object stored under the item id. A missing or empty string means
        // the item was never bought.
        string userDefStr = ObscuredUserDefault.GetString(itemId);

        if (string.IsNullOrEmpty(userDefStr))
        {
            Debug.Log(itemId + ": not buy ");
            return -1;
        }
        
        Dictionary<string,object> dict = Json.Deserialize(userDefStr) as Dictionary<string,object>;
        ItemInfo itemInfo = FindItemInfo(itemId);
        
        if (null == dict)
        {
            Debug.Log(itemId + ": not buy ");
            return -1;
        }
        
        if (null == itemInfo)
        {
            Debug.Log(itemId + ": not buy ");
            return -1;
        }
        
        // The stored marker must equal the item's BuyIdentifier. A record whose marker differs, or
        // that has no marker, counts as not bought.
        if (dict.ContainsKey("is_allready_buy") && dict["is_allready_buy"].Equals( itemInfo.BuyIdentifier))
        {
            /**
                如果道具没有时效限制，则直接返回1
            */
            if (false == itemInfo.IsTimeAstrict)
            {
                Debug.Log(itemId + ": already buy ");
                return 1;
            }
            else if (itemInfo.IsTimeAstrict)
            {
                /**
                如果道具有时效限制，则计算道具剩余时间，并返回
            */
                DORVARAAbsoluteTime at = DORVARAAbsoluteTime.Instance;
                // A timed record missing either time key falls through to -1.
                if (dict.ContainsKey("expire_system_time") && dict.ContainsKey("expire_CUP_time"))
                {
                    // The stored system and CPU times both go to CheckAbsoluteTime.
                    // Convert.ToInt64 accepts whichever numeric type the JSON parser produced.
                    long expireTime = at.CheckAbsoluteTime( Convert.ToInt64(dict["expire_system_time"]), Convert.ToInt64(dict["expire_CUP_time"]));
                    // The elapsed value counts only while it is below the limit. With AstrictTime
                    // 86400, a result of 3600 is returned, while 90000 falls through to -1.
                    if (expireTime < itemInfo.AstrictTime)
                    {
                        Debug.Log(itemId + ": already buy ");
                        return expireTime;
                    }
                }
            }
        }
        
        Debug.Log(itemId + ": not buy ");
        return -1;
    }
    

    private ItemInfo FindItemInfo(String itemId)
    {
        // Scans the config list rather than the cache, so it works during the static constructor
        // before the cache exists. The first match wins, and null means no such item.
        List<DORVARA.Payment.ItemInfo> itemInfoList = paymentConfig.GetItemInfo();
        if (itemInfoList.Count > 0)
        {
            for (int i = 0; i < itemInfoList.Count; i++)
            {     
                ItemInfo itemInfo = itemInfoList[i];
                if (itemInfo.ItemId.Equals(itemId))
                {
                    return itemInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 根据ItemID 获取道具购买状态
    /// </summary>
    public bool IsbuyWithItemId(string itemId)
    {
        // Item 5 covers every item, so its flag skips the stored-record check.
        return _isBuyAddGiftPacks || CheckBuyStatus(itemId);
    }

    /// <summary>
    /// Ises the haveRestore items.
    /// </summary>
    /// <param name="success">是否还有未恢复的内购，true有，false没有</param>
    public void IsHaveRestoreItems(Action< bool > success)
    {

        
    }

    /// <summary>
    /// 设置恢复内购 是否已经恢复成功 把内购信息保存到UserDefults中
    /// </summary>
    public void RestorePaymentMark()
    {
        // Marks the restore as done.
        RestorePaymentMark(true);
    }
    
    public void RestorePaymentMark(bool isBuy)
    {
        string userDefStr = "not_restore";
        
        if (isBuy)
        {
            userDefStr = "already_restore";
        }

        // Written to the plain user defaults rather than the obscured store, then synchronized so
        // the value is saved immediately.
        UserDefault.SetString("is_restore_payment", userDefStr);
        UserDefault.Synchronize();
    }

    #endregion
}
