/// <summary>
/// An item of the knapsack or of a reward or cost list: its type (the item id), num the count
/// held, and offset the amount a reward adds or a cost takes away.
/// </summary>
public class KnapsackItem
{
    public const int EQUIP_MIN = EquipmentKnapsackType.HeroMinEquipment;
    public const int EQUIP_MAX = EquipmentKnapsackType.HeroMaxEquipment;

    private int itemType_;
    private int num_;
    public int offset;

    public static KnapsackItem Create(int itemType, int offset, int num = 0)
    {
        KnapsackItem item = new KnapsackItem();
        item.itemType_ = itemType;
        item.offset = offset;
        item.num_ = num;
        return item;
    }

    /// <summary>
    /// Reads a reward or cost entry {"type", "num"}. Its amount is both the offset and the count,
    /// as Create(type, n, n) does.
    /// </summary>
    public void Init(JsonValue json)
    {
        itemType_ = json.Get("type").GetInt();
        offset = json.Get("num").GetInt();
        num_ = offset;
    }

    /// <summary>
    /// A shared equipment type (one per bag slot) becomes the equipment of the player's hero.
    /// </summary>
    public static int ConvertEquipType(int itemType)
    {
        return HeroManager.GetInstance().GetRealHeroEquipmentId(itemType);
    }

    public int GetItemType()
    {
        return itemType_;
    }

    public void SetItemType(int itemType)
    {
        itemType_ = itemType;
    }

    public int GetNum()
    {
        return num_;
    }

    public void SetNum(int num)
    {
        num_ = num;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int val)
    {
        offset = val;
    }

    /// <summary>
    /// The id of the group the type's range belongs to (BaseKnapsackType), or None.
    /// </summary>
    public int GetGroupId()
    {
        if (itemType_ >= BaseKnapsackType.soulStoneMin && itemType_ <= BaseKnapsackType.soulStoneMax)
        {
            return BaseKnapsackType.soulStoneGroupId;
        }
        if (itemType_ >= BaseKnapsackType.startEidolonId && itemType_ <= BaseKnapsackType.maxEidolonId)
        {
            return BaseKnapsackType.eidolonGroupId;
        }
        if (itemType_ >= BaseKnapsackType.startBossId && itemType_ <= BaseKnapsackType.maxBossId)
        {
            return BaseKnapsackType.bossGroupId;
        }
        if (itemType_ >= EQUIP_MIN && itemType_ <= EQUIP_MAX)
        {
            return BaseKnapsackType.equipmentGroupId;
        }
        return BaseKnapsackType.None;
    }
}
