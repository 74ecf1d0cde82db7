using System.Collections.Generic;

/// <summary>
/// What a reply, mail or config row gives and costs. Item lists hold {"type", "num"} entries;
/// config rows store each list as a string holding the JSON, replies as the array itself.
/// The constructor reads every part of the object it is given:
///   rewardInfo, costInfo, vipGiftCostInfo, vipGiftNormalCostInfo, ornamentPieces: item lists;
///   heroEquipments: equipment records; eidolons: eidolon records; fashions, ornaments: ids.
/// </summary>
public class RewardInfo
{
    private List<KnapsackItem> items_ = new List<KnapsackItem>();
    private List<KnapsackItem> costItems_ = new List<KnapsackItem>();
    private List<KnapsackItem> vipGiftCostItems_ = new List<KnapsackItem>();
    private List<KnapsackItem> vipGiftNormalCostItems_ = new List<KnapsackItem>();
    private List<KnapsackItem> ornamentPieces_ = new List<KnapsackItem>();
    private List<HeroEquipmentInfo> heroEquipmentItems_ = new List<HeroEquipmentInfo>();
    private List<EidolonInfo> eidolonItems_ = new List<EidolonInfo>();
    private List<int> fashionItems_ = new List<int>();
    private List<int> ornamentItems_ = new List<int>();

    public RewardInfo()
    {
    }

    public RewardInfo(JsonValue json)
    {
        ReadItems(GetList(json, "rewardInfo"), items_);
        ReadItems(GetList(json, "costInfo"), costItems_);
        ReadItems(GetList(json, "vipGiftCostInfo"), vipGiftCostItems_);
        ReadItems(GetList(json, "vipGiftNormalCostInfo"), vipGiftNormalCostItems_);
        ReadItems(GetList(json, "ornamentPieces"), ornamentPieces_);
        JsonUtility.CopyJsonToIntList(GetList(json, "fashions"), fashionItems_);
        JsonUtility.CopyJsonToIntList(GetList(json, "ornaments"), ornamentItems_);
        JsonValue equips = GetList(json, "heroEquipments");
        for (int i = 0; i < equips.GetLength(); i++)
        {
            heroEquipmentItems_.Add(new HeroEquipmentInfo(equips.Get(i)));
        }
        JsonValue eidolons = GetList(json, "eidolons");
        for (int i = 0; i < eidolons.GetLength(); i++)
        {
            EidolonInfo eidolon = new EidolonInfo();
            eidolon.Init(eidolons.Get(i));
            eidolonItems_.Add(eidolon);
        }
    }

    public static RewardInfo CreateRewardInfo(JsonValue items)
    {
        RewardInfo info = new RewardInfo();
        info.InitRewardInfo(items);
        return info;
    }

    public static RewardInfo CreateCostInfo(JsonValue items)
    {
        RewardInfo info = new RewardInfo();
        info.InitCostInfo(items);
        return info;
    }

    /// <summary>
    /// Replaces the reward items with the given item list.
    /// </summary>
    public void InitRewardInfo(JsonValue items)
    {
        items_.Clear();
        ReadItems(items, items_);
    }

    /// <summary>
    /// Replaces the cost items with the given item list.
    /// </summary>
    public void InitCostInfo(JsonValue items)
    {
        costItems_.Clear();
        ReadItems(items, costItems_);
    }

    /// <summary>
    /// Adds the other reward into this one: amounts of a type already here are summed, the rest
    /// appended. The other reward is left as it was.
    /// </summary>
    public void CombineOtherReward(RewardInfo other)
    {
        CombineItems(items_, other.items_);
        CombineItems(costItems_, other.costItems_);
        CombineItems(vipGiftCostItems_, other.vipGiftCostItems_);
        CombineItems(vipGiftNormalCostItems_, other.vipGiftNormalCostItems_);
        CombineItems(ornamentPieces_, other.ornamentPieces_);
        heroEquipmentItems_.AddRange(other.heroEquipmentItems_);
        eidolonItems_.AddRange(other.eidolonItems_);
        fashionItems_.AddRange(other.fashionItems_);
        ornamentItems_.AddRange(other.ornamentItems_);
    }

    public List<KnapsackItem> GetItems()
    {
        return items_;
    }

    public List<KnapsackItem> GetCostItems()
    {
        return costItems_;
    }

    public List<KnapsackItem> GetVipGiftCostItems()
    {
        return vipGiftCostItems_;
    }

    public List<KnapsackItem> GetVipGiftNormalCostItems()
    {
        return vipGiftNormalCostItems_;
    }

    public List<KnapsackItem> GetOrnamentPieces()
    {
        return ornamentPieces_;
    }

    public List<HeroEquipmentInfo> GetHeroEquipmentItems()
    {
        return heroEquipmentItems_;
    }

    public List<EidolonInfo> GetEidolonItems()
    {
        return eidolonItems_;
    }

    public List<int> GetFashionItems()
    {
        return fashionItems_;
    }

    public List<int> GetOrnamentItems()
    {
        return ornamentItems_;
    }

    // A list given as a string (config rows) is parsed first; anything but an array reads as empty.
    private static JsonValue GetList(JsonValue json, string key)
    {
        JsonValue list = json.Get(key);
        if (!list.IsNull() && !list.IsArray())
        {
            list = JsonUtility.ToObjectFromJS(list.GetString());
        }
        return list.IsArray() ? list : JsonValue.Array();
    }

    private static void ReadItems(JsonValue items, List<KnapsackItem> list)
    {
        for (int i = 0; items.IsArray() && i < items.GetLength(); i++)
        {
            KnapsackItem item = new KnapsackItem();
            item.Init(items.Get(i));
            list.Add(item);
        }
    }

    private static void CombineItems(List<KnapsackItem> list, List<KnapsackItem> others)
    {
        foreach (KnapsackItem other in others)
        {
            KnapsackItem item = list.Find(g => g.GetItemType() == other.GetItemType());
            if (item == null)
            {
                list.Add(KnapsackItem.Create(other.GetItemType(), other.GetOffset(), other.GetNum()));
            }
            else
            {
                item.offset += other.GetOffset();
                item.SetNum(item.GetNum() + other.GetNum());
            }
        }
    }
}
