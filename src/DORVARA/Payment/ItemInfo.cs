namespace DORVARA.Payment
{
    /// <summary>
    /// One shop item. BuyIdentifier is the mark saved with a purchase, which must match for the
    /// purchase to count; a time-limited item counts for AstrictTime seconds after it is bought.
    /// </summary>
    public class ItemInfo
    {
        public ItemInfo(string itemId, string buyIdentifier, bool isTimeAstrict, int astrictTime, ItemBaseInfo itemBaseInfo)
        {
            ItemId = itemId;
            BuyIdentifier = buyIdentifier;
            IsTimeAstrict = isTimeAstrict;
            AstrictTime = astrictTime;
            ItemBaseInfo = itemBaseInfo;
        }

        public string ItemId { get; private set; }

        public string BuyIdentifier { get; private set; }

        public bool IsTimeAstrict { get; private set; }

        /// <summary>
        /// Seconds a time-limited item lasts.
        /// </summary>
        public int AstrictTime { get; private set; }

        public ItemBaseInfo ItemBaseInfo { get; private set; }
    }
}
