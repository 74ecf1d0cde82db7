/// <summary>
/// Holds one config row linking a type and level to a needed exp value.
/// </summary>
public class ArtifactLevelConfig
{
	public int type
	{
		get;
		set;
	}

	public int level
	{
		get;
		set;
	}

	public int needExp
	{
		get;
		set;
	}
}
