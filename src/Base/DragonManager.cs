/*
 * Keeps the player's dragons by id, rebuilt from the "dragons" array each time the player data
 * event fires. It also keeps the dragon config table, which is read from the config file the first
 * time a config is requested. Init subscribes to the event. Clear unsubscribes and empties the
 * owned dragons but keeps the config table.
 */
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Module manager for dragons (beasts): those the player owns ("dragons" of the player data)
    /// and the beasts' config rows.
    /// </summary>
    public class DragonManager : IBaseManager
    {
        private const string DRAGON_CONFIG_PATH = "GameConfigDragon";

        private static DragonManager instance_ = null;

        private Dictionary<int, DragonInfo> mDragonMap = new Dictionary<int, DragonInfo>();
        /// <summary>
        /// Null until the first GetConfigById call fills it, after which it is never rebuilt.
        /// </summary>
        private Dictionary<int, DragonConfig> mConfigMap;

        public static DragonManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new DragonManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            mDragonMap.Clear();
        }

        private void OnLoadNetInfo(JsonValue userJson)
        {
            // Each event is a full reload: dragons missing from the new data are dropped, and a
            // repeated dragon id keeps its last entry.
            mDragonMap.Clear();
            JsonValue dragons = userJson.Get("dragons");
            for (int i = 0; i < dragons.GetLength(); i++)
            {
                DragonInfo info = new DragonInfo(dragons.Get(i));
                mDragonMap[info.GetDragonId()] = info;
            }
        }

        /// <summary>
        /// The map itself is returned, not a copy, so callers see later reloads and clears.
        /// </summary>
        public Dictionary<int, DragonInfo> GetDragonMap()
        {
            return mDragonMap;
        }

        /// <summary>
        /// The beast's config row, or null; the table is read on first use.
        /// </summary>
        public DragonConfig GetConfigById(int dragonId)
        {
            if (mConfigMap == null)
            {
                mConfigMap = new Dictionary<int, DragonConfig>();
                JsonValue rows = BJUtility.LoadJsonConfig(DRAGON_CONFIG_PATH).Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    DragonConfig config = new DragonConfig(rows.Get(i));
                    mConfigMap[config.GetId()] = config;
                }
            }
            DragonConfig result;
            // An unknown id leaves result null, and null is returned.
            mConfigMap.TryGetValue(dragonId, out result);
            return result;
        }
    }
}
