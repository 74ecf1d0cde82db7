/// <summary>
/// One rune of an owned eidolon. Its id packs the step and the position: 305 is step 3,
/// position 5; raising it leads to the rune step id + 1.
/// </summary>
public class EidolonRuneInfo
{
    private int id_;

    private int eidolonId_;

    public void Init(int id, int eidolonId)
    {
        id_ = id;
        eidolonId_ = eidolonId;
    }

    public int GetId()
    {
        return id_;
    }

    public int GetRuneLv()
    {
        return id_ / 100;
    }

    /// <summary>
    /// The player holds the coins and items of the next rune step; false when there is none.
    /// </summary>
    public bool ISItemCanUpRune()
    {
        EidolonRuneStepConfig next = EidolonManager.GetInstance().GetEidolonRuneStepMapByKey(id_ + 1);
        if (next == null || KnapsackManager.GetInstance().GetCoin() < next.costCoin)
        {
            return false;
        }
        foreach (KnapsackItem item in next.GetRunCostInfo())
        {
            if (!KnapsackManager.GetInstance().IsItemEnough(item))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The eidolon's level reaches what the next rune step needs; false when there is none.
    /// </summary>
    public bool RuneLvEnoughCanUp()
    {
        EidolonRuneStepConfig next = EidolonManager.GetInstance().GetEidolonRuneStepMapByKey(id_ + 1);
        EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId_);
        return next != null && info != null && info.GetLevel() >= next.needLevel;
    }
}
