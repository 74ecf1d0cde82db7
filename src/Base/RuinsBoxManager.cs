using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class RuinsBoxManager : IBaseManager
    {
        private static RuinsBoxManager instance_ = null;

        public static RuinsBoxManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new RuinsBoxManager();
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
