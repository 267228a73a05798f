namespace DORVARA.Payment
{
    /// <summary>
    /// What the player sees of a shop item: its title and how many of it one purchase gives.
    /// </summary>
    public class ItemBaseInfo
    {
        public ItemBaseInfo(string title, int amount)
        {
            Title = title;
            Amount = amount;
        }

        public string Title { get; private set; }

        public int Amount { get; private set; }
    }
}
