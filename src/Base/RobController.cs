/*
 * Drives the convoy panel. The constructor binds labels and buttons by name, wires click handlers
 * and a reward-tip event, then asks RobManager to load the map with Init as the callback, which
 * runs ReFreshMap. ReFreshMap reads the local player's RobInfo to set mRobType and to choose
 * between the start button and the reward button, then redraws the map slots, the texts and a
 * countdown. Button handlers check counts held by RobManager and open confirm or cost dialogs.
 * They then send socket commands whose success callbacks update RobManager and the labels.
 * Collecting a reward reloads the map and runs ReFreshMap again.
 */
using System;
using UnityEngine;

namespace Base
{
    public class RobController
    {
        private const string GUI_PATH = "RobPanel";
        private LSharpBehavior mBehaviour;
        private UIComponent mRoot;
        /// <summary>
        /// Thirty map slots, one per position. RefreshItem clears them all and then places each
        /// convoy's item in the slot matching its clamped position.
        /// </summary>
        private GameObject[] mRobMapItempanel = new GameObject[30];
        private GameObject mRobMapItem;
        private UILabel mRobLabel;
        private UILabel mRobDownGoGetRewardLabel;
        private UILabel mRobMapStartLabel;
        private UILabel mRobMapEndLabel;
        private UILabel mRobDownGoNumLabel;
        private UILabel mRobDownFightNumLabel;
        private UILabel mRobDownGoLabel;
        private UILabel mRobDownFightLabel;
        private UILabel mRobDownRecordLabel;
        private UILabel mRobDownRefreshBtnLabel;
        private UILabel mRobTitleNameLabel;
        private UILabel mRobDownRefreshTimeLabel;
        private GameObject mRobDownAddBtn;
        private GameObject mRobDownFightAddBtn;
        private GameObject mRobDownGoBtn;
        private GameObject mRobDownGoGetRewardBtn;
        private GameObject mExitBtn;
        private GameObject mRobRecordBtn;
        private GameObject mRobIntroduceBtn;
        private GameObject mRobDownRefreshBtn;
        private UISprite mRobDownRewardTipSprite;
        private GameObject mRobDownGoNotifIcon;
        /// <summary>
        /// The local player's own convoy from the last map load, or null when the player has none.
        /// Only ReFreshMap sets it.
        /// </summary>
        private RobInfo mMyRobInfo;
        /// <summary>
        /// Convoy stage stored as an int matching RobType: 0 not started, 1 under way, 2 finished.
        /// ReFreshMap sets it, RefreshText picks the reward label from it, and
        /// SendLoadRobGetRewardCommand derives isSpeedUp from it.
        /// </summary>
        private int mRobType;
        /// <summary>
        /// Set by the refresh button so that the next RefreshText shows a success tip once and
        /// clears the flag.
        /// </summary>
        private bool mIsRefresh;
        /// <summary>
        /// True while a currency-paid pillage purchase is in flight. SendAddFightTime returns early
        /// while it is set, and its success or failure callback clears it.
        /// </summary>
        private bool mCanBuyFight;
        /// <summary>
        /// Remaining time taken from RobManager.GetMyRobTime, decreased by one on each timer tick
        /// until it reaches zero.
        /// </summary>
        private int mMytime;
        /// <summary>
        /// Created once by SetFullTime on the behaviour's GameObject, then stopped and restarted on
        /// each later call instead of being recreated.
        /// </summary>
        private Timer mTimer;
        private Camera mCamera;

        /// <summary>
        /// Names the three stage values that mRobType keeps as plain ints, in the same order 0, 1,
        /// 2.
        /// </summary>
        private enum RobType
        {
            rob_no_start,
            rob_start,
            rob_compelete
        }

