/*
 * Holds a unit's combat stats in two forms: typed integer properties filled from a JSON object,
 * and a string map keyed by BattlePropEnum member names. Init stores the JSON, copies thirteen
 * named fields into the properties, then fills the map from every key that names an enum member.
 * InitProp and InitPropMore add or overwrite map entries from type/value pairs. GetPropByKey reads
 * the stored JSON whenever there is one, so map entries added after Init are not seen there. The
 * static helpers decide which stats are shown as rates and build their display text.
 */
using System.Collections.Generic;
using System;

public class BattleProp
{

	/// <summary>
	/// Set only by Init. Until then it is null, which makes GetPropByKey fall back to the map.
	/// </summary>
	private JsonValue mDataJson;

	public BattleProp () {
	}

	//物理攻击  atk
	public int attack { get; set; }
	//生命  hp
	public int hp { get; set; }
	//物理护甲  def
	public int armor { get; set; }
	//魔法护甲  mr
	public int magicArmor { get; set; }
	//暴击  srk
	public int crit { get; set; }
	//防暴击  drk
	public int defyCrit { get; set; }
	//命中  l
	public int hit { get; set; }
	//闪避  drg
	public int dodge { get; set; }
	//速度
	public int speed { get; set; }
	//伤害改变比例 108
	public int castHurtRate { get; set; }
	//免伤比例 110
	public int hurtRate { get; set; }
	//PVP伤害改变比例 196
	public int PVPCastHurtRate { get; set; }
	//PVP免伤比例 198
	public int PVPHurtRate { get; set; }
	//物理增伤比例 18
	public int attackRate { get; set; }
	//生命百分比 20
	public int hpRate { get; set; }
	//物理护甲百分比  22
	public int armorRate { get; set; }
    //魔法护甲百分比  24
    public int magicArmorRate { get; set; }
    //治疗加值 10
    public int beCureRate { get; set; }
    //神圣伤害 102
    public int holyHurt { get; set; }
    //神圣护盾 106
    public int holyArmor { get; set; }

    /// <summary>
    /// Keys are BattlePropEnum member names and values are kept as strings. InitPropMap skips zero
    /// values, so GetPropByEnum treats an absent stat and a zero stat the same way.
    /// </summary>
    private Dictionary<string, string> mPropMap = new Dictionary<string, string> ();

