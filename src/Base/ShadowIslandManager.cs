using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class ShadowIslandManager : IBaseManager
    {
        private static ShadowIslandManager instance_ = null;

        public static ShadowIslandManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ShadowIslandManager();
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
