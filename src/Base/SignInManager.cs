using System.Collections;

namespace Base
{
    /// <summary>
    /// Module manager in the load list; no caller reads any state from it yet, so it holds none.
    /// </summary>
    public class SignInManager : IBaseManager
    {
        private static SignInManager instance_ = null;

        public static SignInManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new SignInManager();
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
