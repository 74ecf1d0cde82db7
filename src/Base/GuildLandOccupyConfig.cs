namespace Base
{
	/// <summary>
	/// One territory (chapter) of the guild land occupation.
	/// </summary>
	public class GuildLandOccupyConfig
	{
		protected int mChapterId;
		protected string mTitle;

		public GuildLandOccupyConfig(JsonValue json)
		{
			mChapterId = json.Get("chapterId").GetInt();
			mTitle = json.Get("title").GetString();
		}

		public int GetChapterId()
		{
			return mChapterId;
		}

		/// <summary>
		/// The language key of the territory's name.
		/// </summary>
		public string GetTitle()
		{
			return mTitle;
		}
	}
}
