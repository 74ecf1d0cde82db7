/*
 * Parses one gift-bag configuration record from JSON and answers price and purchase-limit
 * questions about it. The constructor always reads the VIP level, the index, the rewards, and the
 * first cost and normal-cost items. With isMall set, it also reads a currency type, a per-purchase
 * price list and a per-VIP purchase-limit list. GetMallCurrencyByCount and GetVipBuyCount turn
 * those lists into the price of the next purchase and the limit for a VIP level.
 */
using System.Collections.Generic;

namespace Base
{
	public class DailyGiftConfig
	{
		private int mVipLv;
		private int mIndex;
		private List<KnapsackItem> mRewardItems;
		private KnapsackItem mCostItem;
		private KnapsackItem mNorCostItem;
		public bool isMall = false;
		private int mallCurrencyType;
		private Dictionary<int, int> mallVipbuyCount = new Dictionary<int, int>();
		private List<int> mallCostList = new List<int>();

		public DailyGiftConfig(JsonValue data,bool isMall_=false)
		{
			this.isMall = isMall_;
			this.mVipLv = data["vipLevel"].GetInt();
			this.mIndex = data["index"].GetInt();
			// The data must yield at least one cost item and one normal cost item, since element 0
			// of each is taken.
			this.mRewardItems = new RewardInfo(data).GetItems();
			this.mCostItem = new RewardInfo(data).GetCostItems()[0];
			this.mNorCostItem = new RewardInfo(data).GetVipGiftNormalCostItems()[0];

	        if (isMall)
	        {
				this.mallCurrencyType = data["currencyType"].GetInt();
				JsonValue tempJson = new JsonValue();
				tempJson = JsonUtility.ToObjectFromJS(data["currency"].GetString());
				for(int i=0;i<tempJson.GetLength();i++){
					mallCostList.Add(tempJson[i].GetInt());
				}

				// Limits are keyed by array position, so position i holds the limit for VIP level
				// i.
				tempJson = JsonUtility.ToObjectFromJS(data["vipCountInfo"].GetString());
				for(int i=0;i<tempJson.GetLength();i++){
					mallVipbuyCount[i]=tempJson[i].GetInt();
				}

	        }
		}
		/// <summary>
		/// A missing key falls back to the largest limit among lower keys, or 0 when there is none;
		/// for example, limits [2,5,8] with VIP 7 give 8. DailyMallStoreItemController treats a
		/// result of 0 as no limit.
		/// </summary>
		public int GetVipBuyCount(int vip){
			if (mallVipbuyCount.ContainsKey (vip)) {
				return mallVipbuyCount [vip];
			} else {
				int lastVip = 0;
				foreach (var item in mallVipbuyCount) {
					if (vip > item.Key) {
						if (lastVip < item.Value) {
							lastVip = item.Value;
						}
					}
				}
				return lastVip;
			}

		}

		public int GetMallCurrencyType()
		{
			return this.mallCurrencyType;
		}
		
		/// <summary>
		/// count is the number already bought; past the end the last price repeats, so prices
		/// [10,20,40] with count 5 give 40. An empty list gives 0.
		/// </summary>
		public int GetMallCurrencyByCount(int count){
			if (this.mallCostList.Count <= 0) {
				return 0;
			}
			if (count < this.mallCostList.Count) {
				return this.mallCostList [count];
			} else {
				return this.mallCostList [this.mallCostList.Count-1];
			}
		}
		
		public int GetVipLevel()
		{

			return this.mVipLv;
		}

		public int GetIndex()
		{
			return this.mIndex;
		}


		public List<KnapsackItem> GetRewardItems()
		{
			return this.mRewardItems;
		}

		public KnapsackItem GetCostItem()
		{
			return mCostItem;
		}
		public KnapsackItem GetNorCostItem()
		{
			return mNorCostItem;
		}
	}
}
