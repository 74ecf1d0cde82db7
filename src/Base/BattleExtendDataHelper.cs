namespace Base
{
    /// <summary>
    /// Reads the fields a battle's handler put in the extend data ("battleInfo") of the battle shown.
    /// </summary>
    public static class BattleExtendDataHelper
    {
        public static int GetStoryId()
        {
            return GetInt("storyId");
        }

        public static int GetHeroStoryIndex()
        {
            return GetInt("storyIndex");
        }

        public static int GetHeroStoryMenuId()
        {
            return GetInt("menuId");
        }

        private static int GetInt(string key)
        {
            return JsonUtility.GetInt(TBBattleContext.GetInstance().GetBattleExtendData(), key, 0);
        }
    }
}
