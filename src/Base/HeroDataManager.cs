using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class HeroDataManager : IBaseManager
    {
        private static HeroDataManager instance_ = null;

        public static HeroDataManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new HeroDataManager();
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
