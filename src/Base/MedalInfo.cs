namespace Base
{
    /// <summary>
    /// One medal the player owns: its uid, item, level, star, category (slot kind) and the eidolon
    /// wearing it in which slot (0: none).
    /// </summary>
    public class MedalInfo
    {
        private string mId;
        private int mItemId;
        private int mLevel;
        private int mStar;
        private int mCategory;
        public int eidolonId;
        public int pos;

        public MedalInfo(JsonValue json)
        {
            mId = JsonUtility.GetString(json, "id", string.Empty);
            mItemId = JsonUtility.GetInt(json, "itemId", 0);
            mLevel = JsonUtility.GetInt(json, "level", 0);
            mStar = JsonUtility.GetInt(json, "star", 0);
            mCategory = JsonUtility.GetInt(json, "category", 0);
            eidolonId = JsonUtility.GetInt(json, "eidolonId", 0);
            pos = JsonUtility.GetInt(json, "pos", 0);
        }

        public string GetId()
        {
            return mId;
        }

        public int GetItemId()
        {
            return mItemId;
        }

        public int GetLevel()
        {
            return mLevel;
        }

        public int GetStar()
        {
            return mStar;
        }

        public int GetCategroyInt()
        {
            return mCategory;
        }
    }
}
