/// <summary>
/// One enchant level of an equipment category: the enchant exp at which the level is reached.
/// </summary>
public class EquipmentEnchantConfig
{
    private int category_;
    private int lv_;
    private int upgradeExp_;

    public EquipmentEnchantConfig(JsonValue json)
    {
        category_ = JsonUtility.GetInt(json, "category", 0);
        lv_ = JsonUtility.GetInt(json, "level", 0);
        upgradeExp_ = JsonUtility.GetInt(json, "upgradeExp", 0);
    }

    public int GetCategory()
    {
        return category_;
    }

    public int GetLv()
    {
        return lv_;
    }

    public int GetUpgradeExp()
    {
        return upgradeExp_;
    }
}
