/*
 * Holds one VIP level's settings read from a JSON object: the level number, an experience range, a
 * linked id and three RewardInfo objects. Init must run before any getter, because until then the
 * ints are zero and the RewardInfo fields are null.
 */
namespace Base
{
	public class VipConfig
	{
		public VipConfig ()
		{
		}
		public void Init(JsonValue jsonData)
		{
			level_ = jsonData.Get("level").GetInt();
			startExp_ = jsonData.Get("start").GetInt();
			endExp_ = jsonData.Get("end").GetInt();
			giftEidolonId = jsonData.Get("connectId").GetInt();
			// All three RewardInfo objects are built from the same JSON object. Callers pick the
			// part they need through the accessor they call on each one, such as GetItems,
			// GetVipGiftCostItems or GetVipGiftNormalCostItems.
			rewardInfo_ = new RewardInfo(jsonData);
			buyCostInfo_ = new RewardInfo(jsonData);
            buyNormalCostInfo_ = new RewardInfo(jsonData);
		}
		public int GetLevel()
		{
			return level_;
		}
		public int GetStartExp()
		{
			return startExp_;
		}
		public int GetEndExp()
		{
			return endExp_;
		}
        public RewardInfo GetRewardInfo()
        {
            return rewardInfo_;
        }
        public RewardInfo GetNormalCostInfo()
        {
            return buyNormalCostInfo_;
        }
        public RewardInfo GetCostInfo()
		{
			return buyCostInfo_;
		}
		public int GetGiftEidolonId()
		{
			return giftEidolonId;
		}
		private int level_;                        // 等级
		private int startExp_;                     // 起始
		private int endExp_;                       // 终止
		private RewardInfo rewardInfo_;			   //奖品
		private RewardInfo buyCostInfo_;
        private RewardInfo buyNormalCostInfo_;
        private int giftEidolonId;
    }
}
