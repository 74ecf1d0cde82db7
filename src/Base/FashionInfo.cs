namespace Base
{
	/// <summary>
	/// A costume the player owns: its id, its type and its level (1 when just gained).
	/// </summary>
	public class FashionInfo
	{
		private int mId;
		private int mType;
		private int mLevel = 1;

		public FashionInfo(JsonValue json)
		{
			mId = json.Get("id").GetInt();
			mType = json.Get("type").GetInt();
			if (json.HasKey("level"))
			{
				mLevel = json.Get("level").GetInt();
			}
		}

		public FashionInfo(int id, int type)
		{
			mId = id;
			mType = type;
		}

		public int GetId()
		{
			return mId;
		}

		public new int GetType()
		{
			return mType;
		}

		public int GetLevel()
		{
			return mLevel;
		}
	}
}