        /// <summary>
        /// Every control is looked up by name, so the RobPanel prefab must contain each one. Both
        /// action buttons start hidden and only appear once the map-load callback runs ReFreshMap.
        /// </summary>
        public RobController(LSharpBehavior behaviour)
        {
            this.mBehaviour = behaviour;
            this.mRoot = this.mBehaviour.GetComponent<UIComponent>();
            this.mRobMapItem = behaviour.GetCtrl("rob_map_item");
            // Control names run from rob_map_player1 to rob_map_player30 and fill array indices 0
            // to 29.
            for (int i = 1; i <= 30; i++)
            {
                this.mRobMapItempanel[i - 1] = behaviour.GetCtrl("rob_map_player" + i);
            }
            this.mRobDownGoNotifIcon = behaviour.GetCtrl("rob_down_go_notif_icon");
            this.mRobLabel = behaviour.GetLabel("rob_down_label");
            this.mRobDownGoGetRewardLabel = behaviour.GetLabel("rob_down_go_get_reward_label");
            this.mRobMapStartLabel = behaviour.GetLabel("rob_map_start_label");
            this.mRobMapEndLabel = behaviour.GetLabel("rob_map_end_label");
            this.mRobDownGoNumLabel = behaviour.GetLabel("rob_down_go_num_label");
            this.mRobDownFightNumLabel = behaviour.GetLabel("rob_down_fight_num_label");
            this.mRobDownGoLabel = behaviour.GetLabel("rob_down_go_label");
            this.mRobDownFightLabel = behaviour.GetLabel("rob_down_fight_label");
            this.mRobDownRecordLabel = behaviour.GetLabel("rob_down_record_label");
            this.mRobDownRefreshBtnLabel = behaviour.GetLabel("rob_down_refresh_btn_label");
            this.mRobTitleNameLabel = behaviour.GetLabel("rob_title_name_label");
            this.mRobDownRefreshTimeLabel = behaviour.GetLabel("rob_down_refresh_time_label");
            this.mRobDownAddBtn = behaviour.GetCtrl("rob_down_add_btn");
            this.mRobDownFightAddBtn = behaviour.GetCtrl("rob_down_fight_add_btn");
            this.mRobDownGoBtn = behaviour.GetCtrl("rob_down_go_btn");
            this.mExitBtn = behaviour.GetCtrl("rob_title_close_btn");
            this.mRobDownGoGetRewardBtn = behaviour.GetCtrl("rob_down_go_get_reward_btn");
            this.mRobRecordBtn = behaviour.GetCtrl("rob_down_record_btn");
            this.mRobIntroduceBtn = behaviour.GetCtrl("rob_up_introduce_btn");
            this.mRobDownRefreshBtn = behaviour.GetCtrl("rob_down_refresh_btn");
            this.mRobDownRewardTipSprite = behaviour.GetSprite("rob_down_reward_tip_sprite");
            this.mRobDownGoBtn.SetActive(false);
            this.mRobDownGoGetRewardBtn.SetActive(false);
            UIEventListener.Get(this.mRobDownGoBtn).onClick = new UIEventListener.VoidDelegate(this.OnRobDownGo);
            UIEventListener.Get(this.mRobDownGoGetRewardBtn).onClick = new UIEventListener.VoidDelegate(this.OnRobDownGoGetReward);
            UIEventListener.Get(this.mRobRecordBtn).onClick = new UIEventListener.VoidDelegate(this.OnRecord);
            UIEventListener.Get(this.mRobIntroduceBtn).onClick = new UIEventListener.VoidDelegate(this.OnIntroduce);
            UIEventListener.Get(this.mRobDownRefreshBtn).onClick = new UIEventListener.VoidDelegate(this.OnRobDownRefreshBtn);
            UIEventListener.Get(this.mRobDownFightAddBtn).onClick = new UIEventListener.VoidDelegate(this.OnDownFightAdd);
            UIEventListener.Get(this.mRobDownAddBtn).onClick = new UIEventListener.VoidDelegate(this.OnDownAdd);
            UIEventListener.Get(this.mExitBtn).onClick = new UIEventListener.VoidDelegate(this.OnExit);
            // Shows or hides the reward tip sprite when the event fires. OnDestroy removes this
            // subscription.
            EventNotificationCenter.GetInstance().AddListener<bool>("rob_reward_notif", new EventNotificationCenter.Callback<bool>(this.ShowRewardTip));
            RobManager.GetInstance().SendLoadRobMapCommand(new SystemDelegate.VoidDelegate(this.Init));
        }

