namespace Base
{
	/// <summary>
	/// A guild skill as the server reports it: for a member, the level learned; for the guild
	/// (society), the highest level its members may learn.
	/// </summary>
	public class GuildSkillInfo
	{
		protected int mMemberSkillId;
		protected int mLevel;
		protected int mSocietySkillId;
		protected int mMaxLevel;

		public void InitMember(JsonValue json)
		{
			InitMember(json.Get("skillId").GetInt(), json.Get("level").GetInt());
		}

		public void InitMember(int skillId, int level)
		{
			mMemberSkillId = skillId;
			mLevel = level;
		}

		public void InitSociety(JsonValue json)
		{
			mSocietySkillId = json.Get("skillId").GetInt();
			mMaxLevel = json.Get("maxLevel").GetInt();
		}

		public int GetMemberSkillId()
		{
			return mMemberSkillId;
		}

		public int GetLevel()
		{
			return mLevel;
		}

		public int GetSocietySkillId()
		{
			return mSocietySkillId;
		}

		public int GetMaxLevel()
		{
			return mMaxLevel;
		}
	}
}
