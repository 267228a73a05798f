/// <summary>
/// Picks the item table for the payment in use: the offline table when
/// Config.shareInstance.UseOfflineUniyPay is on, else the online one.
/// </summary>
public class ItemConfigSwitchPlatform
{
    /// <summary>
    /// Created on the first read of Instance and kept from then on, so every caller shares one
    /// table choice and one factory.
    /// </summary>
    private static ItemConfigSwitchPlatform _instance;

    private IItemIds _itemIds;
    private ItemFactory _itemFactory;

    public static ItemConfigSwitchPlatform Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ItemConfigSwitchPlatform();
            }
            return _instance;
        }
    }

    public IItemIds ItemIds
    {
        get
        {
            // The table is chosen once, on the first read; a later change of UseOfflineUniyPay
            // does not switch it, so ItemFactory and all other callers see the same ids for the
            // whole run.
            if (_itemIds == null)
            {
                if (DORVARA.Config.shareInstance.UseOfflineUniyPay)
                {
                    _itemIds = new OfflinePaymentConfig();
                }
                else
                {
                    _itemIds = new PaymentConfig();
                }
            }
            return _itemIds;
        }
    }

    /// <summary>
    /// Hands out one shared ItemFactory, made on first use; it looks items up through ItemIds
    /// above, so both read the same table.
    /// </summary>
    public ItemFactory itemBuyLogic
    {
        get
        {
            if (_itemFactory == null)
            {
                _itemFactory = new ItemFactory();
            }
            return _itemFactory;
        }
    }
}
