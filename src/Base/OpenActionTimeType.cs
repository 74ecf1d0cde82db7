namespace Base
{
	/// <summary>
	/// How often a store's stock renews.
	/// </summary>
	public enum OpenActionTimeType
	{
		TYPE_DAY = 1,
	}
}