    /// <summary>
    /// Returns true for twelve stats, which are shown as rates. Speed, attack, hp, armor, magic
    /// armor, cure and holy stats fall to default and show as plain numbers. Keep this list in step
    /// with the string overload below.
    /// </summary>
    public static bool IsShowRate (BattlePropEnum type)
    {
        switch (type)
        {
            case BattlePropEnum.crit:
            case BattlePropEnum.defyCrit:
            case BattlePropEnum.hit:
            case BattlePropEnum.dodge:
            case BattlePropEnum.castHurtRate:
            case BattlePropEnum.hurtRate:
            case BattlePropEnum.PVPCastHurtRate:
            case BattlePropEnum.PVPHurtRate:
            case BattlePropEnum.attackRate:
            case BattlePropEnum.hpRate:
            case BattlePropEnum.armorRate:
            case BattlePropEnum.magicArmorRate:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Matches the same twelve names as the enum overload, case-sensitively. Any other string,
    /// including null, returns false.
    /// </summary>
    public static bool IsShowRate(string type)
    {
        switch (type)
        {
            case "crit":
            case "defyCrit":
            case "hit":
            case "dodge":
            case "castHurtRate":
            case "hurtRate":
            case "PVPCastHurtRate":
            case "PVPHurtRate":
            case "attackRate":
            case "hpRate":
            case "armorRate":
            case "magicArmorRate":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Parses val as a float, so a non-numeric string throws. The result of
    /// BattleExtraProp.ConverseRate with 1000f is prefixed with "+".
    /// </summary>
    public static string PropValToRate(string val)
    {
        return "+" + BattleExtraProp.ConverseRate(float.Parse(val), 1000f);
    }

	/// <summary>
	/// Nothing is validated here. The rate, cure and holy properties not listed below are not read
	/// and keep their current values.
	/// </summary>
	public void Init (JsonValue json)
	{
		this.mDataJson = json;
		this.attack = json.Get ("attack").GetInt ();
		this.defyCrit = json.Get ("defyCrit").GetInt ();
		this.armor = json.Get ("armor").GetInt ();
		this.hp = json.Get ("hp").GetInt ();
		this.hit = json.Get ("hit").GetInt ();
		this.magicArmor = json.Get ("magicArmor").GetInt ();
		this.dodge = json.Get ("dodge").GetInt ();
		this.crit = json.Get ("crit").GetInt ();
		this.speed = json.Get ("speed").GetInt ();
		this.castHurtRate = json.Get ("castHurtRate").GetInt ();
		this.hurtRate = json.Get ("hurtRate").GetInt ();
		this.PVPCastHurtRate = json.Get ("PVPCastHurtRate").GetInt ();
		this.PVPHurtRate = json.Get ("PVPHurtRate").GetInt ();
		// Must run after mDataJson is assigned, because InitPropMap reads it.
		InitPropMap ();
	}

	public void InitProp (int type, string val)
	{
		// Enum.GetName returns null for a value with no enum member, so an unknown type is ignored
		// rather than stored.
		string name = Enum.GetName (typeof(BattlePropEnum), type);
		if (name == string.Empty || name == null) {
			return;
		}
		this.mPropMap [name] = val;
	}

	public void InitProp (JsonValue json, string typeKey, string valKey)
	{
		this.InitProp (json.Get (typeKey).GetInt (), json.Get (valKey).GetString ());
	}

	/// <summary>
	/// Reads numbered pairs typeKey1/valKey1, typeKey2/valKey2 and so on, at most as many pairs as
	/// the enum has members. It stops at the first pair whose type is not an enum value, and later
	/// pairs are never read; with typeKey "t" it reads t1, t2, ... until one fails.
	/// </summary>
	public void InitPropMore (JsonValue json, string typeKey, string valKey)
	{
		for (int i = 0; i < Enum.GetNames (typeof(BattlePropEnum)).Length; i++) {
			string name = Enum.GetName (typeof(BattlePropEnum), json.Get (typeKey + (i + 1)).GetInt ());
			if (name == string.Empty || name == null) {
				return;
			}
			this.mPropMap [name] = json.Get (valKey + (i + 1)).GetString ();
		}
	}

	/// <summary>
	/// Enum.IsDefined with a string compares exact member names, so a key like "Hp" is skipped. A
	/// matching key whose value is 0 is left out of the map.
	/// </summary>
	private void InitPropMap ()
	{
		for (int i = 0; i < this.mDataJson.GetKeys ().Length; i++) {
			if (Enum.IsDefined (typeof(BattlePropEnum), this.mDataJson.GetKeys () [i])) {
				int val = mDataJson.Get (mDataJson.GetKeys () [i]).GetInt ();
				if (val != 0) {
					this.mPropMap [this.mDataJson.GetKeys () [i]] = val.ToString();
				}
			}
		}
	}

	public Dictionary<string, string> GetPropMap ()
	{
		return this.mPropMap;
	}

	/// <summary>
	/// Returns string.Empty when the stat is not in the map, which also covers stats that were zero
	/// in the JSON.
	/// </summary>
	public string GetPropByEnum (BattlePropEnum mEnum)
	{
		if (this.mPropMap.ContainsKey (mEnum.ToString ())) {
			return this.mPropMap [mEnum.ToString ()];
		}
		return string.Empty;
	}

	public JsonValue GetPropJson ()
	{
		return this.mDataJson;
	}

	/// <summary>
	/// When JSON is present the map is never consulted, and a missing key gives 0. Without JSON,
	/// the map string goes through int.Parse, which throws for non-integer text such as a decimal.
	/// </summary>
	public int GetPropByKey (string key)
	{
		if (null != this.mDataJson) {
            if (this.mDataJson.HasKey(key)) {
                return this.mDataJson.Get(key).GetInt();
            }
            return 0;
		}
		if (this.mPropMap.ContainsKey(key)) {
			return int.Parse(this.mPropMap [key]);
		}
		return 0;
	}

	//血量
	public int GetHp ()
	{
		return this.hp;
	}

	public void SetHp (int val)
	{
		this.hp = val;
	}

	//物抗
	public int GetArmor ()
	{
		return this.armor;
	}

	public void SetArmor (int val)
	{
		this.armor = val;
	}

    public int GetCastHurtRate ()
	{
		return this.castHurtRate;
	}

	public void SetCastHurtRate (int val)
	{
		this.castHurtRate = val;
	}

	public int GetHurtRate ()
	{
        return this.hurtRate;
	}

	public void SetHurtRate (int val)
	{
		this.hurtRate = val;
	}

    public int GetPVPCastHurtRate()
    {
        return this.PVPCastHurtRate;
    }

    public void SetPVPCastHurtRate(int val)
    {
        this.PVPCastHurtRate = val;
    }

    public int GetPVPHurtRate()
    {
        return this.PVPHurtRate;
    }

    public void SetPVPHurtRate(int val)
    {
        this.PVPHurtRate = val;
    }

    //魔抗
    public int GetMagicArmor ()
	{
		return this.magicArmor;
	}

	public void SetMagicArmor (int val)
	{
		this.magicArmor = val;
	}

	//速度
	public int GetSpeed ()
	{
		return this.speed;
	}

	public void SetSpeed (int val)
	{
		this.speed = val;
	}
	// 物攻
	public int GetAttack ()
	{
		return this.attack;
	}

	public void SetAttack (int val)
	{
		this.attack = val;
	}

	//闪避率
	public int GetDodge ()
	{
		return this.dodge;
	}

	public void SetDodge (int val)
	{
		this.dodge = val;
	}

	//暴击
	public int GetCrit ()
	{
		return this.crit;
	}

	//韧性
	public int GetDefyCrit ()
	{
		return this.defyCrit;
	}

	//命中
	public int GetHit ()
	{
		return this.hit;
	}

	public void SetCrit (int val)
	{
		this.crit = val;
	}

	// 根据字符串鉴别属性值
	public static string GetPropName (string propStr)
	{
		// Builds the lookup key from "battle_prop_" plus propStr and appends a colon to the text;
		// for "hp" it looks up "battle_prop_hp".
		return LanguageManager.GetInstance().GetText("battle_prop_"+propStr) + ":";
	}
}
