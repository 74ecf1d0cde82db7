using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// One entry of a gift store: its id (a VIP level or a config index), the items in the bag,
	/// the normal price, the discounted price and their currency, and whether it is bought.
	/// </summary>
	public abstract class GiftStoreItemInfo
	{
		protected int mId;
		protected List<KnapsackItem> mItems = new List<KnapsackItem>();
		protected int mCurrency;
		protected int mCurrencyType;
		protected int mDiscCurrency;
		protected int mIsBuy;
		protected int mStoreType;
		protected int mEventId;

		public int GetId()
		{
			return mId;
		}

		/// <summary>
		/// The bag has no item type of its own; it is known by its id.
		/// </summary>
		public int GetItemId()
		{
			return mId;
		}

		public List<KnapsackItem> GetItems()
		{
			return mItems;
		}

		public int GetCurrency()
		{
			return mCurrency;
		}

		public int GetCurrencyType()
		{
			return mCurrencyType;
		}

		public int GetDicCurrency()
		{
			return mDiscCurrency;
		}

		public int GetIsBuy()
		{
			return mIsBuy;
		}

		public void SetIsBuy(int isBuy)
		{
			mIsBuy = isBuy;
		}

		public abstract string GetItemName();

		public abstract string GetGiftBagIconName();
	}
}
