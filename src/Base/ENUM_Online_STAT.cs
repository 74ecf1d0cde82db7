namespace Base
{
	/// <summary>
	/// Online state thresholds in minutes since the last update: below EOS_Online a player counts
	/// as online.
	/// </summary>
	public enum ENUM_Online_STAT
	{
		EOS_Online = 10,
	}
}
