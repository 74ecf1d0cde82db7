using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class EidolonStoryManager : IBaseManager
    {
        private static EidolonStoryManager instance_ = null;

        public static EidolonStoryManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new EidolonStoryManager();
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
