/*
 * Runs one fishing session for a scene. Init loads that scene's fish weights and its scene and
 * cannon settings; StartGame then begins a new session, or ContinueGame resumes a saved one. Two
 * coroutines drive play: one builds the scene background and the other spawns weighted fish groups
 * at successive depths. Update counts down time and checks that the session data still matches its
 * MD5 check value. Every change to the session data must be followed by GenCheckValue, or the next
 * Update treats it as tampering, clears the session and commits it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FishManager : MonoBehaviour {
    /// <summary>
    /// Resource name of the fish table; BaseInit keeps only the rows whose sceneId equals sceneId_.
    /// </summary>
    private static string FISH_CONFIG_PATH = "GameConfigFish";

    private static string FISH_SCENE_CONFIG_PATH = "GameConfigFishScene";

    private static string FISH_MATERIAL_CONFIG_PATH = "GameConfigMaterial";

    /// <summary>
    /// Opcode used by both the material drop request and the treasure request.
    /// </summary>
    private const short OPCODE_FISH_OPERATE = 233;

    public FishGroupManager groupManager_ = null;

    public FishPathManager pathManager_ = null;

    public FishPanelController fishController_ = null;

    public Camera uiCamera_ = null;

    public Transform toolHolder_ = null;

    public Transform fishHolder_ = null;

    public GameObject[] fishBacks_ = null;

    /// <summary>
    /// x is the depth the first group swims at and the value curDepth_ wraps back to; y is the
    /// lower bound, which curDepth_ moves down towards.
    /// </summary>
    public Vector2 depthRange_ = new Vector2(0, 0);

    public float backZDepth_ = 300;

    /// <summary>
    /// Set by Awake; the most recently awakened instance wins.
    /// </summary>
    private static FishManager instance_ = null;

    private Dictionary<int, FishConfig> fishConfigMap_ = new Dictionary<int, FishConfig>();

    private FishSceneConfig fishSceneConfig_ = new FishSceneConfig();

    private FishCannonConfig fishCannonConfig_ = new FishCannonConfig();

    /// <summary>
    /// Cumulative weights in config order: each pair holds a fish id and the sum of genRate_ up to
    /// and including that fish.
    /// </summary>
    private List<RatePair> fishRates_ = new List<RatePair>();

    /// <summary>
    /// Total of all genRate_ values, and the upper bound of the random draw in GenFishGroup.
    /// </summary>
    private float fishProCount_ = 0;

    /// <summary>
    /// Depth for the next spawned group; it falls by each group's Z size and wraps inside
    /// depthRange_.
    /// </summary>
    private float curDepth_ = 0;

    private FishConfig fishDefaultConfig_ = null;

    private FishInfo fishInfo_ = null;

    private GameObject back_ = null;

    private int sceneId_ = 0;

    private string userId_ = string.Empty;

    private bool isSuccessFish_ = false;

    /// <summary>
    /// MD5 of the session's check info plus a fixed suffix, written by GenCheckValue and compared
    /// by CheckData; GlobalConfig holds a second hash of it.
    /// </summary>
    private string dataCheckValue_;

    private bool isCheat_ = false;

    public UnityEngine.GameObject preFishTipEffect_;

    Queue<long> treasureIds_ = new Queue<long>();

    /// <summary>
    /// Starts true, so Update and AutoGenFish leave fishInfo_ alone before a session starts.
    /// </summary>
    private bool isPause_ = true;

    private FishMaterialRewardConfig fishMaterialRewardConfig_ = new FishMaterialRewardConfig();//鱼的材料奖励列表

    //掉落材料总表
    private Dictionary<int, int> materialCountMap_ = new Dictionary<int, int>();

    /// <summary>
    /// uiCamera_ must be assigned in the inspector, because the UIRoot search starts from its
    /// object.
    /// </summary>
    public void Awake() {
        if (instance_ != null)
            BJDebug.Log("Constructor twice!!!" + gameObject.name);
        instance_ = this;

        curDepth_ = depthRange_.x;

        UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(uiCamera_.gameObject);
        if (uiRoot != null)
            uiRoot.scalingStyle = UIRoot.Scaling.Constrained;
    }

    public static FishManager GetInstance() {
        return instance_;
    }

    /// <summary>
    /// Starts a new session from the server reply, which must hold "id" and may hold "ids" for
    /// treasures. Init must already have run, because fishInfo_ is built from the scene and cannon
    /// configs it loads. The session is saved and its check value generated before CheckGameIsOver,
    /// so the first Update finds matching data.
    /// </summary>
    public void StartGame(JsonValue json) {
        fishInfo_ = new FishInfo();
        fishInfo_.Init(fishSceneConfig_, json.Get("id").GetString(), fishCannonConfig_.caughtRate_);

        fishController_.StartGame();

        StartCoroutine(DelayCompute());

        StartCoroutine(AutoGenFish());

        isPause_ = false;

        isCheat_ = false;

        OnGetTreasures(json);

        Save();

        GenCheckValue();

        CheckGameIsOver();

        PlayMusic();

        // Resets the material counters to zero on disk for the new session.
        fishMaterialRewardConfig_.Init();
    }


    /// <summary>
    /// Resumes a saved session; a session whose scene id differs from the one Init set is rejected,
    /// and nothing is started. Unlike StartGame, it neither saves nor reads treasures, and it loads
    /// the material counts instead of zeroing them.
    /// </summary>
    public void ContinueGame(JsonValue fishJson) {
        fishInfo_ = new FishInfo();
        fishInfo_.Load(fishJson);

        if (fishInfo_.GetSceneId() != sceneId_) {
            BJDebug.LogError("the player make a fake fish info ");
            return;
        }

        fishController_.StartGame();

        StartCoroutine(DelayCompute());

        StartCoroutine(AutoGenFish());

        isPause_ = false;

        isCheat_ = false;

        GenCheckValue();

        CheckGameIsOver();

        PlayMusic();

        fishMaterialRewardConfig_.Load();
    }

    void PlayMusic() {
        AudioManager.GetInstance().ChangeMusic("fishMusic");
    }

    /// <summary>
    /// Hashes the check info with a fixed suffix into dataCheckValue_, then stores a hash of that
    /// hash in GlobalConfig, so CheckData needs both copies to agree. Call it after every change to
    /// fishInfo_.
    /// </summary>
    public void GenCheckValue() {
        string checkInfo = fishInfo_.GetCheckInfo();
        checkInfo += "abc@@&&&sdfseeiuiu";
        dataCheckValue_ = Md5Sum.Encode(checkInfo);

        GlobalConfig.fishDataRecheckValue_ = Md5Sum.Encode(dataCheckValue_);
    }

    /// <summary>
    /// Lets a restored session that already has no time or no bullets end through the two-second
    /// DelayFinish.
    /// </summary>
    void CheckGameIsOver() {
        if (fishInfo_.IsNoTime() || fishInfo_.GetRemainBullet() == 0) {//如果时间到了或者 子弹没了
            StartCoroutine(DelayFinish());
        }
    }

    /// <summary>
    /// True only when rehashing the current check info gives dataCheckValue_ and hashing
    /// dataCheckValue_ gives the GlobalConfig copy; a change to the data or to either stored hash
    /// makes it false.
    /// </summary>
    bool CheckData() {
        string srcCheckValue = fishInfo_.GetCheckInfo();
        srcCheckValue += "abc@@&&&sdfseeiuiu";
        string destCheckValue = Md5Sum.Encode(srcCheckValue);
        if (dataCheckValue_ != destCheckValue) {
            return false;
        }
        if (Md5Sum.Encode(dataCheckValue_) != GlobalConfig.fishDataRecheckValue_) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Must run before StartGame or ContinueGame; it sets the scene and the user whose log path
    /// Save uses.
    /// </summary>
    public void Init(int sceneId, string userId) {
        sceneId_ = sceneId;
        userId_ = userId;
        BaseInit();
    }


    //初始化关卡配置数据
    public void BaseInit() {
        // Builds cumulative weights over this scene's fish. Example: genRate_ values 3, 5 and 2
        // give the pairs (id, 3), (id, 8) and (id, 10), with fishProCount_ 10.
        JsonValue config = BJUtility.LoadJsonConfig(FISH_CONFIG_PATH).Get("root");
        fishConfigMap_.Clear();
        fishRates_.Clear();
        float rate = 0;
        for (int i = 0; i < config.GetLength(); i++) {
            JsonValue subConfig = config.Get(i);
            int sceneId = subConfig.Get("sceneId").GetInt();
            if (sceneId != sceneId_)
                continue;

            FishConfig info = new FishConfig();//创建一个鱼的配置信息
            info.Init(subConfig);//根据传入的json初始化鱼的配置信息
            fishConfigMap_[info.id_] = info;

            rate += info.genRate_;//计算出生成概率之和

            fishRates_.Add(new RatePair(info.id_, rate));//记录鱼的id以及对应的生成权重

        }
        fishProCount_ = rate;//生成概率之和
        // The scene's rows must include fish id 2, since the indexer throws when the key is
        // missing.
        fishDefaultConfig_ = fishConfigMap_[2];



        // Takes the first scene row that matches sceneId_; with no match, the previous scene and
        // cannon configs stay.
        JsonValue fishSceneConfig = BJUtility.LoadJsonConfig(FISH_SCENE_CONFIG_PATH).Get("root");
        for (int i = 0; i < fishSceneConfig.GetLength(); i++) {
            JsonValue subConfig = fishSceneConfig.Get(i);
            int sceneId = subConfig.Get("sceneId").GetInt();
            if (sceneId != sceneId_)
                continue;

            fishSceneConfig_ = new FishSceneConfig();
            fishSceneConfig_.Init(subConfig);

            fishCannonConfig_ = new FishCannonConfig();
            fishCannonConfig_.Init(subConfig);

            break;
        }
    }

    /// <summary>
    /// Writes the session under "root" to the per-user, per-scene log and registers that file with
    /// ConfigFileManager's MD5 list.
    /// </summary>
    public void Save() {
        if (fishInfo_.IsNoTime())
            fishInfo_.SetNoTime();

        JsonValue json = new JsonValue();
        json.Add("root", fishInfo_.Save());

        BJUtility.WriteJsonToFile(json, GlobalConfig.GetFishLogPath(userId_, sceneId_));//写到文件

        ConfigFileManager.GetInstance().AddMd5File(GlobalConfig.GetFishLogPath(userId_, sceneId_));
    }

    /// <summary>
    /// Replaces the session log with an empty object after a successful commit, and registers it
    /// the same way Save does.
    /// </summary>
    public void SaveNull() {
        JsonValue json = new JsonValue();

        BJUtility.WriteJsonToFile(json, GlobalConfig.GetFishLogPath(userId_, sceneId_));

        ConfigFileManager.GetInstance().AddMd5File(GlobalConfig.GetFishLogPath(userId_, sceneId_));

    }

    /// <summary>
    /// Each frame it applies the debug flag, then checks the data, then counts down time; both
    /// later steps skip finished sessions.
    /// </summary>
    public void Update() {
        if (isChangeValue_) {
            // Random.Range with ints excludes the max, so this passes 0 or 1.
            fishInfo_.IncFishCount(UnityEngine.Random.Range(0, 2));
            isChangeValue_ = false;
        }
        // On a mismatch the data is cleared before CommitImpl, so the commit carries the emptied
        // session, and the pause stops further time and spawns.
        if (fishInfo_ != null && !fishInfo_.IsFinish() && !CheckData()) {
            BJDebug.Log("cheated");
            isCheat_ = true;
            fishInfo_.SetNull();//将鱼的数据置空
            CommitImpl();//结束鱼游戏
            Pause(true);//暂停鱼游戏
            return;
        }
        if (!isPause_ && !fishInfo_.IsFinish()) {
            fishInfo_.CutDownTime(UnityEngine.Time.deltaTime);
            fishController_.AssignTime();
            // The session is saved before the commit, so the log holds the no-time state.
            if (fishInfo_.IsNoTime()) {//如果时间到了
                Save();//存储钓鱼信息
                Pause(true);//暂停
                CommitImpl();//提交游戏
            }
        }
    }

    public void SetCheat(bool val) {
        isCheat_ = val;
    }

    public bool IsCheat() {
        return isCheat_;
    }

    /// <summary>
    /// Also pauses or resumes all iTween tweens, not only this game's.
    /// </summary>
    public void Pause(bool isPause) {
        isPause_ = isPause;
        if (isPause)
            iTween.Pause();
        else
            iTween.Resume();
    }

    /// <summary>
    /// Yielding an int waits one frame. The background is then taken from fishBacks_ counting
    /// sceneId_ from 1, so the array needs at least sceneId_ entries.
    /// </summary>
    IEnumerator DelayCompute() {
        yield return 5;
        back_ = BJUtility.BuildPrefab(fishBacks_[sceneId_ - 1], toolHolder_);
    }

    void OnGetTreasures(JsonValue json) {
        JsonValue tmpObj = json.Get("ids");//获取奖励信息掉落信息
        // A reply without "ids" leaves any earlier queue untouched.
        if (tmpObj.IsNull())
            return;

        treasureIds_.Clear();
        for (int i = 0; i < tmpObj.GetLength(); i++)
            treasureIds_.Enqueue(tmpObj.Get(i).GetLong());//将鱼的掉落信息，存储起来
    }

    /// <summary>
    /// Spawns one group, then waits the scene's generateTime_; while paused, it polls once a frame.
    /// </summary>
    IEnumerator AutoGenFish() {
        while (true) {
            if (!isPause_) {
                GetInstance().GenFishGroup();//生成一个鱼群

                yield return new WaitForSeconds(fishSceneConfig_.generateTime_);
            } else {
                yield return 1;
            }
        }
    }

    public FishGroup GenFishGroup() {
        // Picks the first pair whose cumulative rate exceeds the draw: with rates 3, 8 and 10, a
        // draw of 6.2 picks the second fish. Unity's float Range can return the max itself, which
        // matches no pair, so the first fish is the fallback. fishRates_ must not be empty.
        float randomRate = UnityEngine.Random.Range(0, fishProCount_);
        int fishId = fishRates_[0].id_;
        foreach (RatePair config in fishRates_) {
            if (randomRate < config.rate_) {
                fishId = config.id_;
                break;
            }
        }

        GameObject obj = groupManager_.GetGroup(fishId);//生成一个鱼群

        FishGroup fishGroup = obj.GetComponent<FishGroup>();

        obj.transform.parent = fishHolder_;
        obj.transform.localScale = UnityEngine.Vector3.one;
        fishGroup.StartSwim(pathManager_.GetPath(), curDepth_, GetSceneSpeedRate());

        // The group swims at the current depth and the next one goes below it. Example: with
        // depthRange_ (0, -100) and groups 30 deep, the depths are 0, -30, -60 and -90; then -120
        // is below -100, so the depth wraps back to 0.
        curDepth_ -= fishGroup.GetZSize();
        curDepth_ = curDepth_ < depthRange_.y ? depthRange_.x : curDepth_;

        return fishGroup;
    }

    public FishSceneConfig GetFishSceneConfig() {
        return fishSceneConfig_;
    }

    public FishCannonConfig GetFishCannonConfig() {
        return fishCannonConfig_;
    }

    public float GetCannonRate() {
        return fishInfo_.GetCannonRate();
    }

    public int GetSceneId() {
        return sceneId_;
    }

    public float GetSceneRate() {
        // The smaller of the damp factor over the score and the cannon rate. Example: factor 500,
        // score 1000 and cannon rate 0.8 give 0.5. A score of 0 makes the quotient infinite for a
        // positive factor, so the cannon rate is returned.
        return Mathf.Min(fishSceneConfig_.sceneDampFactor_ / (1.0f * fishInfo_.GetScore()), fishInfo_.GetCannonRate());
    }

    public FishPanelController GetFishController() {
        return fishController_;
    }

    public Camera GetCamera() {
        return uiCamera_;
    }

    public Transform GetFishHolder() {
        return fishHolder_;
    }

    public Transform GetToolHolder() {
        return toolHolder_;
    }

    public FishInfo GetFishInfo() {
        return fishInfo_;
    }

    public GameObject GetPreFishTipEffect() {
        return preFishTipEffect_;
    }
    public FishConfig GetFishConfig(int id) {
        // Unknown ids fall back to fishDefaultConfig_ with a log, so once BaseInit has run,
        // callers get a config.
        if (fishConfigMap_.ContainsKey(id)) {
            return fishConfigMap_[id];
        } else {
            BJDebug.Log("no fish configf found error " + id);
            return fishDefaultConfig_;
        }
    }

    public float GetSceneSpeedRate() {
        return fishSceneConfig_.sceneSpeedRate_;
    }

    public float GetDropMaterialRate() {
        // Same formula as GetSceneRate.
        return Mathf.Min(fishSceneConfig_.sceneDampFactor_ / (1.0f * fishInfo_.GetScore()), fishInfo_.GetCannonRate());
    }

    /// <summary>
    /// Reads the old score before adding, so the panel gets both the old score and the gain. This
    /// method does not regenerate the check value.
    /// </summary>
    public void CaughtFish(Fish fish) {
        FishConfig config = GetFishConfig(fish.id_);

        fishInfo_.IncFishCount(fish.id_);//记录钓到的鱼的数量信息

        int cointOld = fishInfo_.GetScore();
        fishInfo_.AddScore(config.score_);//关卡增加分数信息

        fishController_.AddCoin(cointOld, config.score_);

        // Random.value lies in [0, 1], so a treasureRate_ of 0.3 sends a request about 30% of the
        // time, and only in scene 2.
        if (sceneId_ == 2 && config.treasureRate_ > UnityEngine.Random.value) {//如果概率小于掉落概率，掉落一个材料
            FetchMaterial(fish.id_);
        }
    }

    /// <summary>
    /// Success records the material and failure pauses the game.
    /// </summary>
    void FetchMaterial(int fishId) {
        SocketNetCommand command = new SocketNetCommand(OPCODE_FISH_OPERATE, ResMaterialSuccess, ResMaterialFail);
        command.AddField("id", fishId);
        command.AddField("sceneId", sceneId_);
        SocketManager.GetInstance().Send(command);
    }

    private void ResMaterialSuccess(JsonValue json) {
        // Applies the reward, then adds one to the first reward entry's type in the local material
        // log that the result panel reads.
        RewardManager.GetInstance().ProcessCurrency(json, true, false);
#region   处理文件中的数据
        int type = json.Get("rewardInfo").Get(0).Get("type").GetInt();
        int count = json.Get("rewardInfo").Get(0).Get("num").GetInt();
        FishMaterialConfigManager.GetInstance().AddMaterial(type);//往d文件中写入材料信息
#endregion
    }

    private void ResMaterialFail(JsonValue json) {
        Pause(true);
    }

    /// <summary>
    /// Sent non-blocking and without the global handler, so a failure does nothing.
    /// </summary>
    void FetchTreasure(long treasureId) {
        SocketNetCommand command = new SocketNetCommand(OPCODE_FISH_OPERATE, OnResponseTreasure, OnResponseTreasureFail);
        command.AddField("id", treasureId);

        command.SetIsBlock(false);
        command.SetDoGlobalHandle(false);

        SocketManager.GetInstance().Send(command);
    }

    void OnResponseTreasure(JsonValue json) {
        RewardManager.GetInstance().ProcessCurrency(json, true, false);
    }

    void OnResponseTreasureFail(JsonValue json) {
    }

    /// <summary>
    /// The bullet count changes, so the check value is regenerated at once; otherwise the next
    /// Update would flag the session.
    /// </summary>
    public void Shoot() {
        fishInfo_.DecBullets();

        GenCheckValue();

        if (fishInfo_.IsFinish()) {//如果鱼钓完了
            StartCoroutine(DelayFinish());
        }
    }

    /// <summary>
    /// Started by CheckGameIsOver and by Shoot.
    /// </summary>
    public IEnumerator DelayFinish() {
        yield return new WaitForSeconds(2.0f);

        CommitImpl();
    }

    /// <summary>
    /// ToMainScene runs when the helper finishes.
    /// </summary>
    public void CommitImpl() {
        FishCommitHelper helper = new FishCommitHelper(fishInfo_, PlayerInfo.GetInstance().GetGpId());
        helper.SetFinishCallback(ToMainScene);
        helper.Send();
    }

    /// <summary>
    /// Runs as the commit callback. It clears the saved session and marks it successful before
    /// showing a panel; the coin change shown is the offset of item type 1001 in the reward, or 0
    /// when that item is absent.
    /// </summary>
    public void ToMainScene(JsonValue json) {
        GetInstance().SaveNull();//如果成功提交了 ，存储一个鱼的空白列表

        int costCoin = GetInstance().GetFishSceneConfig().costCoin_;
        int score = json.Get("score").GetInt();
        GetInstance().SetIsSuccesFish();

        // Scene 1 shows its coins, the material scene the materials caught.
        if (sceneId_ == 1) {
            RewardInfo tmpInfo = RewardManager.GetInstance().ProcessCurrency(json, true, false);//处理奖励信息

            int coinReduce = 0;
            if (tmpInfo.GetItems() != null && tmpInfo.GetItems().Count > 0) {
                KnapsackItem coinItem = tmpInfo.GetItems().Find(_ => _.GetItemType() == 1001);
                if (coinItem != null)
                    coinReduce = coinItem.GetOffset();
            }
#region 显示奖励信息
            FishTipPanelController.Create(score, coinReduce, FishTipPanelController.panelType.result);//创建奖励界面
#endregion
        } else {
            FishMaterialResultController.Create(score);
        }
    }



    //如果是成功的钓鱼，
    public void SetIsSuccesFish() {
        isSuccessFish_ = true;
    }

    //获取剩余时间
    public int GetRemainTime() {
        return fishInfo_.GetRemainTime();
    }

    public bool GetIsPause() {
        return isPause_;
    }

    /// <summary>
    /// Shows a localized tip for three server status codes; any other code shows nothing.
    /// </summary>
    public static void ErrorCodeOperate(JsonValue json) {
        if (json.Get("sc").GetInt() == 8627) {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("fish_game_count_not_enough"), true);
        }
        else if (json.Get("sc").GetInt() == 8628) {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("fish_state_running"), true);
        }
        else if (json.Get("sc").GetInt() == 8629) {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("fish_log_id_error"), true);
        }
    }


    #region 排行榜逻辑
    public static long firstRankScore = 0;
    public static string firstRankName = string.Empty;
    static Predicate<KnapsackItem> aps;
    #endregion
    /// <summary>
    /// When set, the next Update adds one to the count of fish id 0 or 1 and then clears the flag.
    /// </summary>
    public bool isChangeValue_ = false;//调试变量
}
