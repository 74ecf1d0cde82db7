/*
 * Holds one promotion parsed from the server's gift info. The panel later fills in the matched
 * store good and the original price from the goods list, and raises the bought count locally after
 * each diamond purchase.
 */
using UnityEngine;
using Base;

namespace Base
{
    public class PromotionInfo
    {

        string promotionTitle_;
        int promotionType_;
        int promotionMoney_;
        /// <summary>
        /// promotionIap_ is read from the "promotionPrice" key. It holds the iap string used to
        /// match goods, select buttons and look up localized prices.
        /// </summary>
        string promotionIap_;
        int costMoney_;
        int goodType_;
        RewardInfo reward_;
        GoodsInfo good_;
        /// <summary>
        /// costPrice_ is kept as a string. The panel searches it for an iapId and also parses it as
        /// an integer percentage rate.
        /// </summary>
        string costPrice_;
        float originalPrice_;
        int limitCount_;
        int boughtCount_;

        public PromotionInfo() { }

        public void Init(JsonValue json)
        {
            promotionTitle_ = json.Get("promotionTitle").GetString();
            promotionType_ = json.Get("promotionType").GetInt();
            promotionMoney_ = json.Get("promotionMoney").GetInt();
            goodType_ = json.Get("goodType").GetInt();
            costMoney_ = json.Get("costMoney").GetInt();
            promotionIap_ = json.Get("promotionPrice").GetString();
            costPrice_ = json.Get("costPrice").GetString();
            limitCount_ = json.Get("limitCount").GetInt();
            boughtCount_ = json.Get("boughtCount").GetInt();
            // The reward is built from the whole promotion object, so its fields share that JSON.
            reward_ = new RewardInfo(json);
        }

        public string GetPromotionTitle()
        {
            return promotionTitle_;
        }

        /// <summary>
        /// This returns true whenever a positive limit exists, whether or not the limit has been
        /// reached.
        /// </summary>
        public bool IsLimitBought()
        {
            return limitCount_ > 0;
        }

        public int GetLimitCount()
        {
            return limitCount_;
        }

        public void AddBoughtCount()
        {
            // Only the local count is raised; it is not sent back anywhere from here.
            boughtCount_++;
        }

        public int GetBoughtCount()
        {
            return boughtCount_;
        }

        public int GetPromotionType()
        {
            return promotionType_;
        }

        public int GetPromotionMoney()
        {
            return promotionMoney_;
        }

        public string GetPromotionIap()
        {
            return promotionIap_;
        }

        public string GetCostPrice()
        {
            return costPrice_;
        }

        public int GetCostMoney()
        {
            return costMoney_;
        }

        public int GetGoodType()
        {
            return goodType_;
        }

        public RewardInfo GetReward()
        {
            return reward_;
        }

        public void SetGood(GoodsInfo good)
        {
            good_ = good;
        }

        public GoodsInfo GetGood()
        {
            return good_;
        }

        public float GetOriginalPrice()
        {
            return originalPrice_;
        }

        public void SetOriginalValue(float value)
        {
            originalPrice_ = value;
        }
    }
}
