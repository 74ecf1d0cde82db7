namespace Base
{
    /// <summary>
    /// One beast the player owns.
    /// </summary>
    public class DragonInfo
    {
        private int mDragonId;

        public DragonInfo(JsonValue json)
        {
            mDragonId = JsonUtility.GetInt(json, "dragonId", 0);
        }

        public int GetDragonId()
        {
            return mDragonId;
        }
    }
}
