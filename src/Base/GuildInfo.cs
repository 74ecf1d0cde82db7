using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// The player's guild, from the guild info reply: its details ("societyDetailInfo") and its
	/// member list ("members").
	/// </summary>
	public class GuildInfo
	{
		protected JsonValue mGuildJson;
		protected string mGuildId;
		protected string mGuildName;
		protected int mGuildLevel;
		protected int mGuildLogoId;
		protected int mSocietyWealth;
		protected int mMaxMemberCount;
		protected List<GuildMemberInfo> mMemberList = new List<GuildMemberInfo>();

		public GuildInfo(JsonValue data)
		{
			mGuildJson = data.Get("societyDetailInfo");
			mGuildId = mGuildJson.Get("id").GetString();
			mGuildName = mGuildJson.Get("name").GetString();
			mGuildLevel = mGuildJson.Get("guildLevel").GetInt();
			mGuildLogoId = mGuildJson.Get("logoId").GetInt();
			mSocietyWealth = mGuildJson.Get("societyWealth").GetInt();
			mMaxMemberCount = mGuildJson.Get("maxMemberCount").GetInt();
			JsonValue members = data.Get("members");
			for (int i = 0; i < members.GetLength(); ++i)
			{
				mMemberList.Add(new GuildMemberInfo(members.Get(i)));
			}
		}

		public JsonValue GetGuildJson()
		{
			return mGuildJson;
		}

		public string GetGuildId()
		{
			return mGuildId;
		}

		public string GetGuildName()
		{
			return mGuildName;
		}

		public int GetGuildLevel()
		{
			return mGuildLevel;
		}

		public int GetGuildLogoId()
		{
			return mGuildLogoId;
		}

		public void SetGuildLogoId(int logoId)
		{
			mGuildLogoId = logoId;
			mGuildJson.Add("logoId", logoId);
		}

		public int GetSocietyWealth()
		{
			return mSocietyWealth;
		}

		public void AddWealth(int wealth)
		{
			mSocietyWealth += wealth;
		}

		/// <summary>
		/// Writes the wealth the player's donations added since the reply back into the guild
		/// details.
		/// </summary>
		public void SynPlayerDonate()
		{
			mGuildJson.Add("societyWealth", mSocietyWealth);
		}

		public int GetGuildCurMemberCount()
		{
			return mMemberList.Count;
		}

		public int GetGuildMaxMemberCount()
		{
			return mMaxMemberCount;
		}

		public List<GuildMemberInfo> GetGuildMemberList()
		{
			return mMemberList;
		}

		public GuildMemberInfo GetPlayerGuildInfo()
		{
			string gpId = PlayerInfo.GetInstance().GetGpId();
			for (int i = 0; i < mMemberList.Count; ++i)
			{
				if (mMemberList[i].GetId() == gpId)
				{
					return mMemberList[i];
				}
			}
			return null;
		}

		public void RemoveGuildMember(GuildMemberInfo memberInfo)
		{
			mMemberList.Remove(memberInfo);
		}

		/// <summary>
		/// The player hands the presidency to memberInfo and takes that member's duty.
		/// </summary>
		public void SetGuildPresident(GuildMemberInfo memberInfo)
		{
			GuildMemberInfo player = GetPlayerGuildInfo();
			if (player != null)
			{
				player.SetDuty(memberInfo.GetDuty());
			}
			memberInfo.SetDuty(GuildDuty.GUILD_DUTY_PRESIDENT);
			mGuildJson.Add("lordGpId", memberInfo.GetId());
		}

		/// <summary>
		/// A sub module is open once the guild level reaches the lowest level that opens it.
		/// </summary>
		public bool HasOpenSubModule(int submoduleId)
		{
			System.Collections.Hashtable minOpenLevel = GuildManager.GetInstance().GetMinOpenLevel();
			return minOpenLevel.ContainsKey(submoduleId) && mGuildLevel >= (int)minOpenLevel[submoduleId];
		}
	}
}
