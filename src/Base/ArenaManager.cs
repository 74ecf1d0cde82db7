using System.Collections;

namespace Base
{
    /// <summary>
    /// Arena module state: whether the arena tip should show because the player's arena standing
    /// changed.
    /// </summary>
    public class ArenaManager : IBaseManager
    {
        private static ArenaManager instance_ = null;

        public bool IsShowTip;

        public static ArenaManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ArenaManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            yield return 0;
        }

        public void Clear()
        {
            IsShowTip = false;
        }
    }
}
