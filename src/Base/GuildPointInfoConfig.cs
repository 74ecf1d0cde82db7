namespace Base
{
	/// <summary>
	/// One guild stronghold: its config row (a monster point or a resource point) and the
	/// player's state on it from the stronghold reply.
	/// </summary>
	public class GuildPointInfoConfig
	{
		protected const int POINT_TYPE_MONSTER = 1;
		protected const int POINT_STATUS_GAIN = 1;

		protected int mId;
		protected int mType;
		protected int mMonsterFightCount;

		protected bool mIsUnlocked;
		protected int mStatus;
		protected int mBattleCount;
		protected int[] mTeam;

		public GuildPointInfoConfig(JsonValue json)
		{
			mId = json.Get("id").GetInt();
			mType = json.Get("type").GetInt();
			mMonsterFightCount = json.Get("dailyFightCount").GetInt();
			ClearPointInfo();
		}

		public int GetId()
		{
			return mId;
		}

		public bool IsMonster()
		{
			return mType == POINT_TYPE_MONSTER;
		}

		public void ClearPointInfo()
		{
			mIsUnlocked = false;
			mStatus = 0;
			mBattleCount = 0;
			mTeam = new int[0];
		}

		/// <summary>
		/// Reads this point's state from the reply's stronghold list; a point not in the list
		/// stays locked.
		/// </summary>
		public void RefreshPointConfig(JsonValue json)
		{
			JsonValue points = json.Get("strongholds");
			for (int i = 0; i < points.GetLength(); ++i)
			{
				JsonValue point = points.Get(i);
				if (point.Get("id").GetInt() != mId)
				{
					continue;
				}
				mIsUnlocked = true;
				mStatus = point.Get("status").GetInt();
				JsonValue team = point.Get("team");
				int[] ids = new int[team.GetLength()];
				for (int j = 0; j < ids.Length; ++j)
				{
					ids[j] = team.Get(j).GetInt();
				}
				SetTeamAndBattleCount(point.Get("battleCount").GetInt(), ids);
				return;
			}
		}

		public void SetTeamAndBattleCount(int battleCount, int[] team)
		{
			mBattleCount = battleCount;
			mTeam = team;
		}

		public bool IsUnClocked()
		{
			return mIsUnlocked;
		}

		/// <summary>
		/// The point holds gains the player can collect.
		/// </summary>
		public bool IsGainStatus()
		{
			return mStatus == POINT_STATUS_GAIN;
		}

		public int GetMonsterFightRemainCount()
		{
			return mMonsterFightCount - mBattleCount;
		}
	}
}
