using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class NightmareManager : IBaseManager
    {
        private static NightmareManager instance_ = null;

        public static NightmareManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new NightmareManager();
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
