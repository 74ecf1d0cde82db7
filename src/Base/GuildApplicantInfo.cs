/*
 * Holds one guild applicant's data, parsed once from a JSON object by the constructor through Init
 * and returned by plain getters. fromLastUpdateTime arrives in seconds. It is kept raw for the
 * online check, turned into whole days for GetFromLastUpdateTime, and given to GuildManager for a
 * display string.
 */
using UnityEngine;
 
namespace Base
{
    public class GuildApplicantInfo
    {
        protected string mGpId;
        protected string mName;
        protected int mIconId;
        protected int mLevel;
        protected int mFightPower;
        protected int mFromLastUpdateTime;
        protected int mFromLastUpdateSeconds;
        protected string mLastUpDateTime;
        protected int mVIPLeve;
        /// <summary>
        /// Set only by GetMemberOnlineStat, which recomputes it on every call.
        /// </summary>
        protected bool mOnline;
        /// <summary>
        /// Seconds in a day, used to turn the raw gap into whole days.
        /// </summary>
        protected const int DAY_SECOND = 86400;
        
        public GuildApplicantInfo(JsonValue json)
        {
            Init(json);
        }

        protected void Init(JsonValue data)
        {
            mGpId = data.Get("gpId").GetString();
            mName = data.Get("name").GetString();
            mIconId = data.Get("icon").GetInt();
            mLevel = data.Get("level").GetInt();
            mFightPower = data.Get("battleCombat").GetInt();
            mFromLastUpdateTime = data.Get("fromLastUpdateTime").GetInt();
            // The raw seconds are saved before the division below overwrites the field. For
            // example, 200000 seconds gives 2 days by integer division, while 200000 stays here.
            mFromLastUpdateSeconds = mFromLastUpdateTime;
            mFromLastUpdateTime = mFromLastUpdateTime / DAY_SECOND;
            mLastUpDateTime = GuildManager.GetInstance().GetLastUpTime(data.Get("fromLastUpdateTime").GetInt());
            mVIPLeve = data.Get("vipLevel").GetInt();            
        }

        public bool GetMemberOnlineStat()
        {
            // Whole minutes since the last update are compared with the integer value of
            // ENUM_Online_STAT.EOS_Online. For example, 119 seconds is 1 minute, which counts as
            // online when that value is above 1.
            int min = mFromLastUpdateSeconds / (60);

            if (min < ((int)ENUM_Online_STAT.EOS_Online))
            {                
                mOnline = true;
            }
            else
            {
                mOnline = false;
            }
            return mOnline;
        }

        public string GetId()
        {
            return mGpId;
        }
        public string GetLastUpdateTime()
        {
            return mLastUpDateTime;
        }
        public int GetVIPLeve()
        {
            return mVIPLeve;
        }
        public string GetName()
        {
            return mName;
        }
        
        public int GetIconId()
        {
            return mIconId;
        }
        
        public int GetLevel()
        {
            return mLevel;
        }
        
        public int GetFightPower()
        {
            return mFightPower;
        }
        
        public int GetFromLastUpdateTime()
        {
            return mFromLastUpdateTime;
        }
    }
}
