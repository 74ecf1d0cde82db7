using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class BossPVEManager : IBaseManager
    {
        private static BossPVEManager instance_ = null;

        public static BossPVEManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new BossPVEManager();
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
