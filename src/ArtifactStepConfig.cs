/*
 * Holds one step row for an artifact. ArtifactInfo applies its per-mille allPropRate to all four
 * stats, and Init makes sure the skill list is not null.
 */
using System.Collections.Generic;

public class ArtifactStepConfig
{
	public int id
	{
		get;
		set;
	}

	public int step
	{
		get;
		set;
	}

	public int needExp
	{
		get;
		set;
	}

	public int levelLimit
	{
		get;
		set;
	}

	public List<ArtifactSkillInfo> placeSkillInfo
	{
		get;
		set;
	}

	public int allPropRate
	{
		get;
		set;
	}

	public void Init()
	{
		if (this.placeSkillInfo == null)
		{
			this.placeSkillInfo = new List<ArtifactSkillInfo>();
		}
	}
}
