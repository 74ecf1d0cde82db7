/// <summary>
/// Extra-prop row for one suit and equipment category, keyed as "suitId_category" (suit 502 with
/// category 3 gives "502_3"). It holds a step and a BattleExtraProp that GetExtraProp builds from
/// the stored JSON on first use, clearing the JSON afterwards.
/// </summary>
public class HeroEquipmentExtraConfig
{
    private int mSuitId;
    private int mCategory;
    private int mStep;
    private BattleExtraProp mExtraProp;
    private JsonValue mExtraTotalValue;

    public HeroEquipmentExtraConfig(JsonValue json)
    {
        mExtraTotalValue = json;
        mSuitId = json.Get("suitId").GetInt();
        mCategory = json.Get("category").GetInt();
        mStep = json.Get("step").GetInt();
    }

    public string GetKey()
    {
        return mSuitId.ToString() + "_" + mCategory.ToString();
    }

    public int GetStep()
    {
        return mStep;
    }

    public BattleExtraProp GetExtraProp()
    {
        if (mExtraProp == null)
        {
            mExtraProp = new BattleExtraProp();
            mExtraProp.Init(mExtraTotalValue);
            mExtraTotalValue = null;
        }
        return mExtraProp;
    }
}
