/*
 * Static definition of one eidolon: names, battle type, quality, skill ids, rune and gift lists,
 * and cost lists for summoning and transformation. Init must run after the properties are filled.
 * It builds the BattleSkill map from the skill ids and replaces null cost lists with empty ones.
 * Text getters pass stored keys through LanguageManager, and GetRuneLv asks EidolonManager for the
 * live EidolonInfo.
 */
using System.Collections.Generic;

public class EidolonConfig
{
	private Dictionary<int, BattleSkill > skillsMap_ =  new Dictionary<int, BattleSkill>();

	public int eidolonId { get; set; }
	public string nickname { get; set; }
	public string title { get; set; }
	public string desc { get; set; }
	public EidolonBattleType battleType { get; set; }
	public int nature { get; set; }
	public int quality { get; set; }
	public bool isLong { get; set; }
	public List<int> battlePropGift { get; set; }
	public List<int> runes { get; set; }
	public List<int> skills { get; set; }
	public List<KnapsackItem> costInfo { get; set; }
	public List<KnapsackItem> transformatInfo { get; set; }
	public int status { get; set; }

    public int stoneType { get; set; }
    public int universalStone { get; set; }

    public EidolonConfig()
	{
	}

	public void Init ()
	{
		// skills must be non-null here. A repeated id overwrites the earlier entry, and each skill
		// gets the quality as its star and stays unlearned at level 0.
		for (int index = 0; index < this.skills.Count; index++) {
			BattleSkill skill = new BattleSkill ();
			skill.Init (this.skills [index], this.quality, 0);
			this.skillsMap_ [skill.GetSkillID ()] = skill;
		}

		if (this.costInfo == null) {
			this.costInfo = new List<KnapsackItem> ();
		}
		if (this.transformatInfo == null) {
			this.transformatInfo = new List<KnapsackItem> ();
		}
	}

	public int GetRuneLv ()
	{
		EidolonInfo entry = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId);

		// Falls back to rune level 1 when no EidolonInfo exists for this id.
		if (entry == null) {
			return 1;
		}

		return entry.GetRuneLv();
	}

	public int GetStone ()
	{
		return stoneType;
	}
	public int GetNeedStone ()
	{
		// Reads the first cost entry, so an empty cost list throws.
		return costInfo [0].GetOffset ();
	}

	public int GetId ()
	{
		return eidolonId;
	}

	public string GetEidolonTitle ()
	{
		return LanguageManager.GetInstance().GetText (title);
	}

	public Dictionary<int, BattleSkill > GetEidolonSkills ()
	{
		return skillsMap_;
	}

	public string  GetName ()
	{
		return LanguageManager.GetInstance().GetText (GetNickName ());
	}

	public string GetNickName ()
	{
		return this.nickname;
	}

	public string GetDesc ()
	{
		return LanguageManager.GetInstance().GetText (this.desc);
	}

	public string GetTargetDesc ()
	{
		return LanguageManager.GetInstance ().GetText ("knapsack_item_" + GetId () + "_target");
	}

	public EidolonBattleType GetBattleType ()
	{
		return this.battleType;
	}

	public string GetDamageTypeDesc ()
	{
		// Attack and defense types map to "ad_label", magic and support types to "ap_label". Any
		// other type returns an empty string.
		if (GetBattleType () == EidolonBattleType.eidolon_attack_type ||
			GetBattleType () == EidolonBattleType.eidolon_defense_type) {
            return LanguageManager.GetInstance().GetText("ad_label");
		} 
		else if (GetBattleType () == EidolonBattleType.eidolon_magic_type ||
				 GetBattleType () == EidolonBattleType.eidolon_support_type) {
            return LanguageManager.GetInstance().GetText("ap_label");
		}
		return string.Empty;
	}

	public int GetNature ()
	{
		return this.nature;
	}

	public int GetMaxStar ()
	{
		return GlobalConfig.GetInstance ().GetEidolonMaxStar ();
	}

    public int GetStatus ()
    {
        return this.status;
    }

    public int GetQuality ()
	{
		return this.quality;
	}

	public List<int> GetRunes ()
	{
		return this.runes;
	}

	public List<int> GetBattlePropGift ()
	{
		return this.battlePropGift;
	}

	public List<int> GetSkills ()
	{
		return this.skills;
	}

	public List<KnapsackItem> GetCostInfo ()
	{
		return this.costInfo;
	}

	public List<KnapsackItem> GetTransformatInfo ()
	{
		return this.transformatInfo;
	}

	public int GetTransformatNum ()
	{		
		foreach (KnapsackItem current in this.transformatInfo) {
			if(current.GetItemType() == (GetEidolonStoneId(eidolonId))){
				return current.GetOffset();
			}
		}
		// Returns 1 when no transformation entry matches the stone id.
		return 1;
	}

	/// <summary>
	/// Keeps the last three digits and divides the rest by ten. For 12345 the remainder is 345 and
	/// 12000 / 10 = 1200, so the result is 1545.
	/// </summary>
	public int GetEidolonStoneId(int id){
        int remainder = id % 1000;
        id -= remainder;
        id /= 10;
		return id + remainder;
	}
	public string GetNextKeyFormat ()
	{
		// Has the same shape as EidolonAdvanceStarConfig.GetKeyFormat, with quality + 1 in the
		// star slot; id 7 at quality 2 gives "7_3".
		return eidolonId + "_" + (this.quality+1);
	}
}
