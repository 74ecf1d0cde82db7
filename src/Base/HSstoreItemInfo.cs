namespace Base
{
	/// <summary>
	/// A shop item with a daily purchase limit: which item and how many, its price, and how many
	/// the player bought today.
	/// </summary>
	public class HSstoreItemInfo
	{
		private int mShopType;
		private int mItemIndex;
		private int mKnapsackType;
		private int mNum;
		private int mCurrency;
		private int mCurrencyType;
		private int mDailyBuyCount;

		public int HasBuyCount;

		public HSstoreItemInfo(int shopType, JsonValue data)
		{
			mShopType = shopType;
			mItemIndex = data.Get("itemIndex").GetInt();
			mKnapsackType = data.Get("type").GetInt();
			mNum = data.Get("num").GetInt();
			mCurrency = data.Get("currency").GetInt();
			mCurrencyType = data.Get("currencyType").GetInt();
			mDailyBuyCount = data.Get("dailyBuyCount").GetInt();
		}

		/// <summary>
		/// Purchases left today.
		/// </summary>
		public int CanBuyCount
		{
			get
			{
				return mDailyBuyCount - HasBuyCount;
			}
		}

		public int GetShopType()
		{
			return mShopType;
		}

		public int GetItemIndex()
		{
			return mItemIndex;
		}

		public int GetKnapsackType()
		{
			return mKnapsackType;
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

		public int GetDailyBuyCount()
		{
			return mDailyBuyCount;
		}
	}
}
