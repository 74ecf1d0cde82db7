/*
 * Drives the main base screen. Awake stores this object as the static instance and builds the
 * left, right, bottom and top-right function buttons from config lists, along with the default
 * bottom panel, mini chat and ping readout, then subscribes to notification events. Update polls
 * PlayerInfo and HeroManager every frame and rewrites the VIP, icon, name, level and experience
 * widgets only when a cached copy differs. Red dots on the right list come from mRightNotifyMap,
 * which event handlers update and rescan together with an open-function query. The bottom area
 * swaps between the default panel and one replacement at a time, and OnDestroy undoes the
 * subscriptions and clears the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using enum2int;
public class BasePanelController : MonoBehaviour
{
    private const int SpecialBtnOperation = 10103;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. UnitUIModel.Create reads it through GetInstance to
    /// find the bottom container, so it must be set before Init runs.
    /// </summary>
    private static BasePanelController instance_;
    public GameObject bottomContainer;
    public UIGrid leftTable;
    public UIGrid rightTable;
    public CustomReposition topRightGrid;
    public UILabel battleLab;
    public UILabel battleVal;
    public GameObject list;
    public UISprite rightListSign;
    public GameObject rightNotify;
    public GameObject navRewardSite;
    public GameObject cheatObj;
    public GameObject closeListBtn;
    public GameObject offset;
    public GameObject isBase;
    public UISprite pingSprite;
    public UILabel pingLabel;
    public OtherPlayerIcon InterludeOtherPlayer;
    public GameObject cheatBtn;
    public InterludeOtherPlayerBox otherPlayerBox;
    [Serializable]
    public class UpperSide
    {
        public UILabel playerLevelLabel;
        public UILabel userNameLabel;
        public UISlider expSlider;
        public UILabel expLabel;
        public UILabel vipLvLabel;
    }
    public UpperSide upperSide;
    private UIComponent root_;
    /// <summary>
    /// The level last drawn. Update compares it with the hero's level, and SetExpLabel uses it to
    /// detect the max-level case.
    /// </summary>
    private int playerLevel;
    private GameObject bottomPanel_;
    private List<GameObject> bottomPanelList_;
    /// <summary>
    /// Either bottomPanel_ or the single replacement passed to ChangeBottomPanel. The default is
    /// only hidden when swapped out, while replacements are destroyed.
    /// </summary>
    private GameObject curBottomPanel_;
    /// <summary>
    /// Starts at 0, so Update refreshes the icon on the first frame unless the player's icon id is
    /// also 0.
    /// </summary>
    private int playerIconId_;
    public KnapsackIconView view_;
    private GameObject iconParent_;
    private int recoverTime_;
    private int recoverNum_;
    private long lastRecoverTime_;
    /// <summary>
    /// The experience value last drawn; Update calls SetExpLabel when HeroManager reports a
    /// different one.
    /// </summary>
    private int curExp;
    private PlayerInfo playerInfo_;
    private HeroManager heroManager_;
    private int vipLv_ = -1; //be -1 for the begin can not be equal the value. so set a different value at the beginning
    private int curPp_ = -1;
    /// <summary>
    /// Holds whatever the reflective Create call returned. RefreshMainTaskTip casts it to
    /// Base.MainTaskTipController and does nothing while it is null.
    /// </summary>
    private object mainTaskObj;
    public GameObject MiniChatPos;
    /// <summary>
    /// Every child of bottomContainer at the time GetBottomLeftBtns ran. ShowDownOpbtns and
    /// OnResume reset these buttons' animators and visibility.
    /// </summary>
    private List<GameObject> mDownOpbtns = new List<GameObject>();
    private bool isFirst = true;
    //这个字典用于控制右侧列表的红点提示
    //写进来的原因是某些右侧列表项的红点刷新不是单独的，
    //想知道某个红点是否要亮必须知道所有的右侧项的信息。
    Dictionary<int, bool> mRightNotifyMap = new Dictionary<int, bool>();

    /// <summary>
    /// Rotations applied to the player icon in Update: QUAT_A for icon ids 1 and 2, QUAT_B for all
    /// other ids.
    /// </summary>
    Quaternion QUAT_A = new Quaternion(0, 180, 0, 0);
    Quaternion QUAT_B = new Quaternion(0, 0, 0, 0);
    // 拉取精灵形象
    IEnumerator EidolonModel(GameObject modelOffset_)
    {
        // Clears earlier models, then draws five distinct ids from a generator seeded with the
        // local date written as a yyyyMMdd number, so the seed changes only when the day does.
        // Each new id starts a load and waits one frame; a repeated draw is dropped and redrawn
        // without waiting.
        BJUtility.PurgeChildren(modelOffset_, false, false);
        string dayTime = System.DateTime.Now.ToString("yyyyMMdd");
        ulong seed = ulong.Parse(dayTime);
        BJRandom bjRandom = new BJRandom(seed);
        List<int> eidolonIds = new List<int>();
        while (eidolonIds.Count < 5)
        {
            int randomNum = bjRandom.NextInt(39);
            int randomId = randomNum + 70001;
            if (!eidolonIds.Contains(randomId))
            {
                eidolonIds.Add(randomId);
                // The load runs on GameManager's coroutines, so it is not stopped together with
                // this panel's coroutines. Its callback moves the model to the GUI layer, zeroes
                // its rotation and asks the grid to re-lay out its children.
                GameManager.GetInstance().StartCoroutine(CharactorFactory.GetInstance().LoadCharactorAsync(randomId, modelOffset_, delegate (GameObject chGo)
                {
                    BJUtility.ChangeLayer(chGo, "GUI", true);
                    modelOffset_.GetComponent<UIGrid>().repositionNow = true;
                    chGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }));

                yield return 0;
            }
        }
        Debug.Log("eidolonIds.count---------:" + eidolonIds.Count);

        yield return 0;
        // Once all five loads have started, the grid is re-laid out, the holder and its children
        // go to the GUI layer, and the holder turns 180 degrees around Y.
        modelOffset_.GetComponent<UIGrid>().repositionNow = true;
        BJUtility.ChangeLayer(modelOffset_, "GUI", true);
        modelOffset_.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    public void Awake()
    {
        CopyBg();
        // Guide steps wait on this panel until OnResume marks it ready. That first happens through
        // ShowDownOpbtns at the end of Init.
        GuidePause.SetReady(gameObject, false);
        UIManager.GetInstance().AddUnClosePanel(gameObject);
        WorldMapManager.CreateWorldMapManager();
        // Must come before Init, because UnitUIModel.Create inside Init looks up the bottom
        // container through GetInstance.
        instance_ = this;
        // root_ has to be fetched before the OnResume listener is registered on it.
        root_ = gameObject.GetComponent<UIComponent>();
        EventNotificationCenter.GetInstance().AddListener<int, bool>("notif_ui", RightListNotif);
        EventNotificationCenter.GetInstance().AddListener<int, bool, bool>("disappear_and_iconNotif", NotifyMail);
        EventNotificationCenter.GetInstance().AddListener("battleValChange", SetBattleVal);
        // 主线任务小Tip刷新
        EventNotificationCenter.GetInstance().AddListener("refresh_base_panel_main_task_tip", RefreshMainTaskTip);
        // 这里用gameObject实例ID，因为gameObject是带有编辑器预设
        root_.AddEventListener("OnResume", OnResume, gameObject.GetInstanceID().ToString());
        Init();
        // Gives the close button the same click handlers as the right-list sign, so both buttons
        // run the same action.
        closeListBtn.GetComponent<UIButton>().onClick = rightListSign.GetComponent<UIButton>().onClick;
        ChatMain.Create();
        otherPlayerBox.Init();
        // The ping readout appears only when the config flag is set. UpdataP is then fed by
        // NetPingManager and also called once now with the current value, so the label has a value
        // straight away.
        if(GlobalConfig.GetInstance().isShowNetPing == true)
        {
            NetPingManager.GetInstance().SetDelegate(UpdataP);
            UpdataP(NetPingManager.GetInstance().GetP());
        }
        else
        {
            pingSprite.gameObject.SetActive(false);
            pingLabel.text = string.Empty;
        }
        // The other-player toggle label is hidden in the same session mode that CopyBg checks.
        if (SessionManager.GetInstance().IsCopyAndQa())
        {
            otherPlayerBox.label.gameObject.SetActive(false);
        }
        else
        {
            otherPlayerBox.label.gameObject.SetActive(true);
        }
        MobileSDKPlatformMsgHandler.GetInstance().GetSamsungStore();
    }
    private void CopyBg()
    {
        // Runs only in the session mode reported by IsCopyAndQa. It adds a 1920 by 1080 background
        // texture at depth -20, pushed back to z 1000, and a UIGrid holder scaled by 200 that
        // EidolonModel fills with models.
        if (SessionManager.GetInstance().IsCopyAndQa())
        {
            var copybg = new GameObject();
            var texture = copybg.AddComponent<UITexture>();
            texture.mainTexture = AssetBundleLoad.Instance.LoadObject<Texture>("copy_Bg", ".png");
            texture.height = 1080;
            texture.width = 1920;
            texture.depth = -20;
            NGUIUtility.SetParent(copybg, gameObject);
            texture.transform.localPosition = new Vector3(0, 0, 1000); ;
            BJUtility.ChangeLayer(copybg, "GUI", true);
            var go = new GameObject();
            var modelOffset_ = go.AddComponent<UIGrid>();
            modelOffset_.cellWidth = 1.5f;
            modelOffset_.transform.localPosition = new Vector3(0, -280, 300);
            modelOffset_.transform.localScale = 200 * Vector3.one;
            modelOffset_.pivot = UIWidget.Pivot.Center;
            NGUIUtility.SetParent(go, gameObject);
            StartCoroutine(EidolonModel(go));
        }
    }
    private void UpdataP(int p)
    {
        // Unity's overloaded bool test is false once this object is destroyed, so a late ping
        // callback does nothing.
        if (!gameObject)
            return;
        // Colour bands: under 100 is green, 100 to 299 is yellow, and 300 and up is red. For
        // example, 250 gives yellow and the text "250ms".
        if (p < 100)
        {
            pingSprite.color = Color.green;
            pingLabel.color = Color.green;
        }
        else if (p < 300)
        {
            pingSprite.color = Color.yellow;
            pingLabel.color = Color.yellow;
        }
        else
        {
            pingSprite.color = Color.red;
            pingLabel.color = Color.red;
        }
        pingLabel.text = p.ToString() + "ms";
    }
    public static BasePanelController GetInstance()
    {
        // Returns null before Awake and after OnDestroy.
        return instance_;
    }
    /// <summary>
    /// Each block redraws one widget only when its cached copy differs from the source. The level
    /// check comes before the experience check so SetExpLabel sees the new level. Relies on Init,
    /// called from Awake, having set playerInfo_ and heroManager_.
    /// </summary>
    private void Update()
    {
        // 这里不加lv_的null判断原因是: 这个VIP感觉UI客户端不应该特殊处理, 
        // VIP的等级是后台放过来的一个数值, 只是这个数值会变而已; 
        // 最初默认值不会是负数; 这样设计方便扩展; 方便以后调整频率
        if (vipLv_ != playerInfo_.GetVipLevel())
        {
            vipLv_ = playerInfo_.GetVipLevel();
            upperSide.vipLvLabel.text = playerInfo_.GetVipLevel ().ToString ();
            // Listeners also receive the VIP level on the first frame, because the cached value
            // starts out different.
            EventNotificationCenter.GetInstance ().Broadcast<int> ("vip_lv_upgrade", playerInfo_.GetVipLevel ());
        } 
        if (playerIconId_ != playerInfo_.GetIcon())
        {
            playerIconId_ = PlayerInfo.GetInstance().GetIcon();
            if(playerIconId_ == 1 || playerIconId_ ==2)
            {
                view_.icon_.transform.localRotation = QUAT_A;
            }
            else
            {
                view_.icon_.transform.localRotation = QUAT_B;
            }
            view_.Refresh(playerIconId_, 1, true);
        }
        // Compares against the label text itself, so no separate name cache is kept.
        if (upperSide.userNameLabel.text != playerInfo_.GetName())
        {
            upperSide.userNameLabel.text = PlayerInfo.GetInstance().GetName();
        }
        if (playerLevel != heroManager_.GetHeroInfo().GetLevel())
        {
            SetPlayerLevel();
        }
        if (curExp != heroManager_.GetExp())
        {
            SetExpLabel();
        }
    }
    public void SetBattleVal()
    {
        battleVal.text = playerInfo_.GetBattleVal().ToString();
    }
    private void SetExpLabel()
    {
        curExp = HeroManager.GetInstance().GetExp();
        // Relies on playerLevel already holding the current level, which is why Init and Update
        // run SetPlayerLevel first. At or above the max level, the label shows the max text and
        // the slider is full.
        if (playerLevel >= GlobalConfig.GetInstance().GetHeroMaxLv())
        {
            upperSide.expLabel.text = LanguageManager.GetInstance().GetText("level_has_max_label");
            upperSide.expSlider.value = 1;
            return;
        }
        HeroInfo heroInfo = HeroManager.GetInstance().GetHeroInfo();
        // The experience span of the current level is the table value for the next level minus the
        // value for this one. With 1200 and 1000 and a current experience of 150, the label reads
        // "150/200". The slider uses HeroManager's own percentage, not this quotient.
        int exp = HeroManager.GetInstance().GetHeroLevelExp(heroInfo.GetCharactorId(), heroInfo.GetLevel() + 1) - HeroManager.GetInstance().GetHeroLevelExp(heroInfo.GetCharactorId(), heroInfo.GetLevel());
        upperSide.expLabel.text = HeroManager.GetInstance().GetExp() + "/" + exp;
        upperSide.expSlider.value = HeroManager.GetInstance().GetCurrentExpPercent();
    }
    private void SetPlayerLevel()
    {
        playerLevel = HeroManager.GetInstance().GetHeroInfo().GetLevel();
        upperSide.playerLevelLabel.text = playerLevel.ToString();
    }
    public void Init()
    {
        playerInfo_ = PlayerInfo.GetInstance();
        heroManager_ = HeroManager.GetInstance();
        battleLab.text = LanguageManager.GetInstance().GetText("Main_Battle_val_PR");
        // Buttons are created before the default bottom panel, so GetBottomLeftBtns collects only
        // the function buttons into mDownOpbtns. The panel that UnitUIModel.Create later adds
        // under the same container is not collected.
        InitBaseBtns();
        // An empty unit id makes UnitUIModel skip the unit-type lookup and keep the prefab's
        // object name.
        bottomPanel_ = UnitUIModel.Create(string.Empty).gameObject;
        curBottomPanel_ = bottomPanel_;
        SetBattleVal();
        SetPlayerLevel();
        SetExpLabel();
        CreateMiniChat();
        InterludeOtherPlayer.Init();
        // int.Parse throws if either config value is missing or not a whole number, which would
        // stop the rest of Init.
        recoverTime_ = GetAutoRecoverPpTime();
        recoverNum_ = GetAutoRecoverPpNum();
        // Restores normal game speed whenever the base panel is built.
        Time.timeScale = 1;
        // Must follow InitBaseBtns, which fills mDownOpbtns.
        ShowDownOpbtns();
        NavigationManagerFunc();
    }
    /// <summary>
    /// Registered on root_ for the "OnResume" event and also called directly by ShowDownOpbtns with
    /// null; go is not read.
    /// </summary>
    private void OnResume(GameObject go)
    {
        // recover opbtns
        foreach (GameObject downOp in mDownOpbtns)
        {
            // Stops each button's animator and puts the animated child back at the local origin
            // with unit scale, whatever state the animation left it in.
            Animator anima = downOp.GetComponentInChildren<Animator>();
            if (anima != null)
            {
                anima.enabled = false;
                anima.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                anima.gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
            downOp.SetActive(true);
        }
        EventNotificationCenter.GetInstance().Broadcast("daily_task_value_update");
        EventNotificationCenter.GetInstance().Broadcast("base_panel_onResume");
        // Sets repositionNow and also calls Reposition, so the bottom grid is laid out now and not
        // only on its next update.
        bottomContainer.GetComponent<UIGrid>().repositionNow = true;
        bottomContainer.GetComponent<UIGrid>().Reposition();
        topRightGrid.MyRepositionFuncTopRight();

        GuidePause.SetReady(gameObject, true);
    }
    private void InitNavReward()
    {
        GameObject navRewardObj = AssetBundleLoad.Instance.CreateGameObject("NavRewardObj");
        NGUIUtility.SetParentToIdentity(navRewardObj, navRewardSite);
    }

    private void CreateMiniChat()
    {
        GameObject miniPanelObj = AssetBundleLoad.Instance.LoadObject<GameObject>("miniPanelobj", ".prefab");
        GameObject go = NGUITools.AddChild(MiniChatPos, miniPanelObj);
        NGUIUtility.AdjustPanelDepth(go, GetComponent<UIPanel>().depth, false);
    }

    public void CreatCheatBtn()
    {
        AssetBundleLoad.Instance.CreateGameObject("CheatPanel");
    }

    private void InitBaseBtns()
    {
        HideCheatBtn();
        GetLeftBtns();
        GetRightBtns();
        GetBottomLeftBtns();
        GetTopRightBtns();
        // These events are sent only after all four button groups exist.
        EventNotificationCenter.GetInstance().Broadcast("TASK_INIT");
        EventNotificationCenter.GetInstance().Broadcast("refresh_chat_red");
        EventNotificationCenter.GetInstance().Broadcast("refresh_offline_btn");
    }

    private void ShowDownOpbtns()
    {
        if (isFirst)
        {
            isFirst = false;
        }
        // 客户端先把 op按钮 隐藏, 因为下面的动画会播放
        for (int i = 0; i < mDownOpbtns.Count; i++)
        {
            mDownOpbtns[i].SetActive(false);
            Animator anima = mDownOpbtns[i].GetComponentInChildren<Animator>();
            if (anima)
            {
                anima.enabled = true;
            }
        }
        // Every non-null button is switched back on with its animator enabled. OnResume(null) then
        // runs the same reset, broadcasts and layout used on resume, which also marks the guide
        // ready.
        foreach (GameObject op in mDownOpbtns)
        {
            if (op != null)
            {
                op.SetActive(true);
            }
        }
        OnResume(null);
    }

    private void HideCheatBtn()
    {
        // The cheat entry is visible only when PlatformMetaData reports debug mode.
        cheatObj.SetActive(PlatformMetaData.Instance.isDebugMode);
    }

    private void GetBottomLeftBtns()
    {
        // The config list holds nav ids; CreateBtn makes one button under bottomContainer for each
        // non-zero id.
        JsonValue jsonBottom = GlobalConfig.GetInstance().GetBaseFunctionBtns();
        CreateBtn(jsonBottom, bottomContainer);
        // Every child now under the container is treated as a down-op button, and its animator
        // stays off until ShowDownOpbtns turns it on.
        for (int i = 0; i < bottomContainer.transform.childCount; i++)
        {
            GameObject go = bottomContainer.transform.GetChild(i).gameObject;
            mDownOpbtns.Add(go);
            Animator anima = go.GetComponentInChildren<Animator>();
            if (anima != null)
            {
                anima.enabled = false;
            }
        }
        bottomContainer.GetComponent<UIGrid>().Reposition();
    }
    private void GetTopRightBtns()
    {
        JsonValue jsonTopRight = GlobalConfig.GetInstance().GetTopRightFunctionBtns();
        CreateBtn(jsonTopRight, topRightGrid.gameObject);
        topRightGrid.MyRepositionFuncTopRight();
    }
    private void GetLeftBtns()
    {
        // When the social feature is closed, the left table moves to a fixed local position.
        if (SessionManager.GetInstance().IsOpenSocial() == false)
        {
            leftTable.gameObject.transform.localPosition = new Vector3(4, 15, 0);
        }
        JsonValue jsonLeft = GlobalConfig.GetInstance().GetLeftBaseFunctionBtns();
        CreateBtn(jsonLeft, leftTable.gameObject);
        //创建主线任务
        CreateLeftMainTaskTip();
        // Layout is requested one frame later through YieldRefreshList.
        base.StartCoroutine(YieldRefreshList(leftTable));
    }
    private void GetRightBtns()
    {
        JsonValue jsonRight = GlobalConfig.GetInstance().GetRightBaseFunctionBtns();
        CreateBtn(jsonRight, rightTable.gameObject);
        if (rightTable != null)
        {
            base.StartCoroutine(YieldRefreshList(rightTable));
        }
        // InitRightNotify sets the keys of mRightNotifyMap, so notification events for ids not in
        // this list are ignored.
        InitRightNotify(jsonRight);
    }

    private void CreateLeftMainTaskTip()
    {
        // Creates the tip through RefEnv by type and method name, passing offset, 305f and true.
        // The stored return value is what RefreshMainTaskTip uses later.
        mainTaskObj = RefEnv.Instance.CallStatic("Base.MainTaskTipController", "Create",
            new Type[] { typeof(GameObject), typeof(float), typeof(bool) }, new object[] { offset, 305f, true });
    }
    // 刷新主线任务提示
    void RefreshMainTaskTip()
    {
        if (mainTaskObj != null)
        {
            ((Base.MainTaskTipController)mainTaskObj).Refresh();
        }
    }

    void InitRightNotify(JsonValue rightBaseBtnData)
    {
        // The dot starts hidden and lights only if some listed id has an open notification and
        // also passes IsOpenFunction. A repeated id in the list simply overwrites its own entry.
        rightNotify.SetActive(false);
        for (int i = 0; i < rightBaseBtnData.GetLength(); i++)
        {
            int navId = rightBaseBtnData.Get(i).GetInt();
            bool isOpen = NotifyContext.GetInstance().GetNotifyIsOpen(navId);
            mRightNotifyMap[navId] = NotifyContext.GetInstance().GetNotifyIsOpen(navId);
            if (isOpen)
            {
                if(IsOpenFunction(navId))
                    rightNotify.SetActive(true);
            }
        }
    }

    bool IsOpenFunction(int navId)
    {
        // Defaults to true. A "NavigationDataStoryEnoughEvent" listener answers through the
        // callback, and only an answer given before Broadcast returns changes the result. With no
        // listener, the function counts as open.
        bool isOpen = true;
         EventNotificationCenter.GetInstance().Broadcast<int, bool, SystemDelegate.BoolDelegate>("NavigationDataStoryEnoughEvent", navId, false, (bool isBool)=> {
            isOpen = isBool;
        });
        return isOpen;
    }

    void NotifyMail(int navId, bool isDisappear, bool isNotif)
    {
        // Only ids from the right-list config are tracked.
        if (!mRightNotifyMap.ContainsKey(navId))
            return;

        // If the mail button exists in the right table, the table is re-laid out.
        GameObject child = FindObjBJUtility.FindChild(rightTable.gameObject, ((int)ButtonSort.ButtonSortEnum.SORT_MAIL).ToString());
        if (child != null)
            rightTable.repositionNow = true;

        mRightNotifyMap[navId] = isNotif;
        // A true isNotif lights the dot directly, without the IsOpenFunction check that
        // RightListNotif applies. Turning one id off rescans the whole map, because another id may
        // still need the dot.
        if (isNotif)
        {
            rightNotify.SetActive(true);
        }
        else
        {
            foreach (KeyValuePair<int, bool> pair in mRightNotifyMap)
            {
                if (pair.Value==true)
                {
                    //如果红点要亮的话判断该功能是否开放
                    if (IsOpenFunction(pair.Key))
                    {
                        rightNotify.SetActive(true);
                        return;
                    }
                }
            }
            rightNotify.SetActive(false);
        }
    }

    void RightListNotif(int navId, bool isOpen)
    {
        if (!mRightNotifyMap.ContainsKey(navId))
            return;

        mRightNotifyMap[navId] = isOpen;
        // A true value that fails IsOpenFunction falls through to the rescan. Example: with the
        // map {5: false, 8: true} and id 8 open, the event (5, false) finds 8 and keeps the dot
        // on; if 8 were false too, the dot goes off.
        if (isOpen && IsOpenFunction(navId))
        {
            rightNotify.SetActive(true);
        }else
        {
            foreach (KeyValuePair<int, bool> pair in mRightNotifyMap)
            {
                if (pair.Value==true)
                {
                    if (IsOpenFunction(pair.Key))
                    {
                        rightNotify.SetActive(true);
                        return;
                    }
                }
            }
            rightNotify.SetActive(false);
        }
    }

    IEnumerator YieldRefreshList(UIGrid grid)
    {
        // A plain value yielded from a Unity coroutine waits one frame, so the grid is re-laid out
        // on the next frame, after CreateBtn has made the buttons.
        yield return 2;
        grid.repositionNow = true;
        yield return new WaitForSeconds(2);
    }

    private void CreateBtn(JsonValue json, GameObject parent)
    {
        for (int i = 0; i < json.GetLength(); i++)
        {
            // Zero entries are skipped. Every other id becomes a button through
            // Base.OpButton.Create via RefEnv, given the id and the parent object.
            int navId = json.Get(i).GetInt();
            if (navId == 0)
            {
                continue;
            }

            RefEnv.Instance.CallStatic("Base.OpButton", "Create", 
                new Type[] { typeof(int), typeof(UnityEngine.GameObject) }, 
                new object[] { navId, parent });
        }
    }

    /// <summary>
    /// Opens the panel that the profile names to open at entry, unless the player chose not to see it today.
    /// </summary>
    void NavigationManagerFunc()
    {
        // A panel id of 0 means there is nothing to open.
        int panelId = Base.ActivityDataManager.instance.GetLogDefOpPanelID();
        if (panelId != 0 && !Base.ActivityDataManager.instance.isCloseDefault)
        {
            EventNotificationCenter.GetInstance().Broadcast<int>("NavigationDataEvent", panelId);
        }
    }
    public int GetAutoRecoverPpTime()
    {
        return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("recoverPhysicalPowerTime"));
    }
    public int GetAutoRecoverPpNum()
    {
        return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("recoverPhysicalPowerNum"));
    }
    public void OnDestroy()
    {
        // Removes the same four listeners that Awake added, so the notification center holds no
        // handlers of a destroyed panel.
        EventNotificationCenter.GetInstance().RemoveListener<int, bool>("notif_ui", RightListNotif);
        EventNotificationCenter.GetInstance().RemoveListener<int, bool, bool>("disappear_and_iconNotif", NotifyMail);
        EventNotificationCenter.GetInstance().RemoveListener("battleValChange", SetBattleVal);
        EventNotificationCenter.GetInstance().RemoveListener("refresh_base_panel_main_task_tip", RefreshMainTaskTip);
        instance_ = null;
        WorldMapManager.DestroyInterlude();
        // Clearing the delegate stops NetPingManager from calling UpdataP after destruction.
        NetPingManager.GetInstance().SetDelegate(null);
    }
    public void OnClickHead()
    {
        AssetBundleLoad.Instance.CreateGameObject("HeadPanel");
    }
    public void ToggleRightSign()
    {
        // signToggle records whether the list is open. Opening shows the close button, disables
        // the sign's collider and plays the rotation, scale and alpha tweens forward. Closing
        // reverses every one of those steps.
        if (!signToggle)
        {
            closeListBtn.SetActive(true);
            signToggle = true;
            rightListSign.GetComponent<BoxCollider>().enabled = false;
            rightListSign.GetComponent<TweenRotation>().PlayForward();
            list.GetComponent<TweenScale>().PlayForward();
            list.GetComponent<TweenAlpha>().PlayForward();
        }
        else
        {
            closeListBtn.SetActive(false);
            signToggle = false;
            rightListSign.GetComponent<BoxCollider>().enabled = true;
            rightListSign.GetComponent<TweenRotation>().PlayReverse();
            list.GetComponent<TweenScale>().PlayReverse();
            list.GetComponent<TweenAlpha>().PlayReverse();
        }
    }
    public void ChangeBottomPanel(GameObject uiController)
    {
        // The default panel is only hidden, so that ResetBottomPanel can show it again. Any other
        // current panel is destroyed before uiController takes its place.
        if (curBottomPanel_ == bottomPanel_)
        {
            bottomPanel_.gameObject.SetActive(false);
        }
        else
        {
            Destroy(curBottomPanel_.gameObject);
        }
        curBottomPanel_ = uiController;
    }

    public GameObject GetBottomContainer()
    {
        return bottomContainer;
    }
    //reset the bottom panel when the scocket back.
    public void ResetBottomPanel()
    {
        // Nothing to do while the default panel is showing. Otherwise the replacement is
        // destroyed, the default panel is reactivated and its bottom animation is played through
        // UnitUIModel.
        if (curBottomPanel_ == bottomPanel_)
            return;

        Destroy(curBottomPanel_.gameObject);
        bottomPanel_.gameObject.SetActive(true);
        curBottomPanel_ = bottomPanel_;
        bottomPanel_.GetComponent<UnitUIModel>().PlayBottomAnim();
    }
    enum BuyType
    {
        buyPp = 1,
        buyCoin
    }
    private BuyType buyType_;
    private bool signToggle;

    public OpAnimation GetOpAnimation()
    {
        return bottomContainer.GetComponent<OpAnimation>();
    }
    public void OnClickAddDiamond()
    {
        AssetBundleLoad.Instance.CreateGameObject("VipPanel");
    }
}
