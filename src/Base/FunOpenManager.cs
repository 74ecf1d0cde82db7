using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class FunOpenManager : IBaseManager
    {
        private static FunOpenManager instance_ = null;

        public static FunOpenManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new FunOpenManager();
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
