using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class EnergyStoryManager : IBaseManager
    {
        private static EnergyStoryManager instance_ = null;

        public static EnergyStoryManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new EnergyStoryManager();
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