        /// <summary>
        /// Buying an extra convoy run needs item 3037 in the knapsack, and it is only offered once
        /// every run is used up.
        /// </summary>
        private void OnDownAdd(GameObject go)
        {
            KnapsackItem item = KnapsackManager.GetInstance().GetItem(3037);
            if (item == null || item.GetNum() <= 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("no_enough_props"), true);
                return;
            }
            // Runs left = max + bought - used. For example, max 3, bought 1 and used 2 gives 2, so
            // the purchase is refused with a tip.
            int count = RobManager.GetInstance().GetPlayerConvoyMaxCount() + RobManager.GetInstance().GetBuyConvoyCount() - RobManager.GetInstance().GetConvoyedCount();
            if (count > 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rab_has_count"), true);
                return;
            }
            ConfirmDlg.CreateConfirm(new UIEventListener.VoidDelegate(this.ConfirmFun), null, LanguageManager.GetInstance().GetText("buy_rob_count"), LanguageManager.GetInstance().GetText("p_r_title_bar_label"), LanguageManager.GetInstance().GetText("yn_yes_btn_label"), LanguageManager.GetInstance().GetText("yn_no_btn_label"));
        }

        /// <summary>
        /// Sends command 29114. On failure only status 8631 shows a tip; any other failure code is
        /// silent.
        /// </summary>
        private void ConfirmFun(GameObject go)
        {
            SocketNetCommand socketNetCommand = new SocketNetCommand(29114, new SystemDelegate.NetDelegate(this.AddSuccess), delegate (JsonValue json)
            {
                if (json.Get("sc").GetInt() == 8631)
                {
                    WeakTipController.Create(LanguageManager.GetInstance().GetText("rab_has_count"), true);
                }
            });
            SocketManager.GetInstance().Send(socketNetCommand);
        }

        /// <summary>
        /// Applies the currency change from the reply and bumps the bought count locally. It then
        /// rewrites the runs label with the same max + bought - used formula, shown against the
        /// base max.
        /// </summary>
        private void AddSuccess(JsonValue json)
        {
            RewardManager.GetInstance().ProcessCurrency(json, true, false);
            RobManager.GetInstance().AddRobCount();
            this.mRobDownGoNumLabel.text = string.Format(LanguageManager.GetInstance().GetText("rob_down_go_num_label"), RobManager.GetInstance().GetPlayerConvoyMaxCount() + RobManager.GetInstance().GetBuyConvoyCount() - RobManager.GetInstance().GetConvoyedCount(), RobManager.GetInstance().GetPlayerConvoyMaxCount());
        }

        /// <summary>
        /// Buying a pillage attempt is refused while attempts remain. With item 3038 the player
        /// confirms an item purchase; without it, a cost dialog priced in item 1002 is shown.
        /// </summary>
        private void OnDownFightAdd(GameObject go)
        {
            if (RobManager.GetInstance().GetPillagedCountLast() > 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_fight_add_cant_buy"), true);
                return;
            }
            KnapsackItem item = KnapsackManager.GetInstance().GetItem(3038);
            if (item != null && item.GetNum() > 0)
            {
                ConfirmDlg.CreateConfirm(new UIEventListener.VoidDelegate(this.ConfirmAddFun), null, LanguageManager.GetInstance().GetText("rob_add_fight1"), LanguageManager.GetInstance().GetText("p_r_title_bar_label"), LanguageManager.GetInstance().GetText("yn_yes_btn_label"), LanguageManager.GetInstance().GetText("yn_no_btn_label"));
            }
            else
            {
                string message = LanguageManager.GetInstance().GetText("rob_add_fight");
                int buyPillageCountMoneyCost = RobManager.GetInstance().GetBuyPillageCountMoneyCost();
                CostDialogController costDialogController = CostDialogController.Create(message, buyPillageCountMoneyCost, new UIEventListener.VoidDelegate(this.SendAddFightTime), 1002);
                costDialogController.SetAutoClose(true);
            }
        }

        private void ConfirmAddFun(GameObject go)
        {
            // userToken 1 marks the item-paid purchase, while SendAddFightTime sends 0 for the
            // currency path. This path has no failure callback and does not set the in-flight flag
            // before sending.
            SocketNetCommand socketNetCommand = new SocketNetCommand(29109, new SystemDelegate.NetDelegate(this.LoadFightAddSuccess));
            socketNetCommand.AddField("userToken", 1);
            SocketManager.GetInstance().Send(socketNetCommand);
        }

