using System.Collections.Generic;

/// <summary>
/// The player's items by type, each holding its count in num.
/// </summary>
public class KnapsackPack
{
    private Dictionary<int, KnapsackItem> items_ = new Dictionary<int, KnapsackItem>();

    /// <summary>
    /// A type the player has none of gives a fresh item with count 0; it is not stored.
    /// </summary>
    public KnapsackItem GetItem(int itemType)
    {
        KnapsackItem item;
        if (items_.TryGetValue(itemType, out item))
        {
            return item;
        }
        return KnapsackItem.Create(itemType, 0, 0);
    }

    public int GetItemNum(int itemType)
    {
        return GetItem(itemType).GetNum();
    }

    public void SetItemNum(int itemType, int num)
    {
        KnapsackItem item;
        if (!items_.TryGetValue(itemType, out item))
        {
            item = KnapsackItem.Create(itemType, 0, 0);
            items_[itemType] = item;
        }
        item.SetNum(num);
    }

    /// <summary>
    /// Adds a signed amount; the count never drops below 0.
    /// </summary>
    public void AddItemNum(int itemType, int amount)
    {
        int num = GetItemNum(itemType) + amount;
        SetItemNum(itemType, num < 0 ? 0 : num);
    }

    public void Clear()
    {
        items_.Clear();
    }
}
