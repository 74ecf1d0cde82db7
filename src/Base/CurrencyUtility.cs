namespace Base
{
	public static class CurrencyUtility
	{
		/// <summary>
		/// The amount with thousands separators, e.g. 1234567 as "1,234,567".
		/// </summary>
		public static string GetCommaNum(int num)
		{
			return num.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
