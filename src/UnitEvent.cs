/// <summary>
/// Holds the event name broadcast with whether a unit can be placed.
/// </summary>
public class UnitEvent
{
	public const string JUDGE_UNIT_PUT = "judge_unit_put";
	public UnitEvent()
	{
		
	
	}
}
