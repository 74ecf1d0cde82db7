using System.Collections;

namespace Base
{
    /// <summary>
    /// Dark cave module state: the floor the player has reached and the eidolon ids of the
    /// player's dark cave team, as the server last gave them.
    /// </summary>
    public class DarkCaveManager : IBaseManager
    {
        private static DarkCaveManager instance_ = null;
        // The command that loads the player's dark cave.
        private const short CMD_LOAD_DARK_CAVE = 29701;

        private int[] mMyTeam = new int[0];
        private int mFloor;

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
            mFloor = 0;
        }

        public int[] GetMyTeam()
        {
            return mMyTeam;
        }

        public void SetMyTeam(int[] team)
        {
            mMyTeam = team;
        }

        public int GetFloor()
        {
            return mFloor;
        }

        /// <summary>
        /// Takes the cave's state from a server answer ("floor", "team").
        /// </summary>
        public void Load(JsonValue json)
        {
            mFloor = json.Get("floor").GetInt();
            JsonValue team = json.Get("team");
            mMyTeam = new int[team.GetLength()];
            for (int i = 0; i < mMyTeam.Length; i++)
            {
                mMyTeam[i] = team.Get(i).GetInt();
            }
        }

        public void SendLoadCommand(SystemDelegate.VoidDelegate callback)
        {
            SocketManager.GetInstance().Send(new SocketNetCommand(CMD_LOAD_DARK_CAVE, delegate (JsonValue json)
            {
                Load(json);
                callback();
            }));
        }
    }
}
