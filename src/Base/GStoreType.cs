namespace Base
{
	/// <summary>
	/// The tabs of the gift store.
	/// </summary>
	public enum GStoreType
	{
		mei_ri = 1,
		mall = 2,
	}
}
