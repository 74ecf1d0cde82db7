using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class SummonManager : IBaseManager
    {
        private static SummonManager instance_ = null;

        public static SummonManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new SummonManager();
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
