using System.Collections;

namespace Base
{
    /// <summary>
    /// Shadow island module state, as the server last gave it: the checkpoint to fight next (0 to
    /// 11, 12 once all are cleared) and the resets left.
    /// </summary>
    public class ShadowIslandManager : IBaseManager
    {
        private static ShadowIslandManager instance_ = null;
        // The command that loads the player's shadow island.
        private const short CMD_LOAD_SHADOW_ISLAND = 29601;

        private int mCheckpoint;
        private int mResetNums;

        public static ShadowIslandManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ShadowIslandManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            yield return 0;
        }

        public void Clear()
        {
            mCheckpoint = 0;
            mResetNums = 0;
        }

        public int GetCheckpoint()
        {
            return mCheckpoint;
        }

        public int GetResetNums()
        {
            return mResetNums;
        }

        /// <summary>
        /// Takes the island's state from a server answer ("checkpoint", "resetNums").
        /// </summary>
        public void Load(JsonValue json)
        {
            mCheckpoint = json.Get("checkpoint").GetInt();
            mResetNums = json.Get("resetNums").GetInt();
        }

        public void SendLoadCommand(SystemDelegate.VoidDelegate callback)
        {
            SocketNetCommand command = new SocketNetCommand(CMD_LOAD_SHADOW_ISLAND, delegate (JsonValue json)
            {
                Load(json);
                callback();
            }, delegate (JsonValue json)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText(ShadowIslandLanguageString.GetInstance().shadowisland_tip_getInfo_fail), true);
            });
            SocketManager.GetInstance().Send(command);
        }
    }
}
