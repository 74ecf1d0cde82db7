/// <summary>
/// Pairs a skill id with a level, as held in step config lists.
/// </summary>
public class ArtifactSkillInfo
{
	public int skillId
	{
		get;
		set;
	}

	public int level
	{
		get;
		set;
	}
}
