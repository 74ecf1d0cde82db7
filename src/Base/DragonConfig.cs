namespace Base
{
    /// <summary>
    /// A beast's config row: its id and nature.
    /// </summary>
    public class DragonConfig
    {
        private int mId;
        private int mNature;

        public DragonConfig(JsonValue json)
        {
            mId = JsonUtility.GetInt(json, "id", 0);
            mNature = JsonUtility.GetInt(json, "nature", 0);
        }

        public int GetId()
        {
            return mId;
        }

        public int GetNature()
        {
            return mNature;
        }
    }
}
