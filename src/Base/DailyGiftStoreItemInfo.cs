/*
 * Adapts a DailyGiftConfig into the GiftStoreItemInfo fields a daily VIP gift entry displays,
 * using the VIP level as id and taking the bought flag from StoreManager.HasBuyDayGiftBagLevel.
 */
using System;

namespace Base
{
	public class DailyGiftStoreItemInfo : GiftStoreItemInfo
	{
		public DailyGiftStoreItemInfo(object data)
		{
			// data must be a DailyGiftConfig; any other object leaves d null and the next line
			// throws.
			DailyGiftConfig d = data as DailyGiftConfig;
			this.mId = d.GetVipLevel();
			this.mItems = d.GetRewardItems();
			// mCurrency comes from the normal cost item while mDiscCurrency and the currency type
			// come from the cost item.
			this.mCurrency = d.GetNorCostItem().GetOffset();
			this.mCurrencyType = d.GetCostItem().GetItemType();
			this.mIsBuy  = StoreManager.GetInstance().HasBuyDayGiftBagLevel.IndexOf(mId) < 0 ? 0 : 1;
			this.mStoreType = (int)Base.OpenActionTimeType.TYPE_DAY;
			this.mEventId = StoreManager.GetInstance().GetStoreDiscountEventByType(this.mStoreType);
			this.mDiscCurrency = d.GetCostItem().GetOffset ();

		}

		public override string GetItemName()
		{
			return LanguageManager.GetInstance().GetText("_leve_vip_daily_gift_bag_title");
		}

		public override string GetGiftBagIconName()
		{
			return "ayd_bx1_open";
		}
	}
}