        /// <summary>
        /// Currency-paid purchase of a pillage attempt through command 29109. The flag set here
        /// blocks repeat sends until either callback runs.
        /// </summary>
        private void SendAddFightTime(GameObject go)
        {
            if (this.mCanBuyFight)
            {
                return;
            }
            this.mCanBuyFight = true;
            if (RobManager.GetInstance().GetPlayerPillageMaxCount() > 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_fight_add_cant_buy"), true);
            }
            int buyPillageCountMoneyCost = RobManager.GetInstance().GetBuyPillageCountMoneyCost();
            // Compares the knapsack count of item 1002 with the price from RobManager.
            if (KnapsackManager.GetInstance().GetItemNum(1002) < buyPillageCountMoneyCost)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_fight_add_no_enought"), true);
            }
            SocketNetCommand socketNetCommand = new SocketNetCommand(29109, new SystemDelegate.NetDelegate(this.LoadFightAddSuccess), delegate (JsonValue json)
            {
                this.mCanBuyFight = false;
            });
            socketNetCommand.AddField("userToken", 0);
            SocketManager.GetInstance().Send(socketNetCommand);
        }

        /// <summary>
        /// Shared success handler for both purchase paths. It clears the in-flight flag, applies
        /// currency, stores boughtPillageCount from the reply, and redraws the remaining attempts
        /// against the max.
        /// </summary>
        private void LoadFightAddSuccess(JsonValue json)
        {
            this.mCanBuyFight = false;
            RewardManager.GetInstance().ProcessCurrency(json, true, false);
            RobManager.GetInstance().SetBoughtPillageCount(json.Get("boughtPillageCount").GetInt());
            this.mRobDownFightNumLabel.text = string.Format(LanguageManager.GetInstance().GetText("rob_down_fight_num_label"), RobManager.GetInstance().GetPillagedCountLast(), RobManager.GetInstance().GetPlayerPillageMaxCount());
        }

        private void OnRecord(GameObject go)
        {
            RobRecordController.Create();
        }

        private void OnIntroduce(GameObject go)
        {
            ArenaExplainController.Create(INTRODUCE_MOD.ROB_INTRODUCE);
        }

        /// <summary>
        /// Instantiates the RobPanel prefab and returns the RobController attached to it through
        /// BaseBehavior.
        /// </summary>
        public static RobController Create()
        {
            GameObject gameObject = AssetBundleLoad.Instance.CreateGameObject("RobPanel");
            return BaseBehavior.GetControllerObj<RobController>(gameObject);
        }

        private void ShowRewardTip(bool isShow)
        {
            this.mRobDownRewardTipSprite.gameObject.SetActive(isShow);
        }

        private void Init()
        {
            this.ReFreshMap();
        }

        /// <summary>
        /// Public so other code can redraw the panel. It is also the callback for each map reload
        /// started in this class, directly or through Init.
        /// </summary>
        public void ReFreshMap()
        {
            this.mRobDownRewardTipSprite.gameObject.SetActive(RobManager.GetInstance().GetRobIsShowRewardTip());
            this.mMyRobInfo = RobManager.GetInstance().GetRobInfoByGpid(PlayerInfo.GetInstance().GetGpId());
            // With no own convoy, only the start button is shown, and mRobType keeps its previous
            // value.
            if (this.mMyRobInfo != null)
            {
                // 不为空
                if (this.mMyRobInfo.GetTimeGo() > 0 && this.mMyRobInfo.GetTimeGo() < RobManager.GetInstance().GetConvoyOnceNeedTime())
                {
                    // 没走完
                    this.mRobType = 1;
                    // Stage 1 example: with a need time of 600, a timeGo of 300 lands here and
                    // shows the reward button with the early-collection label.
                    this.mRobDownGoBtn.SetActive(false);
                    this.mRobDownGoGetRewardBtn.SetActive(true);
                }
                else if (this.mMyRobInfo.GetTimeGo() >= RobManager.GetInstance().GetConvoyOnceNeedTime())
                {
                    // A timeGo at or above the need time, for example 600 of 600, marks the convoy
                    // finished.
                    this.mRobType = 2;
                    this.mRobDownGoBtn.SetActive(false);
                    this.mRobDownGoGetRewardBtn.SetActive(true);
                }
                else if (this.mMyRobInfo.GetTimeGo() == 0 && RobManager.GetInstance().GetIsRobGo())
                {
                    // A timeGo of zero still counts as under way when RobManager reports that the
                    // convoy has set out.
                    this.mRobType = 1;
                    // 需要加速
                    this.mRobDownGoBtn.SetActive(false);
                    this.mRobDownGoGetRewardBtn.SetActive(true);
                }
                else if (this.mMyRobInfo.GetTimeGo() == 0 && !RobManager.GetInstance().GetIsRobGo())
                {
                    // Only here is the start button shown for an existing convoy. A negative
                    // timeGo matches none of these branches and leaves the buttons and mRobType
                    // untouched.
                    this.mRobType = 0;
                    // 不需要加速
                    this.mRobDownGoBtn.SetActive(true);
                    this.mRobDownGoGetRewardBtn.SetActive(false);
                }
            }
            else
            {
                this.mRobDownGoBtn.SetActive(true);
                this.mRobDownGoGetRewardBtn.SetActive(false);
            }
            // Slots, texts and countdown are redrawn after mRobType is settled, because
            // RefreshText reads it.
            this.RefreshItem();
            this.RefreshText();
            this.SetFullTime();
        }

        /// <summary>
        /// The reward label text is only replaced for stages 1 and 2; at stage 0 it keeps what it
        /// showed before. The notification icon shows while used runs are below max + bought.
        /// </summary>
        private void RefreshText()
        {
            this.mRobLabel.text = LanguageManager.GetInstance().GetText("rob_down_label");
            if (this.mRobType == 2)
            {
                this.mRobDownGoGetRewardLabel.text = LanguageManager.GetInstance().GetText("rob_down_go_get_reward_label");
            }
            else if (this.mRobType == 1)
            {
                this.mRobDownGoGetRewardLabel.text = LanguageManager.GetInstance().GetText("rob_down_go_get_now_reward_label");
            }
            this.mRobMapStartLabel.text = LanguageManager.GetInstance().GetText("rob_map_start_label");
            this.mRobMapEndLabel.text = LanguageManager.GetInstance().GetText("rob_map_end_label");
            this.mRobDownGoLabel.text = LanguageManager.GetInstance().GetText("right_message_down_go_label");
            this.mRobDownFightLabel.text = LanguageManager.GetInstance().GetText("rob_down_fight_label");
            this.mRobDownRecordLabel.text = LanguageManager.GetInstance().GetText("rob_down_record_label");
            this.mRobDownRefreshBtnLabel.text = LanguageManager.GetInstance().GetText("rob_down_refresh_btn_label");
            this.mRobTitleNameLabel.text = LanguageManager.GetInstance().GetText("rob_title_name_label");
            this.mRobDownGoNumLabel.text = string.Format(LanguageManager.GetInstance().GetText("rob_down_go_num_label"), RobManager.GetInstance().GetPlayerConvoyMaxCount() + RobManager.GetInstance().GetBuyConvoyCount() - RobManager.GetInstance().GetConvoyedCount(), RobManager.GetInstance().GetPlayerConvoyMaxCount());
            this.mRobDownFightNumLabel.text = string.Format(LanguageManager.GetInstance().GetText("rob_down_fight_num_label"), RobManager.GetInstance().GetPillagedCountLast(), RobManager.GetInstance().GetPlayerPillageMaxCount());
            this.mRobDownGoNotifIcon.SetActive(RobManager.GetInstance().GetConvoyedCount() < RobManager.GetInstance().GetPlayerConvoyMaxCount() + RobManager.GetInstance().GetBuyConvoyCount());
            if (this.mIsRefresh)
            {
                this.mIsRefresh = false;
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_refresh_success"), true);
            }
        }

        /// <summary>
        /// 刷新list模型，如果大于30
        /// </summary>
        private void RefreshItem()
        {
            for (int i = 0; i < this.mRobMapItempanel.Length; i++)
            {
                // Each slot is emptied first so that repeated reloads do not stack duplicate
                // items.
                BJUtility.ClearChild(this.mRobMapItempanel[i]);
            }
            int index = 1;
            foreach (RobInfo current in RobManager.GetInstance().GetRobInfo().Values)
            {
                // Positions are clamped to slot indices: 30 or more goes to 29, 0 or less goes to
                // 0, and 1 to 29 are used directly, so position 7 lands in index 7. Several
                // convoys can share one slot.
                if (current.GetPositionNow() >= 30)
                {
                    index = 29;
                }
                else if (current.GetPositionNow() <= 0)
                {
                    index = 0;
                }
                else
                {
                    index = current.GetPositionNow();
                }
                RobItemController robItemController = RobItemController.Create(this.mRobMapItempanel[index], this.mRobMapItem, current, this);
            }
        }

        /// <summary>
        /// A zero or negative remaining time clears the label and leaves any existing timer as it
        /// is. Otherwise the timer is restarted to count down from the new value.
        /// </summary>
        private void SetFullTime()
        {
            this.mMytime = RobManager.GetInstance().GetMyRobTime();
            if (this.mMytime <= 0)
            {
                this.mRobDownRefreshTimeLabel.text = string.Empty;
                return;
            }
            if (this.mTimer == null)
            {
                this.mTimer = Timer.Create(this.mBehaviour.gameObject, new Timer.TimeTickDel(this.RefreshFullTime));
            }
            this.mTimer.StopTimer();
            this.mTimer.StartTimer();
        }

        /// <summary>
        /// Each tick subtracts one and renders the rest as HH:mm:ss from a zero DateTime behind a
        /// prefix text, so 3725 shows as 01:02:05. At zero the timer stops and the label empties.
        /// </summary>
        private void RefreshFullTime(float time)
        {
            this.mMytime--;
            if (this.mMytime <= 0)
            {
                this.mTimer.StopTimer();
                this.mMytime = 0;
                this.mRobDownRefreshTimeLabel.text = string.Empty;
                return;
            }
            DateTime dateTime = new DateTime(0L);
            dateTime = dateTime.AddSeconds(this.mMytime);
            this.mRobDownRefreshTimeLabel.text = LanguageManager.GetInstance().GetText("guild_point_resource_full_time_lab") + string.Format(dateTime.ToString("HH:mm:ss"), new object[0]);
        }

        private void SetArenaDidolonNotif(int arenaOrGrapple, bool isShow)
        {
        }

        /// <summary>
        /// 刷新地图
        /// </summary>
        private void OnRobDownRefreshBtn(GameObject go)
        {
            // The flag makes the RefreshText that runs after this reload show the success tip.
            this.mIsRefresh = true;
            RobManager.GetInstance().SendLoadRobMapCommand(new SystemDelegate.VoidDelegate(this.ReFreshMap));
        }

        /// <summary>
        /// A finished convoy collects at once; otherwise a cost dialog offers early collection.
        /// Cost = time / unit * price per unit with integer division, so 125, 60 and 10 give 2 * 10
        /// = 20.
        /// </summary>
        private void OnRobDownGoGetReward(GameObject go)
        {
            if (RobManager.GetInstance().GetRobInfoByGpid(PlayerInfo.GetInstance().GetGpId()).GetTimeGo() >= RobManager.GetInstance().GetConvoyOnceNeedTime())
            {
                // 已经完成
                this.SendLoadRobGetRewardCommand(go);
            }
            else
            {
                CostDialogController controller = CostDialogController.Create(
                    LanguageManager.GetInstance().GetText("rob_get_reaward_name_title_label"), 
                    RobManager.GetInstance().GetMyRobTime() / RobManager.GetInstance().GetSpeedUpRevConvoyRewardTimeUnit() * RobManager.GetInstance().GetSpeedUpRevConvoyRewardTimeMoneyCost(), 
                    new UIEventListener.VoidDelegate(this.SendLoadRobGetRewardCommand), 
                    1002);
                controller.SetAutoClose(true);
            }
        }

        /// <summary>
        /// Only stage 1 sends isSpeedUp 1, so the paid early collection depends on ReFreshMap
        /// having set mRobType to 1.
        /// </summary>
        private void SendLoadRobGetRewardCommand(GameObject go)
        {
            SocketNetCommand socketNetCommand = new SocketNetCommand(29105, new SystemDelegate.NetDelegate(this.LoadRobRewardSuccess), new SystemDelegate.NetDelegate(this.LoadRobRewardFail));
            if (this.mRobType == 0)
            {
                socketNetCommand.AddField("isSpeedUp", 0);
            }
            else if (this.mRobType == 1)
            {
                socketNetCommand.AddField("isSpeedUp", 1);
            }
            else
            {
                socketNetCommand.AddField("isSpeedUp", 0);
            }
            SocketManager.GetInstance().Send(socketNetCommand);
        }

        /// <summary>
        /// The map reload completes through its callback, so mRobType and the stored time are reset
        /// to 0 now, and ReFreshMap recomputes the stage from the new data when the reload returns.
        /// </summary>
        private void LoadRobRewardSuccess(JsonValue jsonData)
        {
            RewardManager.GetInstance().ProcessCurrency(jsonData, true, true);
            RobManager.GetInstance().SendLoadRobMapCommand(new SystemDelegate.VoidDelegate(this.ReFreshMap));
            this.mRobType = 0;
            RobManager.GetInstance().SettMyRobTime(0);
            this.mRobDownGoNotifIcon.SetActive(RobManager.GetInstance().GetConvoyedCount() < RobManager.GetInstance().GetPlayerConvoyMaxCount() + RobManager.GetInstance().GetBuyConvoyCount());
        }

        /// <summary>
        /// 领取押送奖励失败
        /// </summary>
        private void LoadRobRewardFail(JsonValue jsonData)
        {
            // Only codes 8623 and 8624 show a tip; any other failure passes silently.
            int errorCode = jsonData.Get("sc").GetInt();
            if (errorCode == 8623)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_reward_is_null"), true);
            }
            if (errorCode == 8624)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_reward_time_is_go"), true);
            }
        }

        /// <summary>
        /// 开始
        /// </summary>
        private void OnRobDownGo(GameObject go)
        {
            // A start is only sent while used runs are below max + bought. The server can still
            // refuse, which is handled in LoadRobGoFail.
            if (RobManager.GetInstance().GetConvoyedCount() < RobManager.GetInstance().GetPlayerConvoyMaxCount() + RobManager.GetInstance().GetBuyConvoyCount())
            {
                this.SendLoadRobMGoCommand();
            }
            else
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_convoyed_count_is_null"), true);
            }
        }

        private void SendLoadRobMGoCommand()
        {
            // Command 29100 is sent with no fields. Success and failure go to the two handlers
            // below.
            SocketNetCommand socketNetCommand = new SocketNetCommand(29100, new SystemDelegate.NetDelegate(this.LoadRobGoSuccess), new SystemDelegate.NetDelegate(this.LoadRobGoFail));
            SocketManager.GetInstance().Send(socketNetCommand);
        }

        private void LoadRobGoSuccess(JsonValue jsonData)
        {
            // The start window opens only if the server's new used count does not exceed the total
            // allowed. Otherwise the success reply is dropped without any tip.
            if (jsonData.Get("convoyedCount").GetInt() <= RobManager.GetInstance().GetPlayerConvoyMaxCount() + RobManager.GetInstance().GetBuyConvoyCount())
            {
                RobManager.GetInstance().SetConvoyedCount(jsonData.Get("convoyedCount").GetInt());
                RobManager.GetInstance().SetCurrentType(jsonData.Get("currentType").GetInt());
                // Stored counts are updated before the start window opens, and the window receives
                // the full reply plus this controller.
                RobStartController.Create(jsonData, this);
            }
        }

        /// <summary>
        /// 押送失败
        /// </summary>
        private void LoadRobGoFail(JsonValue jsonData)
        {
            // Only codes 8620 and 8621 show a tip; any other failure passes silently.
            int errorCode = jsonData.Get("sc").GetInt();
            if (errorCode == 8620)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_convoyed_count_is_null"), true);
            }
            if (errorCode == 8621)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("rob_last_not_compelete"), true);
            }
        }

        /// <summary>
        /// Removes the reward event listener added in the constructor so the event no longer calls
        /// into this controller after teardown.
        /// </summary>
        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener<bool>("rob_reward_notif", new EventNotificationCenter.Callback<bool>(this.ShowRewardTip));
        }

        private void OnExit(GameObject go)
        {
            // Passes the value 3 to RobManager.CheckRobNotif before ending the root UI component.
            RobManager.GetInstance().CheckRobNotif(3);
            this.mRoot.End();
        }
    }
}
