using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class MainTaskManager : IBaseManager
    {
        private static MainTaskManager instance_ = null;

        public static MainTaskManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new MainTaskManager();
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
