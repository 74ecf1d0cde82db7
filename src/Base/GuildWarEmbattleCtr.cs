/*
 * Runs a lineup picker for one guild war stronghold. Create instantiates the panel, stores the
 * stronghold coordinates, index and enter type, then calls Init. Init marks units already
 * defending any fort, allocates six slots and starts NextFrame. After one frame InitData fills the
 * power labels; after another, InitEmBattle builds the unit icons (hero first, then every
 * eidolon), the dragon picker and the 3D team, and only then enables the one-key button. Slot
 * changes flow through OnSelectNotify, SetEmbattleData and OnKeyEmbattle, each ending in
 * RefreshFihgtCapacityInfo. The fight button sends the lineup and the chosen dragon to the server,
 * and the panel closes on either reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// 活动阵容选择面板
    /// </summary>
    public class GuildWarEmbattleCtr : BaseEmbattle
    {
        // ----------------上阵状态码-------------------
        protected const char IN_EMbattle = '0';
        protected const char IN_OTHER_TEAM = '2'; // 其他队伍已入阵
        protected const char IS_DEAD = '3'; // 死亡
        protected const char NO_IN_EMBATTLE = '1';// 未上阵

        // ---------------- name -------------------
        protected const string GUI_PATH = "EmbattleGuildWarUIPanel";
        protected const string PRE_EMBATTLE_ICON = "embattle_icon";
        protected const string PRE_EMBATTLE_ICON2 = "embattle_icon2";
        protected const string ICON_CONTAINER = "container";
        protected const string SCROLL_VEIW = "scrollview";
        protected const string NATURE_CONTAINER = "eidolon_nature_grid";
        protected const string NATURE_ITEM = "eidolon_nature_item";
        

        // ---------------- 界面资源 -------------------
        // embattle controls
        protected LSharpBehavior mBehavior;
        protected UIComponent mRoot;

        protected GameObject mPreRoleItem;
        protected GameObject mPreRoleItem2;
        protected GameObject mPre3DTeamItem;
        protected GameObject mNatureRestrainPos;

        protected GameObject mKeyEmbattle;

        protected GameObject dragonItem; 
        protected GameObject mGarrisonBtn;

        //显示战力
        protected UILabel battleVal;
        protected UILabel battleVal1;

        // 主标题 + 战力label
        protected BJLanguageTextPair[] embattleLabs;

        protected NatureRestrainController mNatureRestrainController;
        protected int mCurTeamIndex; // 当前队伍


        protected int mEmbattleType;
        protected bool _isReplay; // 是否要将显示的数据 替换成阵容数据
        protected int _optionData; // 需要参与操作的卡牌队伍编号，只有 _isReplay = true 有效
        protected bool mIsFirst = true;

        /// <summary>
        /// Copy of mRetEmbattles, refreshed by InitData and RefreshFihgtCapacityInfo; the copy
        /// loops use mRetEmbattles' length, which Init sets to 6.
        /// </summary>
        private int[] mTempRetEmbattles = new int[6];

        protected List<int> mDieTeam = new List<int>();//死亡队伍
        protected List<int> mOtherTeam = new List<int>();//已入阵队伍
        
        int teamPower = 0;

        // 光灵-兽切换
        private bool isPlay = true;
        private TweenAlpha alpha;
        private TweenScale scale;
        private GameObject gridParent;
        /// <summary>
        /// Stays true until the dragon items are built, so InitHeroDragon creates them once; with
        /// no dragons it stays true and the next call tries again.
        /// </summary>
        bool canAddDragon = true;
        protected GameObject dragonGrid;    // 兽上阵grid
        protected UISprite curDragonSprite;  // 当前兽sprite

        /// 当前兽id
        private int dragonId = 0;
        //兽是否改变
        private bool dragonChange = false;

        /// <summary>
        /// Chosen dragon id, sent with every enter, hold and attack command; starts at 0 and
        /// changes only through RefreshCurIcon.
        /// </summary>
        private int dragonCurId = 0;
        protected GameObject dragonCurObj;
        protected GameObject dragonObj; 
        protected GameObject dragonExitObj;

        private SIModelInfoController heroCtrl;

        /// <summary>
        /// Set by OnKeyEmbattle so the next RefreshFihgtCapacityInfo reruns InitEmBattle once, then
        /// cleared there.
        /// </summary>
        private bool canKeyEmbattle = false;

        /// <summary>
        /// SetKeyBtn waits this many seconds after the 3D team is built before enabling the one-key
        /// button.
        /// </summary>
        private const float YIELD_TIME = 0.5f; // 延时

        private List<EidolonInfo> list;

        private EmbattlePropPromteController mProPromController;

        /// <summary>
        /// Cleared by DoAttack before sending, so one panel instance sends the attack command at
        /// most once.
        /// </summary>
        private bool isCanClick = true;

        private GameObject button;
        private UILabel buttonLab;

        /// <summary>
        /// Stronghold coordinates and index, set by Create and sent with each command; LoadOver
        /// also uses x and y to find the map item.
        /// </summary>
        int x;
        int y;
        int index;

        /// <summary>
        /// Values 0, 1 and 2 make the fight button call DoEnter, DoHold or DoAttack; 0 and 1 share
        /// one button label.
        /// </summary>
        int strongHoldEnterType;

        private GuildWarStationPanelController guildWarStationCtr_;

        public GuildWarEmbattleCtr(LSharpBehavior behavior) : base(behavior)
        {
            mBehavior = behavior;

            button = mBehavior.GetCtrl("fight_btn");
            buttonLab = mBehavior.GetLabel("shadowisland_fighttitle_label");

            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();

            mProPromController = BaseBehavior.GetControllerObj<EmbattlePropPromteController>(mBehavior.GetCtrl("prop_promt_obj"));

            mPreRoleItem = mBehavior.GetCtrl(PRE_EMBATTLE_ICON);
            mPreRoleItem2 = mBehavior.GetCtrl(PRE_EMBATTLE_ICON2);

            embattleLabs = new BJLanguageTextPair[4];
            embattleLabs[0] = mBehavior.GetTextPair("stand_title_label");
            embattleLabs[0].key = "embattle_point_guard";
            embattleLabs[1] = mBehavior.GetTextPair("embattle_prname_label");
            embattleLabs[1].key = "battleVal_point_guard";
            embattleLabs[2] = mBehavior.GetTextPair("key_embattle_label");
            embattleLabs[2].key = EmbattleLanguageString.GetInstance().key_embattle_label;
            embattleLabs[3] = mBehavior.GetTextPair("garrison_btn_label");
            embattleLabs[3].key = "point_guard";

            battleVal = mBehavior.GetLabel("embattle_val_label");
            battleVal1 = mBehavior.GetLabel("embattle_val_label1");
            // Cleared here; InitData fills both labels with the same power once the first frame
            // has passed.
            battleVal.text = string.Empty;
            battleVal1.text = string.Empty;
            mPre3DTeamItem = mBehavior.GetCtrl("embattle_obj");

            mNatureRestrainPos = mBehavior.GetCtrl("embattle_naturerestainpos_go");
            mRightDragObj = mBehavior.GetCtrl("right_drag_obj");
            mLeftDragObj = mBehavior.GetCtrl("left_drag_obj");

            mKeyEmbattle = mBehavior.GetCtrl("key_embattle");
            // The one-key button stays unclickable until SetKeyBtn enables it after the 3D team is
            // built.
            mKeyEmbattle.GetComponent<Collider>().enabled = false;

            mGarrisonBtn = mBehavior.GetCtrl("garrison_btn");

            gridParent = mBehavior.GetCtrl("grid_parent");

            dragonExitObj = mBehavior.GetCtrl("embattle_dragon_exit");
            UIEventListener.Get(dragonExitObj).onClick = HideDragon;

            dragonCurObj = mBehavior.GetCtrl("embattle_dragon_current_obj");
            UIEventListener.Get(dragonCurObj).onClick = ShowORHideDragon;

            dragonGrid = mBehavior.GetCtrl("embattle_dragon_grid");
            dragonItem = mBehavior.GetCtrl("embattle_dragon_item_obj");
            curDragonSprite = mBehavior.GetSprite("embattle_current_sprite");
            dragonObj = mBehavior.GetCtrl("embattle_dragon_obj");



            natureItemParent = mBehavior.GetCtrl(NATURE_CONTAINER);
            natureItem = mBehavior.GetCtrl(NATURE_ITEM);
            iconContainer = mBehavior.GetGrid(ICON_CONTAINER);
            scrollView = mBehavior.GetCtrl(SCROLL_VEIW).GetComponent<UIScrollView>();
            mHandler = mPre3DTeamItem.GetComponent<EmbattleHandler>();
            // The same handler is later given to the 3D controller in NextAnim through
            // SetDetectHandler.
            mHandler.AddChangeCallback(Handler3DAjust);

            GameObject closeBtn = mBehavior.GetCtrl("stand_close");
            UIEventListener.Get(closeBtn).onClick = OnClose;
            UIEventListener.Get(mKeyEmbattle).onClick = OnKeyEmbattle;
            UIEventListener.Get(button).onClick = OnClickButton;

            GameObject shadowIslandParentGo = mBehavior.GetCtrl("select_icon");
            dragCtrl = shadowIslandParentGo.GetComponent<EmbattleDragItemCtrl>();

            mNatureRestrainController = NatureRestrainController.Create(mNatureRestrainPos);
        }

        public static GuildWarEmbattleCtr Create(int type, int x, int y, int index, GuildWarStationPanelController guildWarStationCtr)
        {
            GameObject root = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            GuildWarEmbattleCtr b = BaseBehavior.GetControllerObj<GuildWarEmbattleCtr>(root);
            b.guildWarStationCtr_ = guildWarStationCtr;
            b.x = x;
            b.y = y;
            b.strongHoldEnterType = type;
            b.index = index;
            // The fields are set first because Init reads strongHoldEnterType at once and the
            // commands read x, y and index later.
            b.Init();
            return b;
        }

        public void Init()
        {
            // Gathers every nonzero unit id defending any fort into mOtherTeam; a unit defending
            // two forts is added twice, which the Contains checks ignore.
            for (int i = 0; i < GuildManager.GetInstance().mBattleForts.Count; i++)
            {
                foreach (KeyValuePair<int, List<int>> entry in GuildManager.GetInstance().mBattleForts[i].Defends)
                {
                    for (int j = 0; j < entry.Value.Count; j++)
                    {
                        if (entry.Value[j] != 0)
                        {
                            mOtherTeam.Add(entry.Value[j]);
                        }
                    }
                }
            }
            // Six slots, matching the length of mTempRetEmbattles.
            mRetEmbattles = new int[6];
            // NextFrame's first step yields, so the rest of Init finishes before any of this data
            // is read.
            mBehavior.StartCoroutine(NextFrame());
            if (strongHoldEnterType == 0 || strongHoldEnterType == 1)
            {
                buttonLab.text = LanguageManager.GetInstance().GetText("g_b_b_0");
            }
            else
            {
                buttonLab.text = LanguageManager.GetInstance().GetText("g_b_b_1");
            }
        }

        void OnClickButton(GameObject go)
        {
            bool isHaveTeam = false; ;
            // Does nothing while all six slots are 0; an enter type other than 0, 1 or 2 also
            // sends nothing.
            for (int i = 0; i < mRetEmbattles.Length; i++)
            {
                if (mRetEmbattles[i] != 0)
                {
                    isHaveTeam = true;
                    break;
                }
            }
            if (isHaveTeam)
            {
                if (strongHoldEnterType == 0)
                {
                    DoEnter();
                }
                else if (strongHoldEnterType == 1)
                {
                    DoHold();
                }
                else if (strongHoldEnterType == 2)
                {
                    DoAttack();
                }
            }
        }

        void DoAttack()
        {
            if (isCanClick)
            {
                isCanClick = false;
                // Attack uses a different command id from DoEnter and DoHold but the same fields,
                // and FailAtk handles errors for all three.
                SocketNetCommand a = new SocketNetCommand(30205, SuccessAtk, FailAtk);
                // 代表攻打据点
                a.AddField("index", index);
                a.AddField("x", x);
                a.AddField("y", y);
                a.AddField("team", GetTeamJson());
                a.AddField("dragonId", dragonCurId);
                SocketManager.GetInstance().Send(a);
            }
        }

        void SuccessAtk(JsonValue json)
        {
            // Without battleParam no replay scene is loaded, but the panel still closes and the
            // station and teams are refreshed.
            if (json.HasKey("battleParam"))
            {
                JsonValue battleData = json.Get("battleParam");
                // The battle is marked as a video, and its battleType is removed first so the
                // added battleOfHonor value replaces it.
                battleData.Add("isVideo", 1);
                int isWin = json.Get("isWin").GetInt();

                battleData.Remove("battleType");
                battleData.Add("battleType", (int)TBBattleType.battleOfHonor);
                PlayerBattlePlaySceneHandler.Wrap(battleData, isWin);
                string sceneName = BattleSceneFactory.GetSceneName(TBBattleType.battleOfHonor, battleData);
                BattlePlayerScene scene = new BattlePlayerScene(battleData, sceneName);
                scene.Init();
                scene.SetBackUIState(SceneBackUIState.storeContent);
                // The current scene is stored as the last scene before the replay scene is loaded.
                scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
                HTSceneManager.GetInstance().LoadScene(scene);
            }
            // Closes before the station panel gets the same reply and the team list is fetched
            // again.
            OnClose(null);
            guildWarStationCtr_.LoadOver(json);
            GuildManager.GetInstance().GetTeams(false);
        }

        void FailAtk(JsonValue json)
        {
            GuildManager.GetInstance().GuildBattleErrorCode(json);
            int sc = json.Get("sc").GetInt();
            // Error codes 9813 and 9814 fetch the teams again; any other code reloads the
            // station's defend team. The panel closes in both cases.
            if (sc == 9813 || sc == 9814)
            {
                GuildManager.GetInstance().GetTeams(false);
            }
            else
            {
                guildWarStationCtr_.LoadDefendTeam();
            }
            OnClose(null);
        }

        void DoEnter()
        {
            SocketNetCommand a = new SocketNetCommand(30206, LoadOver, FailAtk);
            a.AddField("index", index);
            a.AddField("x", x);
            a.AddField("y", y);
            a.AddField("team", GetTeamJson());
            a.AddField("dragonId", dragonCurId);
            SocketManager.GetInstance().Send(a);
        }

        void LoadOver(JsonValue json)
        {
            if (strongHoldEnterType == 0)
            {
                if (GuildWarPanelController.GetInstance() != null)
                {
                    // The item index is row-major: with row 5, x 2 and y 3 it is 3*5+2 = 17, and
                    // the new state is mOc*10+1, so mOc 2 gives 21.
                    GuildWarItem item = GuildWarPanelController.GetInstance().GetGuildWarItemByIndex(y * GuildWarPanelController.GetInstance().row + x);
                    if (item != null)
                    {
                        item.RefreshState(GuildWarPanelController.GetInstance().mOc * 10 + 1);
                    }
                }
            }
            GuildManager.GetInstance().GetTeams(false);
            guildWarStationCtr_.LoadOver(json);
            OnClose(null);
        }

        /// <summary>
        /// Sends the same command id and fields as DoEnter; only the enter type, checked in
        /// LoadOver, tells them apart.
        /// </summary>
        void DoHold()
        {
            SocketNetCommand a = new SocketNetCommand(30206, LoadOver, FailAtk);
            a.AddField("index", index);
            a.AddField("x", x);
            a.AddField("y", y);
            a.AddField("team", GetTeamJson());
            a.AddField("dragonId", dragonCurId);
            SocketManager.GetInstance().Send(a);
        }
        #region 界面初始化
        protected override void InitData()
        {
            // Snapshots the slots; mRetEmbattles must not be longer than the six entries of
            // mTempRetEmbattles here.
            for (int i = 0; i < mRetEmbattles.Length; i++)
            {
                mTempRetEmbattles[i] = mRetEmbattles[i];
            }
            // Both labels show the same power.
            battleVal.text = GetSelfTeamPower().ToString();
            battleVal1.text = battleVal.text;
            base.InitData();
            foreach (BJLanguageTextPair pair in embattleLabs)
            {
                pair.Refresh();
            }
            // Each drag end updates the left and right hint arrows through OnDragFinish.
            scrollView.onDragFinished = OnDragFinish;
        }
        protected void SetProProm()
        {
            // Shows the lineup with the current dragon, and is skipped when the panel has no
            // prop_promt_obj controller.
            if (mProPromController != null)
            {
                //显示属性克制
                mProPromController.Show(mRetEmbattles, dragonCurId);
            }
        }
        protected void InitAllEidolonList()
        {
            // Index 0 is the hero and index i is eidolon i-1 of the manager's map, so n eidolons
            // give n+1 icons.
            List<EidolonInfo> list = new List<EidolonInfo>(EidolonManager.GetInstance().GetEidolonInfoMap().Values);
            if (mIsFirst)
            {
                // Icons are created only on the first call; later calls reuse them and index them
                // by the current list, which must be no longer than on the first call.
                mAllIconCtrls = new SIEmbattleIconCtrl[list.Count + 1];
            }
            Dictionary<int, float> HpRemain = null;
            HpRemain = GuildManager.GetInstance().GuildWarPlayerHpRemain;
            // Without any HP data every unit counts as full health.
            bool isHpNoData = true;
            if (HpRemain != null)
            {
                isHpNoData = HpRemain.Count == 0;
            }
            float hpRate = 1f; //血量百分比
            for (int i = 0; i < list.Count + 1; i++)
            {
                char c = NO_IN_EMBATTLE;
                int CharactorId;
                int level;
                int star;
                int nature;
                int battleVal;
                if (i == 0)
                {
                    CharactorId = HeroManager.GetInstance().GetHeroInfo().GetCharactorId();
                    level = HeroManager.GetInstance().GetLevel();
                    star = HeroManager.GetInstance().GetHeroInfo().GetStar();
                    nature = HeroManager.GetInstance().GetHeroInfo().GetNature();
                    battleVal = HeroManager.GetInstance().GetHeroInfo().GetBattleCombat();

                }
                else
                {
                    EidolonInfo eidolonInfo = list[i - 1];
                    CharactorId = eidolonInfo.GetEidolonID();
                    level = eidolonInfo.GetLevel();
                    star = eidolonInfo.GetStar();
                    nature = eidolonInfo.GetNature();
                    battleVal = eidolonInfo.GetBattleCombat();
                }
                // A unit with no entry in HpRemain also counts as full, hpRate 1.
                if (!isHpNoData)
                {
                    bool res = HpRemain.TryGetValue(CharactorId, out hpRate);
                    if (res)
                    {
                        hpRate = HpRemain[CharactorId];
                    }
                    else
                    {
                        hpRate = 1f;
                    }

                }
                else
                {
                    hpRate = 1f;
                }
                if (mIsFirst)
                {
                    mAllIconCtrls[i] = SIEmbattleIconCtrl.Create(mPreRoleItem2, iconContainer.gameObject, CharactorId, level, star, nature
                        , hpRate, i,0.3f);
                    mAllIconCtrls[i].SetCallback(OnSelectItem);
                }
                // Later checks override earlier ones in the order other team, current slot, dead,
                // so a dead unit that is in the lineup ends as dead.
                SetIconState(mAllIconCtrls[i], true);
                if (mOtherTeam.Contains(CharactorId))
                {
                    c = IN_OTHER_TEAM;
                    SetIconState(mAllIconCtrls[i], false);
                }
                foreach (int unitId in mRetEmbattles)
                {
                    if (unitId == CharactorId)
                    {
                        c = IN_EMbattle;
                        // Records which icon holds this unit so SetEmbattleData can free that icon
                        // when the slot changes.
                        mSelectItemIndexs[unitId] = i;
                        SetIconState(mAllIconCtrls[i], false);
                        break;
                    }
                }
                if (hpRate <= 0)
                {
                    c = IS_DEAD;
                    mDieTeam.Add(CharactorId);
                    SetIconState(mAllIconCtrls[i], false, true);
                }
                // The name is the state char, 1 for the hero or 2 for an eidolon, 10000000 minus
                // power in at least seven digits, then the id: an eidolon with state '1', power
                // 12345 and id 2001 gets 1299876552001. This replaces the first character
                // SetIconState wrote with c.
                mAllIconCtrls[i].SetName(string.Format("{2}{3}{0:0000000}{1}", 10000000 - battleVal, CharactorId, c, i > 0 ? 2 : 1));
            }
            // Shown here with dragon 0; InitEmBattle shows it again with dragonCurId after a
            // frame.
            if (mProPromController != null)
            {
                //显示属性克制
                mProPromController.Show(mRetEmbattles, 0);
            }
            RefreshIcons();
        }
        //3D阵容初始化--------------------
        private IEnumerator NextFrame()
        {
            // Waits one frame before InitData and another before InitEmBattle, so Create and Init
            // have set all fields first.
            yield return 0;
            InitData();
            yield return 0;
            mBehavior.StartCoroutine(InitEmBattle());
        }

        protected virtual IEnumerator InitEmBattle()
        {
            //显示属性克制
            SetProProm();

            // The nature items are created once; reruns after a one-key lineup only rebuild state.
            if (mIsFirst)
            {
                CreateNatureItem();
            }
            InitAllEidolonList();
            InitHeroDragon();
            // Cleared after the first pass so later runs reuse the icons and skip the nature
            // items.
            mIsFirst = false;
            yield return 0;
            if (mProPromController != null)
            {
                //显示属性克制
                mProPromController.Show(mRetEmbattles, dragonCurId);
            }
            // Each run creates a new 3D controller in NextAnim.
            yield return mBehavior.StartCoroutine(NextAnim());
        }
        #endregion

        // 兽----------------------------------
        /// <summary>
        /// 初始化兽数据
        /// </summary>
        private void InitHeroDragon()
        {
            if (canAddDragon)
            {
                alpha = gridParent.GetComponent<TweenAlpha>();
                scale = gridParent.GetComponent<TweenScale>();
                Dictionary<int, DragonInfo> dic = DragonManager.GetInstance().GetDragonMap();
                if (dic.Count <= 0)
                {
                    dragonObj.SetActive(false);
                    return;
                }
                // Starts at 0, so only an item whose dragon id is 0 starts toggled on and triggers
                // RefreshCurIcon here.
                dragonCurId = 0;
                foreach (DragonInfo heroInfo in dic.Values)
                {
                    EmbattleDragonItemController ctrl = EmbattleDragonItemController.Create(dragonGrid, dragonItem, heroInfo.GetDragonId());
                    ctrl.SetDelegate(RefreshCurIcon);
                    if (heroInfo.GetDragonId() == dragonCurId)
                    {
                        RefreshCurIcon(dragonCurId);
                        ctrl.GetGameObject().GetComponent<UIToggle>().startsActive = true;
                    }
                }
                dragonGrid.GetComponent<UIGrid>().Reposition();
                // The picker is hidden until SetDragonObjState shows it for a slot change.
                dragonObj.SetActive(false);
                canAddDragon = false;
            }
        }

        /// <summary>
        /// 是否要更新当前头像
        /// </summary>
        /// <param name="id"></param>
        private void RefreshCurIcon(int id)
        {
            // Only a different id updates the hero's nature on its icons; the sprite is set in
            // every case, so id 12 uses sprite name 12.
            if (dragonCurId != id)
            {
                dragonCurId = id;
                dragonChange = true;
                if (heroCtrl != null)
                {
                    int nature= DragonManager.GetInstance().GetConfigById(dragonCurId).GetNature();
                    SIEmbattleIconCtrl ctl = GetIconCtrlById(HeroManager.GetInstance().GetHeroInfo().GetCharactorId());
                    ctl.RefreshNature(nature);
                    heroCtrl.RefreshNature(nature);
                }
            }
            curDragonSprite.spriteName = id + "";
        }

        protected SIEmbattleIconCtrl GetIconCtrlById(int unitId)
        {
            // Linear scan over all icons that skips null entries and returns the first match, or
            // null.
            foreach (BaseEmbattleIconCtrl iconCtrl in mAllIconCtrls)
            {
                if (iconCtrl != null && iconCtrl.GetUnitId() == unitId)
                {
                    return iconCtrl as SIEmbattleIconCtrl;
                }
            }
            return null;
        }

        /// <summary>
        /// 更新兽
        /// </summary>
        /// <param name="go"></param>
        private void ShowORHideDragon(GameObject go)
        {
            // isPlay true means the dragon grid is closed: opening plays the tweens forward, hides
            // the nature restrain view and shows the exit button; closing reverses this and
            // broadcasts embattle_adviace_show.
            if (isPlay)
            {
                alpha.PlayForward();
                scale.PlayForward();
                mNatureRestrainPos.SetActive(false);
                dragonExitObj.SetActive(true);
            }
            else
            {
                alpha.PlayReverse();
                scale.PlayReverse();
                mNatureRestrainPos.SetActive(true);
                dragonExitObj.SetActive(false);
                EventNotificationCenter.GetInstance().Broadcast("embattle_adviace_show", 0, false);
            }
            isPlay = !isPlay;
        }

        private void HideDragon(GameObject go)
        {
            // Reverses only when the grid is open, but always resets isPlay and broadcasts, so a
            // call while closed only broadcasts.
            if (!isPlay)
            {
                alpha.PlayReverse();
                scale.PlayReverse();
                mNatureRestrainPos.SetActive(true);
                dragonExitObj.SetActive(false);
            }
            isPlay = true;
            EventNotificationCenter.GetInstance().Broadcast("embattle_adviace_show", 0, false);
        }

        private void SetDragonObjState(int id, bool val)
        {
            Dictionary<int, DragonInfo> dic = DragonManager.GetInstance().GetDragonMap();
            // With no dragons the picker is always hidden; otherwise only unit ids from 1 to 100
            // change it, and other ids leave it as it is.
            if (dic.Count <= 0)
            {
                dragonObj.SetActive(false);
            }
            else
            if (id >= 1 && id <= 100)
            {
                dragonObj.SetActive(val);
            }
        }
        // 兽----------------------------------
        public void RefreshFihgtCapacityInfo()
        {
            // Both labels show the same power.
            battleVal.text = GetSelfTeamPower().ToString();
            battleVal1.text = battleVal.text;
            for (int i = 0; i < mRetEmbattles.Length; i++)
            {
                mTempRetEmbattles[i] = mRetEmbattles[i];
            }
            // After a one-key lineup the whole InitEmBattle sequence reruns once, rebuilding icon
            // states and the 3D team.
            if (canKeyEmbattle)
            {
                canKeyEmbattle = false;
                mBehavior.StartCoroutine(InitEmBattle());
            }
        }

        #region 界面动画
        private IEnumerator NextAnim()
        {
            int renderQueue = mRoot.GetPanel().drawCalls[0].renderQueue;
            mHandler3DCtrl = Embattle3DController.Create(mPre3DTeamItem);
            // The detect handler is attached only after RefreshTeam finishes, and the one-key
            // button is enabled YIELD_TIME seconds after that.
            yield return mBehavior.StartCoroutine(mHandler3DCtrl.RefreshTeam(mRetEmbattles));
            mHandler3DCtrl.SetDetectHandler(mHandler);
            mBehavior.RecordUI(mBehavior.transform, true);
            mBehavior.StartCoroutine(SetKeyBtn());
        }
        #endregion

        void OnClose(GameObject go)
        {
            mRoot.End();
        }

        protected override void OnSelectNotify(int selectedIndex, int optionData, bool replay)
        {
            RefreshFihgtCapacityInfo();
            _isReplay = replay;
            _optionData = optionData;
            // Listeners of embattle_change receive the selected index and FailCallback, which
            // reads the replay flag and option data stored just above.
            EventNotificationCenter.GetInstance().Broadcast("embattle_change", selectedIndex, new SystemDelegate.IntDelegate(FailCallback));
        }

        protected void FailCallback(int selectIndex)
        {
            Debug.Log("reset the " + selectIndex);
            if (_isReplay)
            {
                // Option data packs two values: 1001005 gives 1001 and replay index 5, and 1001000
                // gives replay index -1, which SetEmbattleData treats as no icon.
                int mDragIndex = _optionData / 1000;
                int replayIndex = _optionData % 1000;
                replayIndex = replayIndex == 0 ? -1 : replayIndex;

                // The 3D team and the slot data are changed together so they stay in step.
                mHandler3DCtrl.ChangeTeamPos(selectIndex, mDragIndex);
                SetEmbattleData(selectIndex, mDragIndex, replayIndex);
            }
            else
            {
                // Otherwise option data is the other position, and the two slots are swapped both
                // in 3D and in the data.
                mHandler3DCtrl.SwapTeamPos(selectIndex, _optionData);
                SwapPos(selectIndex, _optionData);
                RefreshFihgtCapacityInfo();
            }
        }

        protected override void SetEmbattleData(int pos, int unitId, int replayIndex = -1)
        {
            // The unit leaving slot pos gets its icon shown again as not in the lineup, and its
            // icon mapping is dropped.
            int mOriginalUnitId = mRetEmbattles[pos];
            if (mSelectItemIndexs.ContainsKey(mOriginalUnitId))
            {
                SetIconActive(mAllIconCtrls[mSelectItemIndexs[mOriginalUnitId]], true);
                SetIconState(mAllIconCtrls[mSelectItemIndexs[mOriginalUnitId]], true);
                SetDragonObjState(mOriginalUnitId, false);
                mSelectItemIndexs.Remove(mOriginalUnitId);
            }
            mRetEmbattles[pos] = unitId;
            // A unitId of 0 empties the slot, and a replayIndex of -1 fills it without linking an
            // icon.
            if (unitId != 0 && replayIndex != -1)
            {
                mSelectItemIndexs[unitId] = replayIndex;
                SetIconState(mAllIconCtrls[replayIndex], false);
                SetDragonObjState(unitId, true);
            }
            RefreshFihgtCapacityInfo();
            SetProProm();
            RefreshIcons();
        }

        protected void SetIconState(BaseEmbattleIconCtrl ctrl, bool flag, bool isDead = false)
        {
            // ctrl must be an SIEmbattleIconCtrl; dead wins over flag, and flag false marks the
            // icon as in the lineup.
            SIEmbattleIconCtrl ctr = ctrl as SIEmbattleIconCtrl;

            char c;
            if (isDead)
            {
                ctr.SetDead();
                c = IS_DEAD;
            }
            else if (!flag)
            {
                ctr.SetInEmbattle();
                c = IN_EMbattle;
            }
            else
            {
                ctr.SetNoInEmbattle();
                c = NO_IN_EMBATTLE;
            }
            string newName = ctrl.GetName();
            // Only the first character changes, so the name must be non-empty.
            newName = string.Format("{0}{1}", c, newName.Substring(1));
            ctr.SetName(newName);
        }

        protected void OnDragFinish()
        {
            float value = scrollView.horizontalScrollBar.value;
            // Scroll value 0 is the start and shows only the right hint, 1 is the end and shows
            // only the left, and any other value shows both; the checks are exact float
            // comparisons.
            if (value == 0)
            {
                mRightDragObj.SetActive(true);
                mLeftDragObj.SetActive(false);
            }
            else if (value == 1)
            {
                mRightDragObj.SetActive(false);
                mLeftDragObj.SetActive(true);
            }
            else
            {
                mRightDragObj.SetActive(true);
                mLeftDragObj.SetActive(true);
            }
        }

        protected void OnKeyEmbattle(GameObject go)
        {
            // Stays disabled until NextAnim runs again and SetKeyBtn enables it.
            mKeyEmbattle.GetComponent<Collider>().enabled = false;
            EidolonInfo[] heros = EidolonManager.GetInstance().GetEidolonByBattleVal(EidolonManager.GetInstance().GetEidolonInfoMap());
            List<int> temp = new List<int>();
            int index = 1;
            foreach (EidolonInfo hero in heros)
            {
                // Takes up to six eidolons, in the order GetEidolonByBattleVal returns, that
                // defend no fort and whose remaining HP is not exactly 0; the hero is not
                // included.
                if (index <= 6 && !mOtherTeam.Contains(hero.GetEidolonID()))
                {
                    if (GuildManager.GetInstance().GuildWarPlayerHpRemain.ContainsKey(hero.GetEidolonID()) && GuildManager.GetInstance().GuildWarPlayerHpRemain[hero.GetEidolonID()] == 0)
                    {
                        continue;
                    }
                    else
                    {
                        temp.Add(hero.GetEidolonID());
                        index++;
                    }
                }
            }
            // Only the first temp.Count slots are overwritten. Later slots keep their previous
            // unit unless that unit now sits in an earlier slot.
            for (int i = 0; i < temp.Count; i++)
            {
                mRetEmbattles[i] = temp[i];
            }
            // Example: with temp A, B, C, D and slots X, Y, Z, W, C, V the result is A, B, C, D,
            // 0, V.
            for (int i = temp.Count; i < mRetEmbattles.Length; i++)
            {
                if (temp.Contains(mRetEmbattles[i]))
                {
                    mRetEmbattles[i] = 0;
                }
            }
            // Makes the following refresh rerun InitEmBattle.
            canKeyEmbattle = true;
            RefreshFihgtCapacityInfo();
        }

        /// <summary>
        /// 设置一键上阵
        /// </summary>
        /// <returns></returns>
        private IEnumerator SetKeyBtn()
        {
            // Started at the end of NextAnim, so the button becomes clickable only after the 3D
            // team is built.
            yield return new WaitForSeconds(YIELD_TIME);
            mKeyEmbattle.GetComponent<Collider>().enabled = true;
        }
    }
}
