/*
 * Holds one artifact's base stats, per-level growth, skill ids and cost list; ArtifactInfo reads
 * the base and growth values to build leveled stats.
 */
using System.Collections.Generic;

public class ArtifactConfig
{
	public int id
	{
		get;
		set;
	}

	public int type
	{
		get;
		set;
	}

	public int attack
	{
		get;
		set;
	}

	public int hp
	{
		get;
		set;
	}

	public int armor
	{
		get;
		set;
	}

	public int magicArmor
	{
		get;
		set;
	}

	public int levelUpType
	{
		get;
		set;
	}

	public int attackGrowth
	{
		get;
		set;
	}

	public int hpGrowth
	{
		get;
		set;
	}

	public int armorGrowth
	{
		get;
		set;
	}

	public int magicArmorGrowth
	{
		get;
		set;
	}

	public int normalSkillId
	{
		get;
		set;
	}

	public int mainSkillId
	{
		get;
		set;
	}

	public List<KnapsackItem> costInfo
	{
		get;
		set;
	}

	public void Init()
	{
		// An existing list is kept; only a missing one is replaced with an empty list, so callers
		// can iterate without a null check.
		if (this.costInfo == null)
		{
			this.costInfo = new List<KnapsackItem>();
		}
	}

	public string GetName()
	{
		return LanguageManager.GetInstance().GetText("artifact_" + this.id + "_name");
	}
}
