/*
 * Adapts a mall-mode DailyGiftConfig into GiftStoreItemInfo fields, using the config index as id
 * so that DailyMallStoreItemController can look the config up again by that id.
 */
namespace Base
{
	public class DailyMallGiftStoreItemInfo :GiftStoreItemInfo
	{
		public DailyMallGiftStoreItemInfo(object data){
			DailyGiftConfig d = data as DailyGiftConfig;
			this.mId = d.GetIndex();
			this.mItems = d.GetRewardItems();
			// Both prices use the first purchase tier; the controller later shows the tier that
			// matches the current purchase count.
			this.mCurrency = d.GetMallCurrencyByCount (0);
			this.mCurrencyType = d.GetMallCurrencyType ();


			// Starts unbought; DailyMallStoreItemController.RefreshBtn sets the flag from the
			// stored purchase count.
			this.mIsBuy = 0;
			this.mStoreType = 2;
			this.mEventId = StoreManager.GetInstance().GetStoreDiscountEventByType(this.mStoreType);
			this.mDiscCurrency = d.GetMallCurrencyByCount (0);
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
