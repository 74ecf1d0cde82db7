/*
 * Keeps the player's local session in one JSON file, so language, login, shop refresh times, audio
 * flags, saved battle data and known accounts survive between launches. It also holds in-memory
 * server-list, notice and version state that is rebuilt from server replies and never written to
 * disk. Awake publishes the single instance and loads the file, or falls back to Setup defaults
 * when no file exists. Setters only change memory until Save rewrites the whole file, while the
 * event handlers registered in Init store their payload and save at once. The classes that follow
 * only hold item, building and activity ID constants, plus one gift record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.LitJson;
using enum2int;
using SystemDelegate;
using ICSharpCode.SharpZipLib.Zip;

public class SessionManager : MonoBehaviour, IBaseManager
{
    /// <summary>
    /// Set only in Awake, so GetInstance returns null until this component has woken.
    /// </summary>
    protected static SessionManager instance_ = null;
    protected const string CONFIG_PATH = "UserData";
    /// <summary>
    /// Used both as the file name of the day record and as the key of the timestamp stored inside
    /// it.
    /// </summary>
    protected const string CONFIG_DAY_PATH = "DayTime";
    /// <summary>
    /// JSON保存的账号信息
    /// </summary>
    private const string JSON_USER_ACCOUNTS = "userAccounts";
    
    public int payType = 1;
    protected int lastAreaId_;

    protected string loginId_;
    protected string loginName_;
    protected bool isFirstLogin_;
    private int accountType_;
    protected long createTime_;
    protected long noPromptedInitTime_;
    protected long guildShopPreRefreshUnixTime_;// 联盟商店刷新
    protected long shadowShopPreRefreshUnixTime_;// 暗影商店刷新
    protected long arenaShopPreRefreshUnixTime_;// 竞技场商店刷新
    protected long equipUpgradeTipUnixTime_;// 武器升级引导
    protected bool isMusicOn_;
    protected bool isSoundOn_;
    protected string macAddr_;
    
    protected int configVersion_;
    /// <summary>
    /// Free-form key/value store that is written to disk; the handlers below fill it under "battle"
    /// and "playerPos", and the AddData/GetData methods reach it by key.
    /// </summary>
    protected JsonValue data_;
    
    /// <summary>
    /// Index of the current server list by server ID, rebuilt together with linkedServers_ in
    /// SetServers.
    /// </summary>
    private Dictionary<int, AreaServerInfo> servers_ = new Dictionary<int, AreaServerInfo>();
    /// <summary>
    /// The same servers in the order the server sent them, which GetFirstServer depends on.
    /// </summary>
    private List<AreaServerInfo> linkedServers_ = new List<AreaServerInfo>();
    private Dictionary<int, AreaServerInfo> recentLoginServers_ = new Dictionary<int, AreaServerInfo>();
    private List<AreaServerInfo> recentLoginServersList_ = new List<AreaServerInfo>();
    private AreaServerInfo currentServer_;
    private AreaServerInfo recentServerNow_;
    private List<NoticeInfo> notice_;
    /// <summary>
    /// Maps an account type to the account string last used for it; only one account is kept per
    /// type.
    /// </summary>
    private Dictionary<int, string> loginAccounts_ = new Dictionary<int, string>();
    private bool isShouldLoadServer_;
    private bool isForQA_;
    
    private int luckyAssistDays_;

    private UnityEngine.SystemLanguage languageSetting = UnityEngine.SystemLanguage.Unknown;
    private bool isSimpleChinese = true;
    
    public string GuildName = string.Empty;
    /// <summary>
    /// 角色是否是贵族的标识
    /// </summary>
    public int GuildDuty = 0;
    public bool isMoveToNpc = false;
    public int getRewardNpc;
    //token
    public string type;
    public string openId;
    public string openKey;
    public string pf;
    public string pfkey;
    //账单Id
    public string orderNo;

    /// <summary>
    /// Setting the instance before InitData lets code that runs during loading already reach it
    /// through GetInstance.
    /// </summary>
    private void Awake()
    {
        instance_ = this;
        InitData();
    }

    public bool IsCopyAndQa()
    {
        return IsForQA() && PlatformMetaData.Instance.isCopyPackage;
    }

    #region 内部方法
    
    /// <summary>
    /// Undoes exactly what Init and InitData registered; the same method delegates must be passed
    /// so the removals match.
    /// </summary>
    public void Clear()
    {
        MonitorManager.GetInstance().Remove(this);
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("SESSION_CHANGE", SaveBattleSession);
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("PLAYER_POS_SAVE", SavePlayerPos);
    }

    /// <summary>
    /// Registers the two handlers that persist battle and position data as soon as those events
    /// fire.
    /// </summary>
    public IEnumerator Init()
    {
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("SESSION_CHANGE", SaveBattleSession);
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("PLAYER_POS_SAVE", SavePlayerPos);
        yield return 0;
    }

    /// <summary>
    /// Loads the saved file into the fields. Any key missing from an existing file is read through
    /// Get and falls back to whatever the JSON library returns for it, unless a JsonUtility call
    /// gives an explicit default.
    /// </summary>
    private void InitData()
    {
        MonitorManager.GetInstance().Add(this);
        JsonValue json = BJUtility.ReadJsonFromFile(CONFIG_PATH);
        // No file yet means a first launch, so audio is switched on and every other field takes
        // the Setup defaults.
        if (json == null)
        {
            isMusicOn_ = true;
            isSoundOn_ = true;
            Setup();
            return;
        }
        // The language flag and the simplified-Chinese flag are stored together, so both are read
        // from the file or both are taken from the platform.
        if (json.HasKey("languageSetting"))
        {
            languageSetting = (UnityEngine.SystemLanguage)json.Get("languageSetting").GetInt();
            isSimpleChinese = json.Get("isSimpleChinese").GetBoolean();
        }
        else
        {
            languageSetting = PlatformMetaData.Instance.GetLanguage();
            isSimpleChinese = PlatformMetaData.Instance.isSimpleChinese;
        }
        lastAreaId_ = json.Get("lastAreaId").GetInt();
        loginId_ = json.Get("loginId").GetString();
        loginName_ = json.Get("loginName").GetString();
        createTime_ = json.Get("createTime").GetLong();
        noPromptedInitTime_ = json.Get("noPromptedInitTime").GetLong();
        guildShopPreRefreshUnixTime_ = json.Get("guildShopPreRefreshUnixTime").GetLong();
        arenaShopPreRefreshUnixTime_ = json.Get("arenaShopPreRefreshUnixTime").GetLong();
        shadowShopPreRefreshUnixTime_ = json.Get("shadowShopPreRefreshUnixTime").GetLong();
        equipUpgradeTipUnixTime_ = json.Get("equipUpgradeTipUnixTime").GetLong();
        // Reading with a default of 0 keeps older files that lack this key usable.
        accountType_ = JsonUtility.GetInt(json, "accountType", 0);
        
        macAddr_ = json.Get("macAddr").GetString();
        isMusicOn_ = JsonUtility.GetBoolean(json, "isMusicOn", true);
        // Goes through the setter, while music is assigned directly; both only change memory here.
        SetSoundOn(JsonUtility.GetBoolean(json, "isSoundOn", true));
        configVersion_ = json.Get("configVersion").GetInt();
        // A file without a "data" object still gets an empty container, so the AddData calls below
        // have something to add to.
        data_ = json.Get("data");
        if (data_.IsNull())
        {
            data_ = new JsonValue();
        }

        //读取保存的账号信息
        var accounts = json.Get(JSON_USER_ACCOUNTS);
        // Each saved entry is an object with "key" (account type) and "value" (account string),
        // which is the shape Save writes.
        for(int i=0, len = accounts.GetLength(); i < len; i++)
        {
            AddLoginAccount(accounts.Get(i).Get("value").GetString(), accounts.Get(i).Get("key").GetInt());
        }
        //读取月卡保留天数
        luckyAssistDays_ = json.Get("luckyAssistDays").GetInt();

        // 幻境其他玩家设置
        if (SystemInfo.systemMemorySize < memoryLimit)
        {
            // SystemInfo.systemMemorySize is reported in megabytes, so devices under 1024 MB
            // always hide other players and the saved choice is ignored on them.
            WorldMapManager.dontInitOtherPlayer = true;
        }
        else
        {
            WorldMapManager.dontInitOtherPlayer = json.Get("isHideInterludeOtherPlayer").GetBoolean();
        }
        // The player count limit is always taken from the file, whatever the memory size.
        WorldMapManager.otherPlayerLimit = json.Get("interludeOtherPlayerCount").GetInt();
    }

    /// <summary>
    /// Resets login and timestamp fields to empty or zero. It keeps an already chosen language, the
    /// audio flags and luckyAssistDays_, so ClearSession preserves them.
    /// </summary>
    protected void Setup()
    {
        lastAreaId_ = 0;
        loginId_ = string.Empty;
        loginName_ = string.Empty;
        isFirstLogin_ = false;
        accountType_ = 0;
        createTime_ = 0;
        noPromptedInitTime_ = 0;
        guildShopPreRefreshUnixTime_ = 0;
        arenaShopPreRefreshUnixTime_ = 0;
        shadowShopPreRefreshUnixTime_ = 0;
        equipUpgradeTipUnixTime_ = 0;
        // Unknown appears only before any language was chosen, so the platform language fills it
        // once.
        if(languageSetting == UnityEngine.SystemLanguage.Unknown)
        {
            languageSetting = PlatformMetaData.Instance.GetLanguage();
            isSimpleChinese = PlatformMetaData.Instance.isSimpleChinese;
        }
        macAddr_ = string.Empty;
        configVersion_ = 0;
        WorldMapManager.dontInitOtherPlayer = false;
        data_ = new JsonValue();
        loginAccounts_.Clear();
        // Other players are hidden by default only on devices below memoryLimit; the count comes
        // from the global config default.
        WorldMapManager.dontInitOtherPlayer = SystemInfo.systemMemorySize < memoryLimit;
        WorldMapManager.otherPlayerLimit = GlobalConfig.GetInstance().mainPageOtherPlayerDefaultCount;
    }

    /// <summary>
    /// Writes every session field, together with the interlude settings held by WorldMapManager,
    /// into one file, replacing what was stored before. Setters do not save by themselves, so call
    /// this after changing them.
    /// </summary>
    public void Save()
    {
        // A new object is built each time, so keys that are no longer written disappear from the
        // file on the next save.
        JsonValue json = new JsonValue();
        json.Add("languageSetting", (int)languageSetting);
        json.Add("isSimpleChinese", isSimpleChinese);
        json.Add("lastAreaId", lastAreaId_);
        json.Add("loginId", loginId_);
        json.Add("loginName", loginName_);
        json.Add("macAddr", macAddr_);
        json.Add("accountType", accountType_);
        json.Add("createTime", createTime_);
        json.Add("noPromptedInitTime", noPromptedInitTime_);
        json.Add("guildShopPreRefreshUnixTime", guildShopPreRefreshUnixTime_);
        json.Add("arenaShopPreRefreshUnixTime", arenaShopPreRefreshUnixTime_);
        json.Add("shadowShopPreRefreshUnixTime", shadowShopPreRefreshUnixTime_);
        json.Add("equipUpgradeTipUnixTime", equipUpgradeTipUnixTime_);
        json.Add("isMusicOn", isMusicOn_);
        json.Add("isSoundOn", isSoundOn_);
        json.Add("data", data_);
        json.Add("configVersion", configVersion_);
        json.Add("luckyAssistDays", luckyAssistDays_);
        json.Add("isHideInterludeOtherPlayer", WorldMapManager.dontInitOtherPlayer);
        json.Add("interludeOtherPlayerCount", WorldMapManager.otherPlayerLimit);
        
        //保存账号信息
        JsonValue accounts = JsonValue.Array();
        // Written as an array of key/value objects because the JSON object form here is keyed by
        // strings, while account types are ints.
        foreach(KeyValuePair<int, string> val in this.loginAccounts_)
        {
            JsonValue accountItem = JsonValue.Object();
            accountItem.Add("key", val.Key);
            accountItem.Add("value", val.Value);
            accounts.Add(accountItem);
        };
        json.Add(JSON_USER_ACCOUNTS, accounts);

        // Overwrites the whole file, so the last caller of Save decides what is on disk.
        BJUtility.WriteJsonToFile(json, CONFIG_PATH);
    }

    #region 政策需求
    public void SetLanguage(UnityEngine.SystemLanguage language)
    {
        this.languageSetting = language;
    }

    public void SetIsSimpleChinese(bool isSimple)
    {
        this.isSimpleChinese = isSimple;
    }

    public UnityEngine.SystemLanguage GetCurLanguage()
    {
        return languageSetting;
    }

    public bool GetIsSimpleChinese()
    {
        return this.isSimpleChinese;
    }
    #endregion

    /// <summary>
    /// Resets to defaults and saves at once, so the reset is not lost if the game exits before
    /// another save.
    /// </summary>
    public void ClearSession()
    {
        Setup();
        Save();
    }

    /// <summary>
    /// Drops everything in data_, both battle and position entries, and saves right away.
    /// </summary>
    public void ClearBattleSession()
    {
        data_ = new JsonValue();
        Save();
    }

    public static SessionManager GetInstance()
    {
        return instance_;
    }

    /// <summary>
    /// True only for the three platforms checked; any other platform has social features off.
    /// </summary>
    public bool IsOpenSocial()
    {
        if (GamePlatform.GetInstance().IsBJThailand() || 
            GamePlatform.GetInstance().IsIndonesia() || 
            GamePlatform.GetInstance().IsObvivex())
        {
            return true;
        }
        return false;   
    }
    #endregion

    #region 服务器相关
    /// <summary>
    /// 获取最后一次登陆的服务器
    /// </summary>
    /// <returns></returns>
    public AreaServerInfo GetLastLoginServer()
    {
        // TryGetValue leaves serverInfo null when lastAreaId_ is not in the current list,
        // including 0 when no area was saved.
        AreaServerInfo serverInfo;
        servers_.TryGetValue(lastAreaId_,out serverInfo);
        return serverInfo;
    }

    /// <summary>
    /// Walks the list from the end and returns the last server whose audit flag is 0. For [A audit
    /// 0, B audit 1, C audit 0] it returns C; if every server is flagged it returns null.
    /// </summary>
    public AreaServerInfo GetFirstServer()
    {
        if (linkedServers_.Count == 0)
        {
            return null;
        }
        for(int loop = linkedServers_.Count - 1; loop >= 0; loop--)
        {
            if(linkedServers_[loop].GetIsAudit() == 0)
            {
                return linkedServers_[loop];
            }
        }
        return null;
    }

    public void ClearServers()
    {
        servers_.Clear();
        linkedServers_.Clear();
    }

    public bool HasServers()
    {
        return servers_.Count > 0;
    }

    public AreaServerInfo GetServer(int key)
    {
        AreaServerInfo serverInfo;
        servers_.TryGetValue(key, out serverInfo);
        return serverInfo;
    }

    /// <summary>
    /// A null reply keeps the previous list; any other reply replaces both the list and the index.
    /// </summary>
    public void SetServers(JsonValue jsonData)
    {
        if (jsonData.IsNull())
        {
            return;
        }

        ClearServers();
        for (int i = 0; i < jsonData.GetLength(); ++i)
        {
            AreaServerInfo newServerInfo = new AreaServerInfo();
            newServerInfo.Init(jsonData.Get(i));
            linkedServers_.Add(newServerInfo);
            // If two entries share an ID, the list keeps both while the index points at the later
            // one.
            servers_[newServerInfo.GetID()] = newServerInfo;
        }
    }
    /// <summary>
    /// Keeps a day record of the server time "tc". With a stored time it compares whole days: 30
    /// hours later gives Days 1, so the new time is stored with Boo 1; 10 hours later gives 0 and
    /// the new time is written with Boo 0 only when setBoo is true. A stored time later than tc
    /// gives a negative count and leaves the file untouched.
    /// </summary>
    public void SetDayTime(JsonValue jsonData,bool setBoo = false)
    {
        if(jsonData.IsNull())
        {
            return;
        }
        JsonValue json = BJUtility.ReadJsonFromFile(CONFIG_DAY_PATH);
        if(json != null)
        {

            // Both times go through the same conversion, so their difference is measured on the
            // same scale.
            System.DateTime timeTCStr = BJUtility.ConvertToTimeSec(jsonData.Get("tc").ToString());
            System.DateTime timeCDTStr = BJUtility.ConvertToTimeSec(json.Get(CONFIG_DAY_PATH).ToString());
            System.TimeSpan x = timeTCStr.Subtract(timeCDTStr);
            // TimeSpan.Days drops the fraction, so 47 hours counts as 1 day.
            long day = x.Days;
            
            if(day >= 1)
            {

                JsonValue timeNew = new JsonValue();
                timeNew.Add(CONFIG_DAY_PATH, jsonData.Get("tc") );
                timeNew.Add("Boo", 1 );
                BJUtility.WriteJsonToFile(timeNew, CONFIG_DAY_PATH);
            }
            else if(day == 0 && setBoo == true)
            {
                JsonValue timeNew = new JsonValue();
                timeNew.Add(CONFIG_DAY_PATH, jsonData.Get("tc"));
                timeNew.Add("Boo", 0 );
                BJUtility.WriteJsonToFile(timeNew, CONFIG_DAY_PATH);
            }
        }
        else if(json == null)
        {
            // With no file yet, the first call always stores tc with Boo 1.
            JsonValue timeNew = new JsonValue();
            timeNew.Add(CONFIG_DAY_PATH, jsonData.Get("tc") );
            timeNew.Add("Boo", 1 );
            BJUtility.WriteJsonToFile(timeNew, CONFIG_DAY_PATH);
        }
    }
    /// <summary>
    /// Does nothing when no day record exists; otherwise it stores 0 as the time and Boo 1.
    /// </summary>
    public void SetDayTimeNull()
    {
        JsonValue json = BJUtility.ReadJsonFromFile(CONFIG_DAY_PATH);
        if(json != null)
        {

            JsonValue timeNew = new JsonValue();
            timeNew.Add(CONFIG_DAY_PATH, 0);
            timeNew.Add("Boo", 1 );
            BJUtility.WriteJsonToFile(timeNew, CONFIG_DAY_PATH);
        }
    }

    public List<AreaServerInfo> GetServers()
    {
        return linkedServers_;
    }

    /// <summary>
    /// Empties both recent-server collections before SetRecentLoginServers refills them.
    /// </summary>
    public void ClearRecentSecent()
    {
        recentLoginServers_.Clear();
        recentLoginServersList_.Clear();
    }

    /// <summary>
    /// Builds the recent list from the reply and keeps only servers whose entry in servers_ has
    /// audit flag 0, so SetServers must run first. A null reply leaves the previous list as it was.
    /// </summary>
    public void SetRecentLoginServers(JsonValue json)
    {
        if (JsonUtility.IsNull(json))
        {
            return;
        }
        ClearRecentSecent();
        for(int loop = 0; loop < json.GetLength(); loop++)
        {
            AreaServerInfo server = new AreaServerInfo();
            server.RecentInit(json.Get(loop));
            if(servers_[server.GetID()].GetIsAudit() == 0)
            {
                recentLoginServersList_.Add(server);
            }
        }
    }

    public List<AreaServerInfo> GetRecentLoginServer()
    {
        return recentLoginServersList_;
    }

    /// <summary>
    /// Passing null clears the current server without touching battle data.
    /// </summary>
    public void SetCurrentServer(AreaServerInfo server)
    {
        if(server == null)
        {
            currentServer_ = server;
            return;
        }
        // Battle data is wiped and saved only on a switch between two different servers; the first
        // selection, or picking the same ID again, keeps it.
        if (currentServer_ != null && currentServer_.GetID() != server.GetID())
        {
            ClearBattleSession();
        }
        Debug.Log("set the server name " + server.GetName());
        currentServer_ = server;
    }

    public string GetCurrentServerName()
    {
        if(currentServer_ == null)
        {
            return string.Empty;
        }
        return currentServer_.GetName();
    }

    public bool HasCurrentServer()
    {
        return !(null == currentServer_);
    }

    public AreaServerInfo GetCurrentServer()
    {
        return currentServer_;
    }

    public int GetCurrentServerId()
    {
        if (currentServer_ == null)
        {
            return 0;
        }
        return currentServer_.GetID();
    }


    public int GetCurrentOrder()
    {
        if(currentServer_ == null)
        {
            return 0;
        }
        return currentServer_.GetOrder();
    }

    #endregion

    #region 通告
    /// <summary>
    /// Each call builds a new list, so earlier notices are dropped even when the reply is empty.
    /// </summary>
    public void SetNotice(JsonValue val)
    {
        notice_ = new List<NoticeInfo>();
        if (val.GetLength() > 0)
        {
            for (int i = 0; i < val.GetLength(); ++i)
            {
                NoticeInfo info = new NoticeInfo();
                info.order = val.Get(i).Get("order").GetInt();
                info.name = val.Get(i).Get("name").GetString();
                info.title = val.Get(i).Get("title").GetString();
                info.type = val.Get(i).Get("type").GetInt();
                // The reply carries line breaks as a backslash followed by n, and they are turned
                // into real newlines for display.
                info.content = val.Get(i).Get("content").GetString().Replace("\\n", "\n");
                info.updateAt = val.Get(i).Get("updateAt").GetLong();
                notice_.Add(info);
            }
        }

        // Sorts by order, highest first, then by updateAt, newest first. Orders 5 and 2 give 5
        // first; two notices with order 3 put the larger updateAt first.
        notice_.Sort((NoticeInfo a, NoticeInfo b) =>
        {
            if (a.order > b.order)
            {
                return -1;
            }
            else if (a.order < b.order)
            {
                return 1;
            }
            else if (a.updateAt > b.updateAt)
            {
                return -1;
            }
            else if(a.updateAt < b.updateAt)
            {
                return 1;
            }
            return 0;
        });
    }
    public List<NoticeInfo> GetNotice()
    {
        return notice_;
    }
    #endregion
    #region SessionSet

    public string GetLoginId()
    {
        return loginId_;
    }

    public string GetLoginName()
    {
        return loginName_;
    }

    public bool GetIsFirstLogin()
    {
        return isFirstLogin_;
    }

    public long GetCreateTime()
    {
        return createTime_;
    }

    public long GetNoPromptedInitTime()
    {
        return noPromptedInitTime_;
    }

    public long GetGuildShopPreRefreshUnixTime()
    {
        return guildShopPreRefreshUnixTime_;
    }

    public long GetArenaShopPreRefreshUnixTime()
    {
        return arenaShopPreRefreshUnixTime_;
    }

    public long GetshadowShopPreRefreshUnixTime()
    {
        return shadowShopPreRefreshUnixTime_;
    }

    public long GetEquipUpgradeTipUnixTime()
    {
        return equipUpgradeTipUnixTime_;
    }

    public bool GetIsMusicOn()
    {
        return isMusicOn_;
    }

    public bool GetIsSoundOn()
    {
        return isSoundOn_;
    }

    public int GetLuckyAssistDays()
    {
        return luckyAssistDays_;
    }

    public void SetLastAreaId(int val)
    {
        lastAreaId_ = val;
    }

    public int GetLastAreaId()
    {
        return lastAreaId_;
    }

    /// <summary>
    /// Setup stores 0, so any positive ID means an area was picked before.
    /// </summary>
    public bool HasLastAreaId()
    {
        return lastAreaId_ > 0;
    }

    public void SetLoginId(string loginId)
    {
        loginId_ = loginId;
    }

    public bool HasLoginId()
    {
        return !string.IsNullOrEmpty(loginId_);
    }

    public void SetLoginName(string loginName)
    {
        loginName_ = loginName;
    }

    public void SetIsFirstLogin(bool isFirstLogin)
    {
        isFirstLogin_ = isFirstLogin;
    }

    public void SetAccountType(int type)
    {
        accountType_ = type;
    }

    public int GetAccountType()
    {
        return accountType_;
    }
    
    public void SetCreateTime(long createTime)
    {
        createTime_ = createTime;
    }

    public void SetNoPromptedInitTime(long noPromptedInitTime)
    {
        noPromptedInitTime_ = noPromptedInitTime;
    }

    public void SetGuildShopPreRefreshUnixTime(long guildShopPreRefreshUnixTime)
    {
        guildShopPreRefreshUnixTime_ = guildShopPreRefreshUnixTime;
    }

    public void SetArenaShopPreRefreshUnixTime(long time)
    {
        arenaShopPreRefreshUnixTime_ = time; 
    }

    public void SetshadowShopPreRefreshUnixTime(long time)
    {
        shadowShopPreRefreshUnixTime_ = time;
    }

    public void SetEquipUpgradeTipUnixTime(long time)
    {
        equipUpgradeTipUnixTime_ = time;
    }

    public void SetMusicOn(bool isMusicOn)
    {
        isMusicOn_ = isMusicOn;
    }
    public void SetSoundOn(bool isSoundOn)
    {
        isSoundOn_ = isSoundOn;
    }

    public void SetMacAddr(string val)
    {
        macAddr_ = val;
    }

    /// <summary>
    /// Treats the current game time as seconds and keeps the whole days, so 200000 seconds gives 2.
    /// </summary>
    public void SetLuckyAssistDays()
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(GameManager.GetInstance().GetCurrentTime());
        luckyAssistDays_ = t.Days;
    }
    #endregion

    #region 卡死
    /// <summary>
    /// Fills the value from the application's unique ID on first use; it is written to disk only on
    /// the next Save.
    /// </summary>
    public string GetMacAddr()
    {
        if(string.IsNullOrEmpty(macAddr_))
        {
            macAddr_ = ApplicationManager.GetInstance().GetUniqueId();
        }
        return macAddr_;
    }
    #endregion

    #region 版本控制
    public void SetShouldLoadServer(bool val)
    {
        isShouldLoadServer_ = val;
    }

    public bool IsShouldLoadServer()
    {
        return isShouldLoadServer_;
    }

    /// <summary>
    /// Combined with the copy-package flag in IsCopyAndQa.
    /// </summary>
    public bool IsForQA()
    {
        return isForQA_;
    }

    public void SetForQA(bool val)
    {
        isForQA_ = val;
    }

    /// <summary>
    /// 获取配置版本,是否使用客户端的版本号
    /// </summary>
    /// <returns></returns>
    public int GetServerConfigVersion()
    {
        // Returns the larger of the client and server version codes, so client 120 and server 118
        // gives 120. Before SetServerConfigVersion runs the server value is 0 and the client code
        // wins.
        if (PlatformMetaData.Instance.versionCode > serverVersionCode)
        {
            return PlatformMetaData.Instance.versionCode;
        }
        return serverVersionCode;
    }

    public void SetServerConfigVersion(int versionCode)
    {
        serverVersionCode = versionCode;
    }

    #endregion

    #region object

    private int serverVersionCode;

    /// <summary>
    /// Compared with SystemInfo.systemMemorySize, so it is in megabytes.
    /// </summary>
    private const int memoryLimit = 1024;

    public int GetConfigVersion()
    {
        return configVersion_;
    }

    public void SetConfigVersion(int configVersion)
    {
        configVersion_ = configVersion;
    }

    /// <summary>
    /// These overloads only change data_ in memory; nothing reaches disk until Save.
    /// </summary>
    public void AddData(string key, int value)
    {
        data_.Add(key, value);
    }

    public void AddData(string key, long value)
    {
        data_.Add(key, value);
    }

    public void AddData(string key, string value)
    {
        data_.Add(key, value);
    }

    public void AddData(string key, JsonValue value)
    {
        data_.Add(key, value);
    }

    /// <summary>
    /// These read data_ by key and convert the value with the JSON library's own getters.
    /// </summary>
    public string GetDataStr(string key)
    {
        return data_.Get(key).GetString();
    }

    public long GetDataLong(string key)
    {
        return data_.Get(key).GetLong();
    }

    public int GetDataInt(string key)
    {
        return data_.Get(key).GetInt();
    }

    public JsonValue GetDataJson(string key)
    {
        return data_.Get(key);
    }

    #endregion

    #region 数据回调处理

    /// <summary>
    /// //保存玩家位置
    /// </summary>
    /// <param name="posJson"></param>
    public void SavePlayerPos(JsonValue posJson)
    {
        // Stores the position under "playerPos" and saves the whole session at once, so the
        // position survives an unexpected exit.
        AddData("playerPos", posJson);
        Save();
    }

    //保存battle数据
    public void SaveBattleSession(JsonValue battleSession)
    {
        // Replaces the "battle" entry with the latest payload and saves right away.
        AddData("battle", battleSession);
        Save();
    }

    #endregion
    #region 登陆账号
    /// <summary>
    /// A reply without "loginAccounts" leaves the known accounts unchanged; otherwise they are
    /// replaced completely.
    /// </summary>
    public void SetUserAccount(JsonValue jsonData)
    {
        if(!jsonData.Get("loginAccounts").IsNull())
        {
            loginAccounts_.Clear();
            var accounts = jsonData.Get("loginAccounts");
            for( int i=0, len = accounts.GetLength(); i < len; i++)
            {
                var account = accounts.Get(i);
                // When two entries share an account type, the later one wins.
                loginAccounts_[account.Get("accountType").GetInt()] = account.Get("account").GetString();
            }
        }
    }
    #endregion

    /// <summary>
    /// Sends a create-role notice for the current login ID and last area, so SetLoginId and
    /// SetLastAreaId must run before it.
    /// </summary>
    public void SendCreateRoleToServer()
    {
        SocketNetCommand cmd = new SocketNetCommand((short)NetCmd.CREATE_ROLE, SendCreateRoleToServerSuccess);
        // Sent without blocking and without the global reply handling, so only
        // SendCreateRoleToServerSuccess sees the answer.
        cmd.SetIsBlock(false);
        cmd.SetDoGlobalHandle(false);
        // Addressed to the host and port from the platform metadata rather than to the current
        // game server.
        cmd.SetHost(PlatformMetaData.Instance.slbHost);
        cmd.SetPort(PlatformMetaData.Instance.slbPort);
        cmd.UnAddGID();
        cmd.AddField("uid", GetLoginId());
        cmd.AddField("areaId", GetLastAreaId());
        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// Only logs a success; the reply itself is not used.
    /// </summary>
    private void SendCreateRoleToServerSuccess(JsonValue jsonData)
    {
        BJDebug.Log("SendSuccessCreateRoleMsgToServerxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
    }

     #region 是否已经登陆该账号
    public int GetLoginAccountNumber()
    {
        return loginAccounts_.Count;
    }

    /// <summary>
    /// Looks up the account stored for accountType and compares strings; a type with no stored
    /// account gives false.
    /// </summary>
    public bool HasLoginAccount(string account, int accountType)
    {
        // On this platform the type passed in is ignored and a match against either the WeChat or
        // the QQ account counts.
        if (PlatformMetaData.Instance.IsMXWTencent)
        {
            string wxAccount = GetLoginAccount((int)LoginAccountType.LOGIN_ACCOUNT_WECHAT);
            string qqAccount = GetLoginAccount((int)LoginAccountType.LOGIN_ACCOUNT_QQ);
            if (wxAccount == null && qqAccount == null)
            {
                return false;
            }
            return (wxAccount != null && wxAccount.Equals(account)) || (qqAccount != null && qqAccount.Equals(account));
        }
        string strAccount = GetLoginAccount(accountType);
        if (strAccount == null)
        {
            return false;
        }
        return strAccount.Equals(account);
    }

    public string GetLoginAccount(int accountType)
    {
        string account = string.Empty;
        // On a miss TryGetValue sets account to null, replacing the empty string, which is what
        // the null checks in HasLoginAccount rely on.
        loginAccounts_.TryGetValue(accountType, out account);
        return account;
    }

    /// <summary>
    /// Adds or replaces the account for a type in memory; it reaches disk only through Save.
    /// </summary>
    public void AddLoginAccount(string account, int accountType)
    {
        loginAccounts_[accountType] = account;
    }
    #endregion
}

/// <summary>
/// Fixed item IDs and min/max pairs that bound ID groups; several groups share bounds, such as
/// soulStoneGroupId and soulStoneMin, both 7001.
/// </summary>
public class BaseKnapsackType
{
    public const int None = 0;              //空
    public const int Coin = 1001;           //金币
    public const int Diamond = 1002;        //钻石
    public const int GuildDevote = 1003;    //贡献点
    public const int pp = 1004;             //体力

    public const int honor = 1005;          //荣誉
    public const int hsc = 1006;            //货币
    public const int gpp = 1007;            //精力
    public const int hsPoint = 1008;        //活力
    public const int Shadow = 1009;         //暗影
    public const int EStoneStoreCurrency = 1011;                //附魔商店货币
    public const int EStoneStoreRefreshMaterial = 3035;         //附魔商店刷新材料

    /// <summary>
    /// Gift item IDs lie between this value and giftItemMax, 3201 to 3299.
    /// </summary>
    public const int giftItemMini = 3201;   //礼包
    public const int giftItemMax = 3299;    //礼包

    public const int honorItemMini = 3301;  //荣誉商店物品
    public const int honorItemMax = 3399;

    public const int EidolonExpMaterial = 1131;

    public const int AwakeMaterial = 3004;//普通觉醒材料
    public const int AwakeMaterialSenior = 3006;//高级觉醒材料
    public const int ProposeRing = 3103;    //求婚戒指
    public const int RingTrainMaterial = 3104;  //热恋时光胶囊
    public const int GoodPeopleCard = 3105;  //特殊卡：天使
    public const int RobGoItem = 3037;  //伊斯塔掠夺出发道具
    public const int RobFightItem = 3038;  //伊斯塔掠夺战斗道具
    public const int exp = 100003;                   //活动副本经验
    public const int eidolonExp = 100013;                   //活动副本英灵经验
    public const int iconBg = 1;                   //icon背景类型
    public const int suitId = 501;                 //圣装套装id
    //道具餐单
    //-----------------item---------------
    //一级检测
    public const int basisDataMin = 1001;       // 虚拟物品最小id
    /// <summary>
    /// Together with basisDataMin (1001) this bounds the currency IDs from Coin (1001) to Shadow
    /// (1009).
    /// </summary>
    public const int basisDataMax = 1100;       // 虚拟物品最大id
    public const int runeChipId = 5001;         //芯片_碎片分隔Id
    public const int soulStoneGroupId = 7001;   // 魂石的组别ID
    public const int runeMaterialGroupId = 2001;// 神纹材料
    public const int eidolonGroupId = 70001;    // 英灵组
    public const int bossGroupId = 71001;       // boss组
    public const int dragonMaxId = 72000;       // dragon最大id
    public const int bossSoulStoneGroupId = 7101;//Boss觉醒魂石
    public const int equipmentGroupId = 800001; //装备的ID
    public const int runeStepGroupId = 83001;   //神纹升级道具
    public const int consumableGroupId = 3001;  //消耗品


    // 仓库缓存容器 --CS协议不限于以下，会不定期追加上传--
    public const int warehouseStartId = 1100;   //仓库id缓存开始
    /// <summary>
    /// With warehouseStartId this spans IDs 1100 to 50000.
    /// </summary>
    public const int warehouseMaxId = 50000;    //仓库id缓存结束

    //二级检测
    public const int soulStoneMin = 7001;       //魂石
    /// <summary>
    /// With soulStoneMin this gives 7001 to 7999.
    /// </summary>
    public const int soulStoneMax = 7999;       //魂石
    public const int newRuneChipMin = 5000;    //神纹芯片
    public const int newRuneChipMax = 5999;    //神纹芯片
    public const int runeMaterialMin = 2000;   //神纹材料
    public const int runeMaterialeMax = 2999;   //神纹材料
    public const int runeStepMin = 83001;       //神纹道具（升级道具）
    public const int runeStepMax = 83999;       //神纹道具（升级道具）
    public const int startBossId = 71001;       //Boss道具开始ID
    public const int maxBossId = 71999;         //boss道具最大ID
    public const int startEidolonId = 70000;    //英灵道具开始Id
    public const int maxEidolonId = 70999;      //英灵道具最大Id
    public const int startConsumableId = 3001;  //消耗品开始Id
    public const int maxConsumableId = 3999;    //消耗品最大Id
    public const int expPotionMinId = 3011;     //经验药水最小Id
    public const int expPotionMaxId = 3019;     //经验药水最大Id
    public const int artifactExpMinId = 3111;   //神器经验道具最小值
    public const int artifactExpMaxId = 3119;   //神器经验道具最大值
    public const int artifactStepExpMinId = 3121;//神器升级材料最小值
    public const int artifactStepExpMaxId = 3129;//神器升级材料最大值
    public const int eidolonGoldId = 3021;       //英灵金币Id
    public const int eidolinGoldBarId = 3022;    //英灵金条Id
    public const int ppPotionMinId = 3041;      //PP药水Id
    public const int ppPotionMaxId = 3049;
    public const int flowerIdMin = 3071;         //鲜花道具最小ID
    public const int flowerIdMax = 3079;        //鲜花道具最大ID
    public const int summonPaperId = 3003;       //召唤券的id
    /// <summary>
    /// Has the same value as hsc, 1006.
    /// </summary>
    public const int heroStoryCostId = 1006;
    public const int promoteStone = 3005;       //升级石
    public const int megnaSoulStone = 3081;      //玛格纳斯的魂晶

    //贡献点系统
    public const int GuildCoin = 3031;        //根据联盟战的联盟币

    //进阶召唤
    public const int summonSeniorParperId = 3032;  //高级召唤卷

    //超级召唤
    public const int summonSuperPaperId = 3033; //超级召唤卷

    //时装道具ID范围: 3101-3300
    public const int fashionClothesId    = 3102; //衣服
    public const int fashionWeaponId     = 3101; //武器

   //饰品掠夺卡
    public const int ornamentPillageCardId = 3034; //饰品掠夺卡

}

/// <summary>
/// Equipment ID bounds; HeroMinEquipment matches BaseKnapsackType.equipmentGroupId at 800001.
/// </summary>
public class EquipmentKnapsackType
{
    // heros id最大与最小id
    public const int HeroMinEquipmentDebris = 8000;  //装备碎片最小值
    public const int HeroMaxEquipmentDebris = 8099;  //装备碎片最大值
    public const int HeroMinEquipment = 800001;      //装备（英雄）最小值
    public const int HeroMaxEquipment = 809999;      //装备（英雄）最大值
    public const int minHeroId = 1;                  //英雄最小id
    public const int maxHeroId = 100;           //英雄最大id
    //-------------------装备--------------------------
    //装备（时装）
    public const int FashionMinEquipment = 830001;      //最小值（根据策划划分）
    public const int FashionMaxEquipment = 869999;      //最大值

    //装备纹章
    public const int MedalMin = 870000;                 //最小值（根据策划划分）
    public const int MedalMax = 879999;                  //最大值

    // 神器碎片
    public const int ArtifactDebrisMin = 8801;
    public const int ArtifactDebrisMax = 8899;
}

/// <summary>
/// Building IDs numbered from 86100 to 86114, with the guild building at 86120.
/// </summary>
public class BuildType
{
    public const int MiracleTree = 86100;      
    public const int ArenaPalace = 86101;    
    public const int Consortium = 86102;       
    public const int WorldHandbook = 86103; 
    public const int GoldMine = 86104;         
    public const int BraveRoad = 86105;       
    public const int PachyotiaSite = 86106;   
    public const int ShadowIsland = 86107;    
    public const int TimeTheHolyLand = 86108;    //边境之地 
    public const int DragonSoulFurnace = 86109;  //龙魂熔炉
    public const int SpringOfRebirth = 86110;    //重生之泉
    public const int Shop = 86111;               //商店
    public const int CallofAncient = 86112;      //远古召唤 
    public const int MagicHouse = 86113;         //封印神龛
    public const int Contract = 86114;           //契约                     
    public const int GuildBuild = 86120;         // 联盟NPC建筑；
}

/// <summary>
/// Activity event IDs from 1001 to 1021, each tied to one discount or doubling event.
/// </summary>
public class ActivityEventType
{
    public const int BUY_PP_DISCOUNT = 1003;		    //购买体力打折
    public const int BUY_COIN_DISCOUNT = 1004;	    //购买全图金币打折
    public const int RUN_COST_DISCOUNT = 1012;				//远行体力消耗折扣

    public const int HEROSTORY_DOUBLE_DISCOUNT = 1010;	//英雄试炼经验加倍
    public const int POWERSOURCE_DOUBLE_DISCOUNT = 1008;//恶魔试炼掉率加倍
    public const int MISTYFOREST_DOUBLE_DISCOUNT = 1009;//迷雾森林经验加倍
    public const int SHADOWISLAND_DOUBLE_DISCOUNT = 1011;//暗影神殿经验加倍
    public const int LOSTCITYGOLD_DOUBLE_DISCOUNT = 1007;//失落之城金币加倍
    public const int STORY_DROP_DOUBLE 		 = 1002;	//主线关卡掉落加倍
    public const int STORY_EXP_DOUBLE 		 = 1001;	//主线经验加倍
    public const int NORMAL_STORE_DISCOUNT 			 = 1005;	//普通商店打折
    public const int AREA_STORE_DISCOUNT 			 = 1006;	//全服商店打折
    public const int GUIDE_STORE_DISCOUNT 			 = 1013;	//新手礼包折扣
    public const int HStory_STORE_DISCOUNT 			 = 1014;	//英雄试炼折扣
    public const int DAILY_GIFT_STORE_DISCOUNT 		 = 1015;	//每日礼包折扣
    public const int STORY_DIFFICULITY_HERO  = 1016; //困难关卡经验加倍
    public const int STORY_DIFFICULITY_DROP  = 1017; // 困难关卡掉落加倍
    public const int DARK_CAVE_DISCOUNT  = 1018;

    //联盟祭祀折扣
    public const int GUILD_DONATE_1_DISCOUNT = 1019;
    public const int GUILD_DONATE_2_DISCOUNT = 1020;
    public const int GUILD_DONATE_3_DISCOUNT = 1021;
    
    public const int EQUIP_STORE_DISCOUNT = 0;
    public const int STONE_STORE_DISCOUNT = 0;
    public const int ARTIFACT_STORE_DISCOUNT = 0;
}

/// <summary>
/// One gift item read from config: its ID, its type and the items it shows.
/// </summary>
public class GiftItemConfig
{
    public int itemId_;      //礼包id
    public int giftType_;    //【1，3】 1 随机礼包  2 补0
    public List<KnapsackItem> showInfos_ = new List<KnapsackItem>();  //礼包展示idd
    /// <summary>
    /// transformatInfo arrives as a JSON string, so it is parsed first and then turned into reward
    /// items through RewardInfo.
    /// </summary>
    public void Init(JsonValue json)
    {
        itemId_ = json.Get("itemId").GetInt();
        giftType_ = json.Get("type").GetInt();
        RewardInfo info = new RewardInfo();
        info.InitRewardInfo(JsonUtility.ToObjectFromJS(json.Get("transformatInfo").GetString()));
        showInfos_ = info.GetItems();
    }

    public int GetItemId()
    {
        return itemId_;
    }

    /// <summary>
    /// Any nonzero type counts as random: type 0 gives false, while types 1 and 2 both give true.
    /// </summary>
    public bool IsRandomGift()
    {
        return giftType_ == 0 ? false : true;
    }
    public List<KnapsackItem> GetItems()
    {
        return showInfos_;
    }
}
