/*
 * Holds five awakening levels, set once at construction and never changed afterwards. AwakeManager
 * keeps one per eidolon and hands out an all-zero one for any eidolon it has none for.
 */
namespace Base
{
	/// <summary>
	/// The awakening levels of one eidolon's five attributes.
	/// </summary>
	public class AwakeInfo
	{
		private int mAttackLevel;
		private int mArmorLevel;
		private int mHPLevel;
		private int mMagicAttackLevel;
		private int mMagicArmorLevel;

		/// <summary>
		/// Nothing awakened.
		/// </summary>
		public AwakeInfo()
		{
		}

		public AwakeInfo(JsonValue json)
		{
			// Each level comes from its own key in the eidolon's awake entry.
			mAttackLevel = json.Get("attackLevel").GetInt();
			mArmorLevel = json.Get("armorLevel").GetInt();
			mHPLevel = json.Get("hpLevel").GetInt();
			mMagicAttackLevel = json.Get("magicAttackLevel").GetInt();
			mMagicArmorLevel = json.Get("magicArmorLevel").GetInt();
		}

		public int GetAttackLevel()
		{
			return mAttackLevel;
		}

		public int GetArmoLevel()
		{
			return mArmorLevel;
		}

		public int GetHPLevel()
		{
			return mHPLevel;
		}

		public int GetMagicAttackLevel()
		{
			return mMagicAttackLevel;
		}

		public int GetMagicArmorLevel()
		{
			return mMagicArmorLevel;
		}
	}
}
