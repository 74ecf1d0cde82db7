namespace Base
{
	/// <summary>
	/// Price table row of one item type: what it sells for, in which currency, and its quality
	/// (the colour of its name).
	/// </summary>
	public class ItemPriceConfig
	{
		public int itemType { get; set; }

		public int price { get; set; }

		public int currencyType { get; set; }

		public int quality { get; set; }

		public int GetItemType()
		{
			return itemType;
		}

		public int GetPrice()
		{
			return price;
		}

		public int GetCurrencyType()
		{
			return currencyType;
		}

		public int GetQuality()
		{
			return quality;
		}
	}
}
