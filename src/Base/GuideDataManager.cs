using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class GuideDataManager : IBaseManager
    {
        private static GuideDataManager instance_ = null;

        public static GuideDataManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new GuideDataManager();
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
