using System.Collections;

namespace Base
{
	/// <summary>
	/// One row of the guild level table: the wealth needed to reach the level and the sub modules
	/// that open at it.
	/// </summary>
	public class GuildLevelConfig
	{
		protected int mLevel;
		protected int mNeedExp;
		protected int[] mOpenSubModules;

		public GuildLevelConfig(JsonValue json)
		{
			mLevel = json.Get("level").GetInt();
			mNeedExp = json.Get("needExp").GetInt();
			JsonValue modules = json.Get("openSubModule");
			mOpenSubModules = new int[modules.GetLength()];
			for (int i = 0; i < mOpenSubModules.Length; ++i)
			{
				mOpenSubModules[i] = modules.Get(i).GetInt();
			}
		}

		public int GetLevel()
		{
			return mLevel;
		}

		public int GetNeedExp()
		{
			return mNeedExp;
		}

		/// <summary>
		/// Records this level in minOpenLevel (sub module id to level) for each sub module it opens,
		/// where no lower level opens it already.
		/// </summary>
		public void RefreshMinOpenLevle(Hashtable minOpenLevel)
		{
			for (int i = 0; i < mOpenSubModules.Length; ++i)
			{
				int id = mOpenSubModules[i];
				if (!minOpenLevel.ContainsKey(id) || (int)minOpenLevel[id] > mLevel)
				{
					minOpenLevel[id] = mLevel;
				}
			}
		}
	}
}
