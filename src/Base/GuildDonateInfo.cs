/*
 * Pairs one donation config with the number of donations still allowed for it; the count can be
 * set directly or lowered by one.
 */
using UnityEngine;

namespace Base
{
    public class GuildDonateInfo
    {
        protected GuildDonateConfig mConfig;
        protected int mCanDonateCount;

        public GuildDonateInfo(GuildDonateConfig config, int canDonateCount = 0)
        {
            mConfig = config;
            mCanDonateCount = canDonateCount;
        }

        public int GetCanDonateCount()
        {
            return mCanDonateCount;
        }

        public int GetDonateId()
        {
            return mConfig.GetGuildDonateId();
        }

        public void UpdateCanDonateCount(int count)
        {
            mCanDonateCount = count;
        }

        /// <summary>
        /// Decrementing and then clamping keeps the count at zero or above: 1 becomes 0, and 0
        /// stays 0.
        /// </summary>
        public void SubCanDonateCount()
        {
            mCanDonateCount--;
            mCanDonateCount = mCanDonateCount >= 0 ? mCanDonateCount : 0;
        }

        public GuildDonateConfig GetDonateConfig()
        {
            return mConfig;
        }
    }
}
