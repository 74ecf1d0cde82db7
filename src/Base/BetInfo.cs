/*
 * Holds one betting match, parsed from JSON by Load and then read by the list rows, which also
 * write the bet flags back after a successful bet. The attack and defend sides are kept as JSON
 * objects and queried again on every getter call. Also defines BossLevelConfig, a record built
 * from a boss-level JSON object.
 */
using UnityEngine;
using SystemDelegate;

public class BetInfo
{
    #region 数据

    private int session;
    private bool isOver;
    private string worldPvpType;
    private bool hasBet;
    private JsonValue attackJson;
    private JsonValue defendJson;

    private int groupNum;
    private long logId;

    bool attackBetWin_;
    bool defendBetWin_;

    #endregion

    public BetInfo()
    {
    }

    /// <summary>
    /// hasBet and logId are overwritten only when present. On a fresh instance they stay false and
    /// 0, and on a reused one they keep their previous values. Every other field is read
    /// unconditionally.
    /// </summary>
    public void Load(JsonValue json)
    {
        session = json.Get("session").GetInt();
        isOver = json.Get("isOver").GetBoolean();
        worldPvpType = json.Get("worldPvpType").GetString();
        if (!json.Get("hasBet").IsNull())
        {
            hasBet = json.Get("hasBet").GetBoolean();
        }
        attackJson = json.Get("attack");
        defendJson = json.Get("defend");
        groupNum = json.Get("groupNum").GetInt();
        if (!json.Get("logId").IsNull())
        {
            logId = json.Get("logId").GetLong();
        }

        // Each side's betWin is stored separately; the rows treat attack as the chosen side when
        // both are true.
        attackBetWin_ = attackJson.Get("betWin").GetBoolean();
        defendBetWin_ = defendJson.Get("betWin").GetBoolean();
    }

    public int GetSession()
    {
        return session;
    }

    public bool GetIsOver()
    {
        return isOver;
    }

    public string GetWorldPvpTypeStr()
    {
        return worldPvpType;
    }
    /// <summary>
    /// Maps the round name to a number: "16Into8" gives 8, "8Into4" 4, "4Into2" 2, "2Into1" 1. Any
    /// other string, such as "qualifier", gives 16.
    /// </summary>
    public int GetWorldPvpType()
    {
        int type = 16;
        switch (worldPvpType)
        {
            case "16Into8":
                type = 8;
                break;
            case "8Into4":
                type = 4;
                break;
            case "4Into2":
                type = 2;
                break;
            case "2Into1":
                type = 1;
                break;
        }
        return type;
    }

    public bool GetHasBet()
    {
        return hasBet;
    }

    public void SetHasBet(bool hasBet_)
    {
        hasBet = hasBet_;
    }

    public JsonValue GetAttackJson()
    {
        return attackJson;
    }

    public JsonValue GetDefendJson()
    {
        return defendJson;
    }

    public int GetGroupNum()
    {
        return groupNum;
    }

    public long GetLogId()
    {
        return logId;
    }

    public int GetAttackAreaId()
    {
        return attackJson.Get("areaId").GetInt(); ;
    }

    public int GetDefendAreaId()
    {
        return defendJson.Get("areaId").GetInt(); ;
    }

    public string GetAttackName()
    {
        return attackJson.Get("name").GetString();
    }

    public string GetDefendName()
    {
        return defendJson.Get("name").GetString(); ;
    }

    public int GetAttackIcon()
    {
        return attackJson.Get("icon").GetInt();
    }

    public int GetDefendIcon()
    {
        return defendJson.Get("icon").GetInt();
    }

    public int GetAttackBattleCombat()
    {
        return attackJson.Get("battleCombat").GetInt();
    }

    public int GetDefendBattleCombat()
    {
        return defendJson.Get("battleCombat").GetInt();
    }

    public string GetAttackGpId()
    {
        return attackJson.Get("gpId").GetString();
    }

    public string GetDefendGpId()
    {
        return defendJson.Get("gpId").GetString();
    }

    public bool GetAttackBetWin()
    {
        return attackBetWin_;
    }

    public void SetAttackBetWin(bool attackBetWin)
    {
        this.attackBetWin_ = attackBetWin;
    }

    public bool GetDefendBetWin()
    {
        return defendBetWin_;
    }

    public void SetDefendBetWin(bool defendBetWin)
    {
        this.defendBetWin_ = defendBetWin;
    }

    /// <summary>
    /// Returns the stored isWin value, or -1 when the field is absent; the rows read 1 as a win and
    /// 0 as a loss for that side.
    /// </summary>
    public int IsAttackWin()
    {
        if (!attackJson.Get("isWin").IsNull())
        {
            return attackJson.Get("isWin").GetInt();
        }
        return -1;
    }

    public int IsDefendWin()
    {
        if (!defendJson.Get("isWin").IsNull())
        {
            return defendJson.Get("isWin").GetInt();
        }
        return -1;
    }
}

namespace Base
{
    /// <summary>
    /// Copies boss fields from JSON at construction. endilon_id is not read from JSON; it stays 0
    /// until SetEndilonId is called.
    /// </summary>
    public class BossLevelConfig
    {

        #region Fields

        private int boss_id;
        private int boss_level;
        private int monster_id;
        private int boss_hp_count;
        private int endilon_id;
        private JsonValue battle_reward;
        private JsonValue kill_reward;
        #endregion

        #region 构造与初始化

        public BossLevelConfig(JsonValue json)
        {
            boss_id = json.Get("bossId").GetInt();
            boss_level = json.Get("bossLevel").GetInt();
            monster_id = json.Get("monsterId").GetInt();
            boss_hp_count = json.Get("bossHpCount").GetInt();
            battle_reward = json.Get("battleReward");
            kill_reward = json.Get("killReward");

        }

        #endregion

        #region 成员方法

        public int GetBossId()
        {
            return boss_id;
        }

        public int GetBossLevel()
        {
            return boss_level;
        }

        public int GetMonsterId()
        {
            return monster_id;
        }

        public int GetBossHpCount()
        {
            return boss_hp_count;
        }
        public int GetEndilonId()
        {
            return endilon_id;
        }
        public JsonValue GetBattle_reward()
        {
            return battle_reward;
        }

        public void SetEndilonId(int val)
        {
            endilon_id = val;
        }
        #endregion
    }
}
