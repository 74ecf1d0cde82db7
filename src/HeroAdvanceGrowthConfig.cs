/// <summary>
/// Holds growth values for one hero at one star, read from JSON, and exposes them through getters
/// or a numeric property type. GetAdvGrowthKey builds the "heroId_star" lookup string; for example,
/// hero 12 at star 3 gives "12_3".
/// </summary>
public class HeroAdvanceGrowthConfig
{
    private int mHeroId;
    private int mStarId;
    private int mLevel;
    private float mAttackGrowth;
    private float mArmorGrowth;
    private float mHpGrowth;

	private float mMagicAttackGrowth;
	private float mMagicArmorGrowth;

    public HeroAdvanceGrowthConfig(JsonValue json)
    {
        mHeroId = json.Get("heroId").GetInt();
        mStarId = json.Get("star").GetInt();
        mLevel = json.Get("level").GetInt();
        mAttackGrowth = json.Get("attackGrowth").GetFloat();
        mArmorGrowth = json.Get("armorGrowth").GetFloat();
        mHpGrowth = json.Get("hpGrowth").GetFloat();
		mMagicAttackGrowth = json.Get("magicAttackGrowth").GetFloat();
		mMagicArmorGrowth = json.Get("magicArmorGrowth").GetFloat();
    }

    public static string GetAdvGrowthKey(int heroId, int star)
    {
        return heroId + "_" + star;
    }

    public int GetLevel()
    {
        return mLevel;
    }

    public int GetHeroId()
    {
        return mHeroId;
    }

    public int GetStar()
    {
        return mStarId;
    }

    public float GetAttackGrowth()
    {
        return mAttackGrowth;
    }

    /// <summary>
    /// Property type codes map to growth fields as follows: 1 is attack, 2 is hp, 3 is armor and 4
    /// is magic armor. Any other code returns 0, so an unknown type adds no growth instead of
    /// throwing.
    /// </summary>
    public float GetPropByType(int propType)
    {
        switch (propType)
        {
            case 1:
                return mAttackGrowth;
            case 3:
                return mArmorGrowth;
            case 2:
                return mHpGrowth;
            case 4:
                return mMagicArmorGrowth;
            default:
                return 0;
        }
    }
} 
