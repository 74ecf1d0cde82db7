namespace Framework
{
    /// <summary>
    /// One story stage's config row: its id, name key, chapter and stage number in the chapter,
    /// and whether it is an ordinary (not a difficult) stage.
    /// </summary>
    public class StoryUIConfig
    {
        private int mId;
        private string mName;
        private int mChapterId;
        private int mLittleLevelId;
        private bool mIsOrdinary;

        public StoryUIConfig(JsonValue json)
        {
            mId = JsonUtility.GetInt(json, "id", 0);
            mName = JsonUtility.GetString(json, "name", string.Empty);
            mChapterId = JsonUtility.GetInt(json, "chapterId", 0);
            mLittleLevelId = JsonUtility.GetInt(json, "littleLevelId", 0);
            mIsOrdinary = JsonUtility.GetInt(json, "isOrdinary", 1) == 1;
        }

        public int GetId()
        {
            return mId;
        }

        public string GetName()
        {
            return mName;
        }

        public int GetChapterId()
        {
            return mChapterId;
        }

        public int GetLittleLevelId()
        {
            return mLittleLevelId;
        }

        public bool IsOrdinaryStory()
        {
            return mIsOrdinary;
        }
    }
}
