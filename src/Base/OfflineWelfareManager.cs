using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class OfflineWelfareManager : IBaseManager
    {
        private static OfflineWelfareManager instance_ = null;

        public static OfflineWelfareManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new OfflineWelfareManager();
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
