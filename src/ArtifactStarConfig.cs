/*
 * Holds one star row for an artifact. ArtifactInfo adds its four flat stats on top of the leveled
 * values, and Init makes sure costInfo is not null.
 */
using System.Collections.Generic;

public class ArtifactStarConfig
{
	public int id
	{
		get;
		set;
	}

	public int star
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

	public int assistRate
	{
		get;
		set;
	}

	public int normalSkillLevel
	{
		get;
		set;
	}

	public int mainSkillLevel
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
		if (this.costInfo == null)
		{
			this.costInfo = new List<KnapsackItem>();
		}
	}
}
