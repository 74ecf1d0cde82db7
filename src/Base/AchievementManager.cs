using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class AchievementManager : IBaseManager
    {
        private static AchievementManager instance_ = null;

        public static AchievementManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new AchievementManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            yield return 0;
        }

        public void Clear()
        {
        }
    }
}
