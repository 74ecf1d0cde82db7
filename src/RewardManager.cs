/// <summary>
/// Applies what a reply gives and costs to the player's state and shows what was gained.
/// </summary>
public class RewardManager
{
    private static RewardManager instance_;

    public static RewardManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new RewardManager();
        }
        return instance_;
    }

    public RewardInfo ProcessCurrency(JsonValue json, bool isShowTip = true, bool isRobTip = false)
    {
        return ProcessCurrency(new RewardInfo(json), isShowTip, isRobTip);
    }

    /// <summary>
    /// Reward items are added to the knapsack and cost items taken from it; equipment goes into
    /// the hero's bag and eidolons to the eidolon list. With isShowTip a reward tip (the rob
    /// reward tip with isRobTip) shows what was gained, if anything.
    /// </summary>
    public RewardInfo ProcessCurrency(RewardInfo reward, bool isShowTip = true, bool isRobTip = false)
    {
        KnapsackPack pack = KnapsackManager.GetInstance().GetPack();
        foreach (KnapsackItem item in reward.GetItems())
        {
            pack.AddItemNum(item.GetItemType(), item.GetOffset());
        }
        foreach (KnapsackItem item in reward.GetOrnamentPieces())
        {
            pack.AddItemNum(item.GetItemType(), item.GetOffset());
        }
        foreach (KnapsackItem item in reward.GetCostItems())
        {
            pack.AddItemNum(item.GetItemType(), -item.GetOffset());
        }
        foreach (HeroEquipmentInfo equipment in reward.GetHeroEquipmentItems())
        {
            HeroManager.GetInstance().AddEquipmentInBag(equipment);
        }
        foreach (EidolonInfo eidolon in reward.GetEidolonItems())
        {
            EidolonManager.GetInstance().AddEidolonInfo(eidolon);
        }
        foreach (int id in reward.GetFashionItems())
        {
            Base.FashionManager.GetInstance().AddFashion(id);
        }

        bool hasReward = reward.GetItems().Count > 0 || reward.GetOrnamentPieces().Count > 0
            || reward.GetHeroEquipmentItems().Count > 0 || reward.GetEidolonItems().Count > 0
            || reward.GetFashionItems().Count > 0 || reward.GetOrnamentItems().Count > 0;
        if (isShowTip && hasReward)
        {
            if (isRobTip)
            {
                BasicWidgetFactory.GetInstance().CreateRobRewardTip(reward);
            }
            else
            {
                BasicWidgetFactory.GetInstance().CreateRewardTip(reward);
            }
        }
        return reward;
    }
}
