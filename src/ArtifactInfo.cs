using System.Collections.Generic;

/// <summary>
/// One owned artifact, with its derived level, step and final stats.
/// </summary>
public class ArtifactInfo
{
	private int battleCombat_;

	private Dictionary<string, string> propStringMap = new Dictionary<string, string>();

	private Dictionary<string, int> propIntMap = new Dictionary<string, int>();

	public string uid
	{
		get;
		set;
	}

	public int id
	{
		get;
		set;
	}

	public int exp
	{
		get;
		set;
	}

	public int stepExp
	{
		get;
		set;
	}

	public int level
	{
		get;
		set;
	}

	public int star
	{
		get;
		set;
	}

	public int step
	{
		get;
		set;
	}

	public int assistId
	{
		get;
		set;
	}

	public void Init(JsonValue json)
	{
		this.uid = json.Get("id").GetString();
		this.id = json.Get("artifactId").GetInt();
		this.star = json.Get("star").GetInt();
		this.assistId = json.Get("assistId").GetInt();
		this.stepExp = json.Get("stepExp").GetInt();
		this.exp = json.Get("exp").GetInt();
		// Level and step come from the stored exp values, and they must be set before ProcessProp
		// uses them.
		this.level = EidolonManager.GetInstance().GetArtifactLevel(this.id, this.exp);
		this.step = EidolonManager.GetInstance().GetArtifactStep(this.id, this.stepExp);
		this.ProcessProp();
	}

	private void ProcessProp()
	{
		this.propStringMap = new Dictionary<string, string>();
		this.propIntMap = new Dictionary<string, int>();
		ArtifactConfig artifactConfigById = EidolonManager.GetInstance().GetArtifactConfigById(this.id);
		// Level 1 gives the base value. For example, attack 100, growth 10, level 5 gives 100 + 4
		// × 10 = 140.
		int num = artifactConfigById.attack + (this.level - 1) * artifactConfigById.attackGrowth;
		int num2 = artifactConfigById.armor + (this.level - 1) * artifactConfigById.armorGrowth;
		int num3 = artifactConfigById.hp + (this.level - 1) * artifactConfigById.hpGrowth;
		int num4 = artifactConfigById.magicArmor + (this.level - 1) * artifactConfigById.magicArmorGrowth;
		ArtifactStarConfig artifactStarConfig = EidolonManager.GetInstance().GetArtifactStarConfig(this.id, this.star);
		// Star bonuses are flat and are skipped when no config exists for this star.
		if (artifactStarConfig != null)
		{
			num += artifactStarConfig.attack;
			num2 += artifactStarConfig.armor;
			num3 += artifactStarConfig.hp;
			num4 += artifactStarConfig.magicArmor;
		}
		ArtifactStepConfig artifactStepConfig = EidolonManager.GetInstance().GetArtifactStepConfig(this.id, this.step);
		if (artifactStepConfig != null)
		{
			// The step rate is per mille and applies after the star bonus. 140 at rate 200 becomes
			// 140 + 28 = 168; fractions are truncated.
			num += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)num);
			num2 += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)num2);
			num3 += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)num3);
			num4 += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)num4);
		}
		this.propStringMap.Add("attack", num.ToString());
		this.propStringMap.Add("armor", num2.ToString());
		this.propStringMap.Add("hp", num3.ToString());
		this.propStringMap.Add("magicArmor", num4.ToString());
		this.propIntMap.Add("attack", num);
		this.propIntMap.Add("armor", num2);
		this.propIntMap.Add("hp", num3);
		this.propIntMap.Add("magicArmor", num4);
		// Combat power needs propIntMap filled, so this call must stay last.
		this.CountBattleCombat();
	}

	public Dictionary<string, string> GetBattlePropMap()
	{
		return this.propStringMap;
	}

	public Dictionary<string, int> GetBattlePropIntMap()
	{
		return this.propIntMap;
	}

	public void CountBattleCombat()
	{
		float num = 0f;
		num += (float)this.propIntMap["attack"] * GlobalConfig.GetInstance().battleCombatAttackCoef;
		num += (float)this.propIntMap["hp"] * GlobalConfig.GetInstance().battleCombatHpCoef;
		num += (float)this.propIntMap["armor"] * GlobalConfig.GetInstance().battleCombatArmorCoef;
		num += (float)this.propIntMap["magicArmor"] * GlobalConfig.GetInstance().battleCombatMagicArmorCoef;
		// The weighted sum is scaled by a global artifact rate and then truncated to int.
		num *= GlobalConfig.GetInstance().artifactBattleCombatRate;
		this.battleCombat_ = (int)num;
	}

	public int GetBattleCombate()
	{
		return this.battleCombat_;
	}

	public string GetName()
	{
		// Display name with the step appended, such as "Name+3".
		return LanguageManager.GetInstance().GetText("artifact_" + this.id + "_name") + "+" + this.step;
	}
}
