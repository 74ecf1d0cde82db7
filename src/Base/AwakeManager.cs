/*
 * A lazily created singleton. Init subscribes to the fetch_player_info event, and Clear
 * unsubscribes and empties the per-eidolon levels. Each such event writes its awakeInfo entries
 * into mAwakeDic by eidolonId, and RefreshLocalAwakeDic lets other code replace a single entry.
 * The cost table is read only when GetAwakeCostMoney first needs it, and it stays loaded after
 * Clear.
 */
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Module manager for eidolon awakening.
    /// </summary>
    public class AwakeManager : IBaseManager
    {
        private const string AWAKE_CONFIG_PATH = "GameConfigAwake";

        private static AwakeManager instance_ = null;

        /// <summary>
        /// Null until the first cost lookup loads it.
        /// </summary>
        private Dictionary<string, AwakeConfig> mAwakeConfigs;

        private Dictionary<int, AwakeInfo> mAwakeDic = new Dictionary<int, AwakeInfo>();

        public static AwakeManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new AwakeManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            // The single yield makes Init a coroutine step that finishes right after subscribing.
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            mAwakeDic.Clear();
        }

        /// <summary>
        /// The player's awakenings: [{"eidolonId", the levels...}].
        /// </summary>
        private void OnLoadNetInfo(JsonValue json)
        {
            JsonValue awakes = json.Get("awakeInfo");
            // Only the eidolons listed in the reply are overwritten, and entries missing from it
            // stay as they were.
            for (int i = 0; i < awakes.GetLength(); i++)
            {
                RefreshLocalAwakeDic(new AwakeInfo(awakes.Get(i)), awakes.Get(i).Get("eidolonId").GetInt());
            }
        }

        public void RefreshLocalAwakeDic(AwakeInfo info, int eidolonId)
        {
            mAwakeDic[eidolonId] = info;
        }

        /// <summary>
        /// The eidolon's awakening; all levels 0 when it has none.
        /// </summary>
        public AwakeInfo GetCurItemDic(int eidolonId)
        {
            AwakeInfo info;
            if (!mAwakeDic.TryGetValue(eidolonId, out info))
            {
                // The empty AwakeInfo is not stored, so each miss returns a new object.
                info = new AwakeInfo();
            }
            return info;
        }

        /// <summary>
        /// The cost of raising awake attribute type to level; null when the table has none. The
        /// table is read on first use.
        /// </summary>
        public AwakeConfig GetAwakeCostMoney(int level, int type)
        {
            if (mAwakeConfigs == null)
            {
                mAwakeConfigs = new Dictionary<string, AwakeConfig>();
                JsonValue rows = BJUtility.LoadJsonConfig(AWAKE_CONFIG_PATH).Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    AwakeConfig row = new AwakeConfig(rows.Get(i));
                    // Level 3 with type 2 is stored under "3_2", and a repeated pair keeps the
                    // last row.
                    mAwakeConfigs[row.level + "_" + row.type] = row;
                }
            }
            AwakeConfig config;
            mAwakeConfigs.TryGetValue(level + "_" + type, out config);
            return config;
        }
    }
}
