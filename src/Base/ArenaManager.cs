using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Arena module state: whether the arena tip should show because the player's arena standing
    /// changed, and the player's rank, the reward of that rank and the battle logs as last loaded.
    /// </summary>
    public class ArenaManager : IBaseManager
    {
        private static ArenaManager instance_ = null;
        // The command that loads the player's arena rank, its reward and the logs.
        private const short CMD_LOAD_ARENA = 29001;

        public bool IsShowTip;

        private int mRank;
        private JsonValue mRewardInfo = JsonValue.Array();
        private List<ArenaLogsInfo> mLogs = new List<ArenaLogsInfo>();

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
            mRank = 0;
            mRewardInfo = JsonValue.Array();
            mLogs.Clear();
        }

        public int GetRank()
        {
            return mRank;
        }

        public JsonValue GetRewardInfo()
        {
            return mRewardInfo;
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public List<ArenaLogsInfo> GetLogs()
        {
            return mLogs;
        }

        public void SendLoadArenaCommand(SystemDelegate.VoidDelegate callback)
        {
            SocketNetCommand command = new SocketNetCommand(CMD_LOAD_ARENA, delegate (JsonValue json)
            {
                mRank = json.Get("rank").GetInt();
                mRewardInfo = json.Get("rewardInfo");
                mLogs.Clear();
                JsonValue logs = json.Get("logs");
                for (int i = 0; i < logs.GetLength(); i++)
                {
                    mLogs.Add(new ArenaLogsInfo(logs.Get(i)));
                }
                mLogs.Sort();
                IsShowTip = false;
                callback();
            });
            SocketManager.GetInstance().Send(command);
        }
    }
}
