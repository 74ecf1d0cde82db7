/// <summary>
/// Levels of the five stats an eidolon at max star has trained ("maxStarProp" of its record).
/// A missing record leaves every level 0.
/// </summary>
public class EidolonMaxStarProp
{
    public int mAttackLevel;

    public int mHpLevel;

    public int mArmorLevel;

    public int mMagicAttackLevel;

    public int mMagicArmorLevel;

    public EidolonMaxStarProp(JsonValue json)
    {
        mAttackLevel = JsonUtility.GetInt(json, "attackLevel", 0);
        mHpLevel = JsonUtility.GetInt(json, "hpLevel", 0);
        mArmorLevel = JsonUtility.GetInt(json, "armorLevel", 0);
        mMagicAttackLevel = JsonUtility.GetInt(json, "magicAttackLevel", 0);
        mMagicArmorLevel = JsonUtility.GetInt(json, "magicArmorLevel", 0);
    }
}
