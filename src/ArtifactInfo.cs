/*
 * Builds an owned artifact's state from server JSON and derives its battle stats. Init reads the
 * raw fields and asks EidolonManager to turn exp and stepExp into level and step. ProcessProp then
 * combines level growth, the star bonus and the step rate into four stats, stores them in two maps
 * and ends by computing a combat score. The maps and the score only hold real values after Init
 * has run.
 */
using System.Collections.Generic;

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
		// Level and step come from the exp totals, and ProcessProp reads them, so they must be set
		// before it is called.
		this.level = EidolonManager.GetInstance().GetArtifactLevel(this.id, this.exp);
		this.step = EidolonManager.GetInstance().GetArtifactStep(this.id, this.stepExp);
		this.ProcessProp();
	}

	private void ProcessProp()
	{
		this.propStringMap = new Dictionary<string, string>();
		this.propIntMap = new Dictionary<string, int>();
		ArtifactConfig artifactConfigById = EidolonManager.GetInstance().GetArtifactConfigById(this.id);
		// Level 1 gets the base value only, and each further level adds one growth step; e.g.
		// attack 100 with growth 10 at level 5 gives 140.
		int attack = artifactConfigById.attack + (this.level - 1) * artifactConfigById.attackGrowth;
		int armor = artifactConfigById.armor + (this.level - 1) * artifactConfigById.armorGrowth;
		int hp = artifactConfigById.hp + (this.level - 1) * artifactConfigById.hpGrowth;
		int magicArmor = artifactConfigById.magicArmor + (this.level - 1) * artifactConfigById.magicArmorGrowth;
		// Star and step configs are optional and a missing one adds nothing, but a missing base
		// config makes the growth lines above throw.
		ArtifactStarConfig artifactStarConfig = EidolonManager.GetInstance().GetArtifactStarConfig(this.id, this.star);
		if (artifactStarConfig != null)
		{
			attack += artifactStarConfig.attack;
			armor += artifactStarConfig.armor;
			hp += artifactStarConfig.hp;
			magicArmor += artifactStarConfig.magicArmor;
		}
		ArtifactStepConfig artifactStepConfig = EidolonManager.GetInstance().GetArtifactStepConfig(this.id, this.step);
		if (artifactStepConfig != null)
		{
			// allPropRate is per mille and scales the total after the star bonus, truncated to
			// int; e.g. 160 with rate 250 adds 40 to give 200.
			attack += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)attack);
			armor += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)armor);
			hp += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)hp);
			magicArmor += (int)((float)artifactStepConfig.allPropRate / 1000f * (float)magicArmor);
		}
		this.propStringMap.Add("attack", attack.ToString());
		this.propStringMap.Add("armor", armor.ToString());
		this.propStringMap.Add("hp", hp.ToString());
		this.propStringMap.Add("magicArmor", magicArmor.ToString());
		this.propIntMap.Add("attack", attack);
		this.propIntMap.Add("armor", armor);
		this.propIntMap.Add("hp", hp);
		this.propIntMap.Add("magicArmor", magicArmor);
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
		float battleCombat = 0f;
		// Needs all four keys in propIntMap, so calling this before ProcessProp throws; the
		// weighted sum is scaled by the artifact rate and then truncated to int.
		battleCombat += (float)this.propIntMap["attack"] * GlobalConfig.GetInstance().battleCombatAttackCoef;
		battleCombat += (float)this.propIntMap["hp"] * GlobalConfig.GetInstance().battleCombatHpCoef;
		battleCombat += (float)this.propIntMap["armor"] * GlobalConfig.GetInstance().battleCombatArmorCoef;
		battleCombat += (float)this.propIntMap["magicArmor"] * GlobalConfig.GetInstance().battleCombatMagicArmorCoef;
		battleCombat *= GlobalConfig.GetInstance().artifactBattleCombatRate;
		this.battleCombat_ = (int)battleCombat;
	}

	public int GetBattleCombate()
	{
		return this.battleCombat_;
	}

	public string GetName()
	{
		// Appends the step, e.g. step 3 gives the localized name followed by +3.
		return LanguageManager.GetInstance().GetText("artifact_" + this.id + "_name") + "+" + this.step;
	}
}
