/// <summary>
/// One level row of base stats for a hero or eidolon at a star and level, with growth values for
/// attack, hp, armor and magic armor kept alongside. GetBattlePro builds a new BattleProp from the
/// nine flat stats, writing each both to its field and as a string into the prop map under the same
/// name; growth values are not copied.
/// </summary>
public class EidolonLevelConfig
{
    public int heroId { get; set; }

    public int eidolonId { get; set; }

    public int star { get; set; }

    public int level { get; set; }

    public int hp { get; set; }

    public int magicArmor { get; set; }

    public int speed { get; set; }

    public int armor { get; set; }

    public int dodge { get; set; }

    public int hit { get; set; }

    public int crit { get; set; }

    public int attack { get; set; }

    public int defyCrit { get; set; }

    public float attackGrowth { get; set; }

    public float hpGrowth { get; set; }

    public float armorGrowth { get; set; }

    public float magicArmorGrowth { get; set; }

    public BattleProp GetBattlePro()
    {
        BattleProp prop = new BattleProp();
        prop.hp = hp;
        prop.magicArmor = magicArmor;
        prop.speed = speed;
        prop.armor = armor;
        prop.dodge = dodge;
        prop.hit = hit;
        prop.crit = crit;
        prop.attack = attack;
        prop.defyCrit = defyCrit;

        // Map values are decimal strings, e.g. hp 1200 is stored as "1200" and replaces any
        // earlier "hp" entry.
        prop.GetPropMap()["hp"] = this.hp.ToString();
        prop.GetPropMap()["magicArmor"] = this.magicArmor.ToString();
        prop.GetPropMap()["speed"] = this.speed.ToString();
        prop.GetPropMap()["armor"] = this.armor.ToString();
        prop.GetPropMap()["dodge"] = this.dodge.ToString();
        prop.GetPropMap()["hit"] = this.hit.ToString();
        prop.GetPropMap()["crit"] = this.crit.ToString();
        prop.GetPropMap()["attack"] = this.attack.ToString();
        prop.GetPropMap()["defyCrit"] = this.defyCrit.ToString();
        return prop;
    }

    public int GetSpeed()
    {
        return speed;
    }

    public int GetRoleID()
    {
        // heroId wins when it is positive; e.g. heroId 0 with eidolonId 2005 gives 2005.
        if (heroId > 0)
        {
            return heroId;
        }
        return eidolonId;
    }

    public int GetStar()
    {
        return star;
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetATK()
    {
        return attack;
    }

    public int GetHP()
    {
        return hp;
    }

    public int GetDEF()
    {
        // DEF reads armor, and MagicDEF reads magicArmor.
        return armor;
    }

    public int GetMagicDEF()
    {
        return magicArmor;
    }

    public float GetATKGrowth()
    {
        return attackGrowth;
    }

    public float GetHPGrowth()
    {
        return hpGrowth;
    }

    public float GetDEFGrowth()
    {
        return armorGrowth;
    }

    public float GetMagicDEFGrowth()
    {
        return magicArmorGrowth;
    }
}
