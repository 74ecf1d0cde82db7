/*
 * One all-task reward row: its id, the number of claimed tasks it needs (ActivityNPData compares
 * this with the count of received task ids), and the reward info built from the same json row.
 */
using UnityEngine;

namespace Base
{
    public class ActivityNPRewardConfig
    {
        private int mId;
        private int mTargetNum;
        private RewardInfo mRewardInfo;

        public ActivityNPRewardConfig(JsonValue json)
        {
            mId = json.Get("id").GetInt();
            mTargetNum = json.Get("targetNum").GetInt();
            mRewardInfo = new RewardInfo(json);
        }

        public int GetId()
        {
            return mId;
        }

        public int GetTargetValue()
        {
            return mTargetNum;
        }

        public RewardInfo GetRewardInfo()
        {
            return mRewardInfo;
        }
    }
}
