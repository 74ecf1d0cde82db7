using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// World boss module: the bosses and the days they fight (GameConfigBossPVE), each boss's
    /// levels (GameConfigBossLevel), and the level each boss has reached, as the server last gave
    /// it.
    /// </summary>
    public class BossPVEManager : IBaseManager
    {
        private static BossPVEManager instance_ = null;
        private const string BOSS_CONFIG_PATH = "GameConfigBossPVE";
        private const string BOSS_LEVEL_CONFIG_PATH = "GameConfigBossLevel";
        // The command that loads the level each boss has reached.
        private const short CMD_LOAD_BOSS = 29501;

        private List<BossPVEConfig> mBossConfigs = new List<BossPVEConfig>();
        private List<BossLevelConfig> mLevelConfigs = new List<BossLevelConfig>();
        private Dictionary<int, int> mBossLevels = new Dictionary<int, int>();

        public static BossPVEManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new BossPVEManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            JsonValue bosses = BJUtility.LoadJsonConfig(BOSS_CONFIG_PATH).Get("root");
            for (int i = 0; i < bosses.GetLength(); i++)
            {
                mBossConfigs.Add(new BossPVEConfig(bosses.Get(i)));
            }
            JsonValue levels = BJUtility.LoadJsonConfig(BOSS_LEVEL_CONFIG_PATH).Get("root");
            for (int i = 0; i < levels.GetLength(); i++)
            {
                mLevelConfigs.Add(new BossLevelConfig(levels.Get(i)));
            }
            yield return 0;
        }

        public void Clear()
        {
            mBossConfigs.Clear();
            mLevelConfigs.Clear();
            mBossLevels.Clear();
        }

        public List<BossPVEConfig> GetBossConfigs()
        {
            return mBossConfigs;
        }

        /// <summary>
        /// The config of the level the boss has reached; null when it has none.
        /// </summary>
        public BossLevelConfig GetCurLevelConfig(int bossId)
        {
            int level;
            mBossLevels.TryGetValue(bossId, out level);
            return mLevelConfigs.Find(c => c.GetBossId() == bossId && c.GetBossLevel() == level);
        }

        /// <summary>
        /// Takes the bosses' levels from a server answer ("bosses": {"bossId", "level"}).
        /// </summary>
        public void Load(JsonValue json)
        {
            JsonValue bosses = json.Get("bosses");
            for (int i = 0; i < bosses.GetLength(); i++)
            {
                mBossLevels[bosses.Get(i).Get("bossId").GetInt()] = bosses.Get(i).Get("level").GetInt();
            }
        }

        public void SendLoadCommand(SystemDelegate.VoidDelegate callback)
        {
            SocketManager.GetInstance().Send(new SocketNetCommand(CMD_LOAD_BOSS, delegate (JsonValue json)
            {
                Load(json);
                callback();
            }));
        }
    }
}
