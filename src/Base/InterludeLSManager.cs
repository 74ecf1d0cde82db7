using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class InterludeLSManager : IBaseManager
    {
        private static InterludeLSManager instance_ = null;

        public static InterludeLSManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new InterludeLSManager();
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
