/*
 * Holds one donation option parsed from config JSON: its id, the personal contribution, the guild
 * wealth added, the treasure score and a cost item. The cost comes from costInfo, a string that is
 * parsed again as JSON, and element 0 of the result becomes the cost item. The cost getters read
 * from that item.
 */
using UnityEngine;

namespace Base
{
    public class GuildDonateConfig
    {
        protected int mId;

        protected int mPersonDonate;

        protected int mGuildWealth;

        protected KnapsackItem costItem = null;

        protected int mTreasureScore;

        public GuildDonateConfig(JsonValue jsonValue)
        {
            mId = jsonValue.Get("id").GetInt();

            mPersonDonate = jsonValue.Get("devote").GetInt();

            mGuildWealth = jsonValue.Get("societyWealth").GetInt();

            mTreasureScore = jsonValue.Get("treasureScore").GetInt();

            // costInfo holds JSON text rather than a nested object, so it is parsed on its own and
            // element 0 becomes the cost.
            JsonValue costJson = JsonUtility.ToObjectFromJS(jsonValue.Get("costInfo").GetString());
            costItem = new KnapsackItem();
            costItem.Init(costJson.Get(0));
        }

        public int GetGuildDonateId()
        {
            return mId;
        }

        public int GetGuildDonateValue()
        {
            return mPersonDonate;
        }

        public int GetAddGuildWeath()
        {
            return mGuildWealth;
        }

        public KnapsackItem GetCost()
        {
            return costItem;
        }

        public int GetTreasureScore()
        {
            return mTreasureScore;
        }

        public int GetCostType()
        {
            return costItem.GetItemType();
        }

        public int GetCostNum()
        {
            // The cost amount is read through the item's GetOffset.
            return costItem.GetOffset();
        }
    }
}
