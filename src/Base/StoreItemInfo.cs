namespace Base
{
	/// <summary>
	/// One row of a refreshable shop's stock (the "data" of commands 22507/22508): which item and
	/// how many, its price, and whether it is already bought (1) or not (0).
	/// </summary>
	public class StoreItemInfo
	{
		private int mItemIndex;
		private int mItemId;
		private int mNum;
		private int mCurrency;
		private int mCurrencyType;
		private int mIsBuy;

		public StoreItemInfo(JsonValue data)
		{
			mItemIndex = JsonUtility.GetInt(data, "itemIndex", 0);
			mItemId = JsonUtility.GetInt(data, "type", 0);
			mNum = JsonUtility.GetInt(data, "num", 0);
			mCurrency = JsonUtility.GetInt(data, "currency", 0);
			mCurrencyType = JsonUtility.GetInt(data, "currencyType", 0);
			mIsBuy = JsonUtility.GetInt(data, "isBuy", 0);
		}

		public int GetItemIndex()
		{
			return mItemIndex;
		}

		public int GetItemId()
		{
			return mItemId;
		}

		public int GetNum()
		{
			return mNum;
		}

		public int GetCurrency()
		{
			return mCurrency;
		}

		public int GetCurrencyType()
		{
			return mCurrencyType;
		}

		public int GetIsBuy()
		{
			return mIsBuy;
		}

		public void SetIsBuy(int isBuy)
		{
			mIsBuy = isBuy;
		}
	}
}
