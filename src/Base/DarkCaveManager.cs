using System.Collections;

namespace Base
{
    /// <summary>
    /// Dark cave module state: the eidolon ids of the player's dark cave team.
    /// </summary>
    public class DarkCaveManager : IBaseManager
    {
        private static DarkCaveManager instance_ = null;

        private int[] mMyTeam = new int[0];

        public static DarkCaveManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new DarkCaveManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            yield return 0;
        }

        public void Clear()
        {
            mMyTeam = new int[0];
        }

        public int[] GetMyTeam()
        {
            return mMyTeam;
        }

        public void SetMyTeam(int[] team)
        {
            mMyTeam = team;
        }
    }
}
