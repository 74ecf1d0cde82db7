/*
 * Runs the guild siege map screen. Init reads refresh intervals, starts InitTime, and adds the
 * mini chat and currency bar. InitTime converts the end time to seconds and waits for LoadOver to
 * build the map, the society table and the cell bindings. It then requests teams and starts a
 * repeating timer. TimeTick polls cell states and scores at the set intervals, updates the
 * countdown and closes the panel at zero. Cells sit in guildWarItemList in row-major order, and
 * societys_ is shared with the guild manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class GuildWarPanelController : MonoBehaviour
{
    public TweenPosition[] mask;
    public TweenAlpha[] maskA;
    public GameObject effect;
    /// <summary>
    /// Per-row and per-column offsets for the scroll spring: cell (i, j) targets i * YPos + j *
    /// XPos, so (2, 1) gives (70.2, -124.8).
    /// </summary>
    private Vector3 YPos = new Vector3(70.2f, -41.6f);
    private Vector3 XPos = new Vector3(-70.2f, -41.6f);
    public Vector3 buffIconPos = new Vector3(34.1f, -31.8f, 0);
    //顶部公会信息

    public GameObject guildInfoItem;
    public UIGrid guildInfoParent;
    
    //攻城战地图
    public UIScrollView smallBattleGround;
    public UIScrollView bigBattleGround;
    //攻城战地图格子panel
    public UIGrid guildWarGrid;

    //我的战斗点
    private GuildWarItem myStartGuildWarPoint;

    //第一次建立地图标志
    bool IsFirstStep = false;
    //货币栏
    private Base.CurrencyShowController mCurrencyShowController;
    public GameObject mCurrencyPos;
    //倒计时
    private Timer mTimer;
    //聊天
    public GameObject chatParent;

    public UILabel title;
    public UILabel killRankLab;
    public UILabel battleRecordLab;
    public UILabel myTeamLab;

    public UILabel countDownTimeLab;
    public UILabel countDownTimeValue;

    public UILabel ResText;
    public UILabel ResNum;
    public UILabel RestReviveCount;
    public UILabel RestReviveValue;
    public UILabel ReviveBtnLab;
    public UILabel mPointTip;
    public GameObject refreshScore;

    private GuildBattleSpaceConfig mSpaceConfig;
    public int mSpaceId = 0;
    public Dictionary<int, WarSocietyInfo> societys_;

    /// <summary>
    /// Battle end time in seconds from the epoch shifted by the server time zone, compared each
    /// tick against GameManager's current time.
    /// </summary>
    long EndTime;
    /// <summary>
    /// Seconds between cell state polls and between score polls; Init replaces both defaults with
    /// the guild manager's battle parameters.
    /// </summary>
    int refreshStateTime = 3;
    int refreshGuildScoreTime = 60;
    private static GuildWarPanelController instance_;
    List<GuildWarItem> guildWarItemList = new List<GuildWarItem>();
    private bool isFirstInitMap = true;
    /// <summary>
    /// Seconds accumulated toward the next state poll (t) and the next score poll (t1).
    /// </summary>
    float t = 0.0f;
    float t1 = 0.0f;

    /// <summary>
    /// Map-state index of the player's own society, or -1 until LoadOver finds it.
    /// </summary>
    public int mOc = -1;
    /// <summary>
    /// Number of map rows from the last map reply; it is also the row stride that turns (row,
    /// column) into a list index.
    /// </summary>
    public int row { get; private set; } = 0;
    //the total number of rows row in current map 
    GameObject mCurMap;
    /// <summary>
    /// Returns the instance set in Start; it is null before the first Start and after OnDestroy.
    /// </summary>
    public static GuildWarPanelController GetInstance()
    {
        return instance_;
    }

    public void Start()
    {
        instance_ = this;
    }

    public static GuildWarPanelController Create(JsonValue json, DateTime t)
    {
        GameObject obj = AssetBundleLoad.Instance.CreateGameObject("GuildWarPanel");
        GuildWarPanelController controller = obj.GetComponent<GuildWarPanelController>();
        controller.Init(json, t);
        return controller;
    }


    void Init(JsonValue json, DateTime t)
    {
        refreshStateTime = Base.GuildManager.GetInstance().battleParm.refreshMapStateTime;
        refreshGuildScoreTime = Base.GuildManager.GetInstance().battleParm.refreshGuildScoreTime;

        StartCoroutine(InitTime(json, t));
        CreateMiniChat();
        mCurrencyShowController = Base.CurrencyShowController.Create(mCurrencyPos, true, new List<int> { ItemDefine.ITEM_TYPE_TILI, ItemDefine.ITEM_TYPE_JINBI, ItemDefine.ITEM_TYPE_ZHUANSHI });
    }

    IEnumerator InitTime(JsonValue json, DateTime t)
    {
        countDownTimeLab.text = LanguageManager.GetInstance().GetText("guild_point_resource_full_time_lab");

        UIEventListener.Get(refreshScore).onClick = GetScoreRank;
        mPointTip.text = LanguageManager.GetInstance().GetText("g_b_p_t");

        // Each LoadTeam broadcast refreshes the remaining revive count; OnDestroy removes this
        // listener.
        EventNotificationCenter.GetInstance().AddListener("LoadTeam", SetCount);
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(Base.ActivityDataManager.instance.NetTimeZone);

        // Ticks are 100 ns, so dividing the difference by 10,000,000 gives whole seconds.
        EndTime = (t.Ticks - startTime.Ticks) / 10000000;
        // The map must exist before the team request and the timer, since the polls started by
        // TimeTick index guildWarItemList and mCurMap.
        yield return StartCoroutine(LoadOver(json));

        Base.GuildManager.GetInstance().GetTeams(true);
        InitTimeTick();

        title.text = LanguageManager.GetInstance().GetText("guild_war_title");
        killRankLab.text = LanguageManager.GetInstance().GetText("guild_war_kill_rank");
        battleRecordLab.text = LanguageManager.GetInstance().GetText("guild_war_battle_record");
        myTeamLab.text = LanguageManager.GetInstance().GetText("guild_war_my_team");
               
        RestReviveCount.text = LanguageManager.GetInstance().GetText("guild_war_rest_revive_count");
        ReviveBtnLab.text = LanguageManager.GetInstance().GetText("guild_war_revieve");

        // Limits apply only to grounds that exist by now; LoadOver has created the ground it
        // needed.
        if (smallBattleGround)
            smallBattleGround.LimitUISrcollView(smallBattleGround.gameObject.name, -920, 0, 920, -920);
        if (bigBattleGround)
            bigBattleGround.LimitUISrcollView(bigBattleGround.gameObject.name, -1060, 60, 1450, -1450);
    }
    void CreateMiniChat()
    {
        var loadObj = AssetBundleLoad.Instance.LoadObject<GameObject>("miniPanelobj", ".prefab");
        var obj = NGUITools.AddChild(chatParent, loadObj);
        // Raises the chat panel five depth steps above this panel so it draws on top.
        NGUIUtility.AdjustPanelDepth(obj, GetComponent<UIPanel>().depth + 5, false);																	
        BaseBehavior.GetControllerObj<Base.MiniChatController>(obj).SetChannel(ChatType.Society, true);
    }

    void SetCount()
    {
        // Remaining revives are the total allowance minus the revives used.
        RestReviveValue.text = (Base.GuildManager.GetInstance().ReliveAllCount - Base.GuildManager.GetInstance().ReliveCount).ToString();
    }
    public GuildWarItem GetGuildWarItemByIndex(int index)
    {
        // Out-of-range indices, negative ones included, return null instead of throwing; cells
        // reach this through the delegate set in LoadOver.
        if (index >= 0 && guildWarItemList.Count > index)
        {
            return guildWarItemList[index];
        }
        return null;
    }

    void OnDestroy()
    {
        EventNotificationCenter.GetInstance().RemoveListener("LoadTeam", SetCount);
        instance_ = null;
    }

    public void OnClose()
    {
        gameObject.GetComponent<UIComponent>().End();
    }

    public void OnKillRank()
    {
        GuildWarKillRankPanelController.Create();
    }

    public void OnBattleRecord()
    {
        GuildWarBattleRecordPanelController.Create(this);
    }
    public void OnMyTeam()
    {
        GuildWarMyTeamPanelController.Create();
    }


    public void OnShowGuildWarInfo()
    {

    }

    public void OnRevive()
    {
        GuildWarRevivePanelController.Create();
    }

    //获取每一块战场的状态
    void GetState()
    {
        SocketNetCommand commad = new SocketNetCommand(this, 30210, RefreshState, Base.GuildManager.GetInstance().GuildBattleErrorCode);
        commad.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
        commad.AddField("spaceId", mSpaceId);
        // The periodic poll is marked non-blocking, unlike the one-off requests of the other
        // panels.
        commad.SetIsBlock(false);

        SocketManager.GetInstance().Send(commad);
    }

    void GetScoreRank(GameObject go)
    {
        SocketNetCommand commad = new SocketNetCommand(this, 30211, RefreshScore, Base.GuildManager.GetInstance().GuildBattleErrorCode);
        commad.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
        commad.AddField("spaceId", mSpaceId);
        commad.SetIsBlock(false);

        SocketManager.GetInstance().Send(commad);
    }

    void RefreshScore(JsonValue json)
    {
        // A destroyed panel compares false, so a reply that arrives after close is ignored.
        if (!gameObject)
        {
            return;
        }

        JsonValue scores = json.Get("ranks");
        string id = string.Empty;
        int score = 0;
        for (int i = 0; i < scores.GetLength(); i++)
        {
            id = scores.Get(i).Get("societyId").GetString();
            score = scores.Get(i).Get("score").GetInt();
            // Scores are matched by society id; ids that are not in the table are dropped.
            foreach (WarSocietyInfo info in societys_.Values)
            {
                if (info.id == id)
                {
                    info.score = score;
                    break;
                }
            }
        }

        int index = 0;
        // Rows are written in dictionary enumeration order, the same order LoadOver used to fill
        // them, so row n stays with the same society.
        foreach (WarSocietyInfo info in societys_.Values)
        {
            Transform trans = guildInfoParent.transform.GetChild(index);
            trans.Find("ResValue").GetComponent<UILabel>().text = info.score.ToString();
            index++;
        }
    }

    void RefreshState(JsonValue json)
    {
        if (!gameObject)
        {
            return;
        }

        int index = 0;
        foreach (WarSocietyInfo info in societys_.Values)
        {
            // Point counts are rebuilt from scratch on each reply.
            info.pointCount = 0;
        }

        JsonValue map = json.Get("map");

        row = map.GetLength();
        Transform trans = mCurMap.transform.Find("Grid");
        for (int i = 0; i < trans.childCount; i++)
        {
            for (int j = 0; j < trans.GetChild(i).childCount; j++)
            {
                int state = map.Get(i).Get(j).GetInt();
                // Row-major index; it matches the order in which LoadOver appended cells only when
                // every grid row holds row cells.
                int mapIndex = i * row + j;
                guildWarItemList[mapIndex].RefreshState(state);

                // A state of 10 or more names its owner by state / 10, so a state of 23 adds a
                // point to society 2.
                if (state >= 10)
                {
                    societys_[state / 10].pointCount++;
                }
            }
        }

        foreach (WarSocietyInfo info in societys_.Values)
        {
            Transform infoTrans = guildInfoParent.transform.GetChild(index);
            infoTrans.Find("StrongHoldNum").GetComponent<UILabel>().text = info.pointCount.ToString();
            index++;
        }
    }

    IEnumerator LoadOver(JsonValue json)
    {

        JsonValue spaceInfo_ = json.Get("spaceInfo");

        JsonValue map = spaceInfo_.Get("map");
        mSpaceId = spaceInfo_.Get("spaceId").GetInt();
        row = map.GetLength();
        // Each yield return 0 waits one frame, which spreads ground creation, table setup and cell
        // binding over several frames.
        yield return 0;

        // A 12-row map uses the big ground, created once and then reused; any other size uses the
        // small ground.
        if (row == 12)
        {
            if (!bigBattleGround)
            {
                GameObject serverBg = AssetBundleLoad.Instance.CreateGameObject("BigBattleGround");
                bigBattleGround = serverBg.GetComponent<UIScrollView>();
                NGUIUtility.AdjustPanelDepth(serverBg, gameObject.GetComponent<UIPanel>().depth, false);
                Transform trans = serverBg.transform;
                trans.parent = transform;
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;
                serverBg.layer = gameObject.layer;
            }

            if (bigBattleGround)
            {
                bigBattleGround.gameObject.SetActive(true);
            }

            mCurMap = bigBattleGround.gameObject;
            if (smallBattleGround)
            {
                smallBattleGround.gameObject.SetActive(false);
            }
        }
        else
        {
            GameObject serverBg = AssetBundleLoad.Instance.CreateGameObject("SmallBattleGround");
            smallBattleGround = serverBg.GetComponent<UIScrollView>();
            // Both grounds are parented to this panel with its depth and layer so they draw inside
            // it.
            NGUIUtility.AdjustPanelDepth(serverBg, gameObject.GetComponent<UIPanel>().depth, false);
            Transform trans = serverBg.transform;
            trans.parent = transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            serverBg.layer = gameObject.layer;

            if (bigBattleGround)
            {
                bigBattleGround.gameObject.SetActive(false);
            }
            if (smallBattleGround)
            {
                smallBattleGround.gameObject.SetActive(true);
            }

            mCurMap = smallBattleGround.gameObject;
        }

        yield return 0;

        // The space config is fetched once and kept; later loads reuse it for mapInfo.
        if (mSpaceConfig == null)
        {
            mSpaceConfig = Base.GuildManager.GetInstance().GetGuildBattleSpace(mSpaceId);
        }

        // The table is built only on the first load; later loads only update the scores of indices
        // already known.
        if (societys_ == null)
        {
            societys_ = new Dictionary<int, WarSocietyInfo>();

            for (int i = 0; i < spaceInfo_.Get("societys").GetLength(); i++)
            {
                WarSocietyInfo info = new WarSocietyInfo()
                {
                    id = spaceInfo_.Get("societys").Get(i).Get("id").GetString(),
                    name = spaceInfo_.Get("societys").Get(i).Get("name").GetString(),
                    logo = spaceInfo_.Get("societys").Get(i).Get("logo").GetInt(),
                    score = spaceInfo_.Get("societys").Get(i).Get("score").GetInt(),
                    index = spaceInfo_.Get("societys").Get(i).Get("index").GetInt(),
                };
                if (info.id == Base.GuildManager.GetInstance().GetGuildInfo().GetGuildId())
                {
                    // Remembers the player's own society index, used below to focus the map on its
                    // base.
                    mOc = info.index;
                }
                // Add throws if two societies share an index.
                societys_.Add(info.index, info);
            }
        }
        else
        {
            for (int i = 0; i < spaceInfo_.Get("societys").GetLength(); i++)
            {
                int index = spaceInfo_.Get("societys").Get(i).Get("index").GetInt();
                if (societys_.ContainsKey(index))
                {
                    societys_[index].SetScore(spaceInfo_.Get("societys").Get(i).Get("score").GetInt());
                }
            }
        }

        // The guild manager holds this same dictionary instance, so later score and count changes
        // show up there too.
        Base.GuildManager.GetInstance().societys_ = societys_;


        Transform trans_ = mCurMap.transform.Find("Grid");
        // Cells are collected and bound only once; reloads only refresh their state.
        if (isFirstInitMap)
        {
            isFirstInitMap = false;
            for (int i = 0; i < trans_.childCount; i++)
            {
                for (int j = 0; j < trans_.GetChild(i).childCount; j++)
                {
                    guildWarItemList.Add(trans_.GetChild(i).GetChild(j).GetComponent<GuildWarItem>());
                    // mapInfo[i][j] gives the fort id of the cell, which selects its static fort
                    // info.
                    GuildWarFortInfo info = Base.GuildManager.GetInstance().GetGuildWarFortInfoById(mSpaceConfig.mapInfo[i][j]);
                    int state = map.Get(i).Get(j).GetInt();

                    // For type 3 forts, the owner index gives that society the fort's guild color;
                    // an owner of 0 is skipped.
                    if (info.type_ == 3)
                    {
                        int index = state / 10;
                        if (index != 0)
                        {
                            societys_[index].SetColor(info.guildType_);
                        }

                        // When the owner is the player's society, the spring scrolls to that cell
                        // and the point tip is attached to it at (110, 20).
                        if (index == mOc)
                        {
                            SpringPanel pSpring = BJUtility.AddComponentIfNull<SpringPanel>(mCurMap);
                            pSpring.target = (float)(i) * YPos + (float)(j) * XPos;
                            pSpring.enabled = true;

                            NGUIUtility.SetParent(mPointTip.gameObject, trans_.GetChild(i).GetChild(j).gameObject);
                            mPointTip.transform.localPosition = new Vector3(110f, 20f, 0f);
                            mPointTip.gameObject.SetActive(false);
                            mPointTip.gameObject.SetActive(true);
                        }
                    }

                    if (state >= 10)
                    {
                        societys_[state / 10].pointCount++;
                    }

                    // The cell just appended is last, so its list index is Count - 1, which equals
                    // i * row + j when rows are full.
                    int index1 = guildWarItemList.Count - 1;
                    guildWarItemList[index1].InitWithTypeAndIndex(info, index1, row, this);
                    //给Item添加查询公会指针功能
                    guildWarItemList[index1].SetDelegate(GetGuildWarItemByIndex);
                    guildWarItemList[index1].RefreshState(state);
                }
            }
        }
        int count = 0;
        yield return 0;
        foreach (WarSocietyInfo info in societys_.Values)
        {
            // Adds rows only while there are fewer rows than societies, so reloads reuse the rows
            // already created.
            if (guildInfoParent.transform.childCount < societys_.Count)
            {
                GameObject obj = NGUITools.AddChild(guildInfoParent.gameObject, guildInfoItem);
                obj.SetActive(true);
            }
            Transform trans = guildInfoParent.transform.GetChild(count);
            trans.Find("GuildName").GetComponent<UILabel>().text = info.name;
            trans.Find("ResText").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("g_b_r_l");
            trans.Find("ResValue").GetComponent<UILabel>().text = info.score.ToString();
            trans.Find("StrongHoldNumText").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("g_b_s_l");
            trans.Find("StrongHoldNum").GetComponent<UILabel>().text = info.pointCount.ToString();
            // The color sprite name is built from the color set through SetColor above.
            trans.Find("guildColor").GetComponent<UISprite>().spriteName = "xdd" + info.color;
            count++;
        }
        guildInfoParent.repositionNow = true;

        // Refreshes every cell after the frame wait, which also covers cells bound on an earlier
        // load.
        for (int i = 0; i < trans_.childCount; i++)
        {
            for (int j = 0; j < trans_.GetChild(i).childCount; j++)
            {
                int state = map.Get(i).Get(j).GetInt();
                int index1 = i * row + j;
                guildWarItemList[index1].RefreshState(state);
            }
        }

        // Starts the mask tweens once the map is ready.
        for (int i = 0; i < mask.Length; i++)
        {
            mask[i].PlayForward();
        }

        for (int i = 0; i < maskA.Length; i++)
        {
            maskA[i].PlayForward();
        }
    }

    void LoadFail(JsonValue json)
    {
    }

    void InitTimeTick()
    {
        mTimer = Timer.Create(gameObject, TimeTick, 0.0f, 1.0f);
        mTimer.StartTimer();
    }

    void TimeTick(float time)
    {
        // Seconds left before the end time.
        long currentTime = EndTime - GameManager.GetInstance().GetCurrentTime();

        t += time;
        t1 += time;

        // The comparison is strict: with 1-second steps and refreshStateTime 3, t reaches 4 before
        // a poll is sent and is then reset.
        if (t > refreshStateTime)
        {
            t = 0f;
            GetState();
        }

        if (t1 > refreshGuildScoreTime)
        {
            t1 = 0f;
            // null takes the place of the clicked object, which GetScoreRank does not use.
            GetScoreRank(null);

        }

        if (currentTime > 0)
        {
            countDownTimeValue.text = Timer.GetFormatTime(currentTime);
        }
        // At zero, the timer stops before OnClose ends the panel, so no further polls go out.
        if (currentTime <= 0)
        {
            mTimer.StopTimer();
            OnClose();
        }


    }
}
