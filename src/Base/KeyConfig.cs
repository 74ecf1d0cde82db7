namespace Base
{
	public static class KeyConfig
	{
		/// <summary>
		/// Store type of the mall daily gifts, the key of their purchase counts in StoreManager
		/// and the shopType of their buy request.
		/// </summary>
		public const int TYPE_MALL_DAY_GIFT = 1;
	}
}
