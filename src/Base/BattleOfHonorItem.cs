/*
 * Drives one row of a betting list: it shows two opposing entries from a BetInfo, lets the player
 * stake coin on either side, and can replay the match once it has been fought. The constructor
 * binds named child widgets and click handlers. Create instantiates a prefab and calls Init, which
 * fills every label and, from the bet flags and each side's result, picks which buttons, result
 * markers and gray variants are visible. A bet click records the chosen side and sends a request.
 * BetOver then writes the outcome into the shared BetInfo and calls Init again. Replay asks the
 * server for battle data by log id and loads a playback scene.
 */
using UnityEngine;
using SystemDelegate;

namespace Base
{
    public class BattleOfHonorItem
    {
        /// <summary>
        /// Host behaviour whose named children supply every widget below; its gameObject is also
        /// what CallBack_ receives after a bet.
        /// </summary>
        public LSharpBehavior mBehavior;

        private KnapsackIconView attackIcon;
        private UILabel attackName;
        private UILabel attackCombat;
        /// <summary>
        /// Carries the same text as attackCombat; only its visibility changes, and it is turned on
        /// whenever the attack side is shown as the loser.
        /// </summary>
        private UILabel attackCombatGray;
        private GameObject attackBetBtn;
        private UILabel attackBetBtnLab;
        /// <summary>
        /// Shown when the stored bet is on the attack side; its label shows the "has_bet" text only
        /// while that match has no result.
        /// </summary>
        private GameObject attackHasBet;
        private UILabel attackHasBetLab;
        /// <summary>
        /// Win/lose markers are always set as a pair opposite the defend side's markers, so at most
        /// one side shows a win.
        /// </summary>
        private GameObject attackBetWin;
        private GameObject attackBetLose;
        private UILabel attackServer;
        private UITable attackTab;

        private KnapsackIconView defendIcon;
        private UILabel defendName;
        private UILabel defendCombat;
        private UILabel defendCombatGray;
        private GameObject defendBetBtn;
        private UILabel defendBetBtnLab;
        private GameObject defendHasBet;
        private UILabel defendHasBetLab;
        private GameObject defendBetWin;
        private GameObject defendBetLose;
        private UILabel defendServer;
        private UITable defendTab;
        private UILabel groupNumLab;
        private GameObject ReplayBtn;

        /// <summary>
        /// Container for BetRight/BetFail, visible only when the player's bet has a settled result.
        /// </summary>
        private GameObject BetResult;
        private UILabel BetRight;
        private UILabel BetFail;

        /// <summary>
        /// Stays -1 until a bet button is clicked, then 1 for attack or 0 for defend. BetOver reads
        /// it when the server answers, so it decides which side the sent bet is recorded against.
        /// </summary>
        private int IsBetAttack = -1;

        /// <summary>
        /// Coin price of one bet, checked against the player's coin before any request is sent.
        /// </summary>
        private int betCost_;
        /// <summary>
        /// The caller's own BetInfo instance (a class, so shared by reference); BetOver's setters
        /// change the object the caller also holds.
        /// </summary>
        public BetInfo betInfo_;
        public int index_;
        /// <summary>
        /// Kept so that the Init rerun after a bet renders in the same session mode as the first
        /// call.
        /// </summary>
        private bool IsLastSession_;

        /// <summary>
        /// May be null; when set, it is invoked with this row's GameObject after a successful bet.
        /// </summary>
        GoDelegate CallBack_;
        /// <summary>
        /// Finds each widget by its child name on the behaviour and hooks the three buttons;
        /// nothing is shown until Init runs.
        /// </summary>
        public BattleOfHonorItem(LSharpBehavior behavior)
        {
            this.mBehavior = behavior;
            this.attackIcon = mBehavior.GetCtrl("AttackIcon").GetComponent<KnapsackIconView>();
            this.attackName = mBehavior.GetLabel("AttackName");
            this.attackCombat = mBehavior.GetLabel("AttackBattleCombat");
            this.attackCombatGray = mBehavior.GetLabel("AttackBattleCombatGray");
            this.attackBetBtn = mBehavior.GetCtrl("AttackBetBtn");
            this.attackBetBtnLab = mBehavior.GetLabel("AttackBetBtnLab");
            this.attackHasBet = mBehavior.GetCtrl("AttackHasBet");
            this.attackHasBetLab = mBehavior.GetLabel("AttackHasBetLab");
            this.attackServer = mBehavior.GetLabel("AttackServer");
            this.attackTab = mBehavior.GetTabel("AttackTab");

            this.defendIcon = mBehavior.GetCtrl("DefendIcon").GetComponent<KnapsackIconView>();
            this.defendName = mBehavior.GetLabel("DefendName");
            this.defendCombat = mBehavior.GetLabel("DefendBattleCombat");
            this.defendCombatGray = mBehavior.GetLabel("DefendBattleCombatGray");
            this.defendBetBtn = mBehavior.GetCtrl("DefendBetBtn");
            this.defendBetBtnLab = mBehavior.GetLabel("DefendBetBtnLab");
            this.defendHasBet = mBehavior.GetCtrl("DefendHasBet");
            this.defendHasBetLab = mBehavior.GetLabel("DefendHasBetLab");
            this.defendServer = mBehavior.GetLabel("DefendServer");
            this.defendTab = mBehavior.GetTabel("DefendTab");

            this.groupNumLab = mBehavior.GetLabel("GroupNumLab");

            this.ReplayBtn = mBehavior.GetCtrl("RePlayBtn");

            this.BetResult = mBehavior.GetCtrl("BetResult");
            this.BetRight = mBehavior.GetLabel("BetRigth");
            this.BetFail = mBehavior.GetLabel("BetFail");

            this.attackBetLose = mBehavior.GetCtrl("AttackBetLose");
            this.attackBetWin = mBehavior.GetCtrl("AttackBetWin");
            this.defendBetLose = mBehavior.GetCtrl("DefendBetLose");
            this.defendBetWin = mBehavior.GetCtrl("DefendBetWin");

            // Handlers are assigned rather than added, so any earlier onClick on these listeners
            // is replaced.
            UIEventListener.Get(this.attackBetBtn).onClick = this.OnBetAttack;
            UIEventListener.Get(this.defendBetBtn).onClick = this.OnBetDefend;
            UIEventListener.Get(this.ReplayBtn).onClick = this.OnReplay;
        }

        /// <summary>
        /// Clones the prefab under parent and activates it, fetches the controller bound to the
        /// clone, and fills it via Init. Callers keep the returned controller to reach the row
        /// later.
        /// </summary>
        public static BattleOfHonorItem Create(GameObject prefab, GameObject parent, BetInfo betInfo, int index, GoDelegate CallBack, bool IsLastSession , int betCost)
        {
            GameObject obj = Object.Instantiate(prefab) as GameObject;
            NGUIUtility.SetParent(obj, parent);
            obj.SetActive(true);
            BattleOfHonorItem controller = BaseBehavior.GetControllerObj<BattleOfHonorItem>(obj);
            controller.Init(betInfo, index, CallBack, IsLastSession, betCost);
            return controller;
        }

        /// <summary>
        /// Can run again on the same row, as BetOver does, and each branch sets only the widgets it
        /// names, so anything left untouched keeps its state from the previous call. Results come
        /// from IsAttackWin and IsDefendWin: -1 means no result yet, 1 a win for that side, 0 a
        /// loss.
        /// </summary>
        public void Init(BetInfo betInfo, int index, GoDelegate CallBack, bool IsLastSession, int betCost)
        {
            betInfo_ = betInfo;
            index_ = index;
            CallBack_ = CallBack;
            IsLastSession_ = IsLastSession;
            betCost_ = betCost;

            this.groupNumLab.text = string.Format(LanguageManager.GetInstance().GetText("group_num"), betInfo.GetGroupNum());

            this.attackIcon.Refresh(betInfo.GetAttackIcon(),0,true);
            this.attackName.text = betInfo.GetAttackName();
            // Area id is shown with an S prefix, e.g. area 12 becomes "S12".
            this.attackServer.text = "S" + betInfo.GetAttackAreaId();
            // Asks the table to lay out its children again now that their text has changed.
            this.attackTab.repositionNow = true;
            this.attackCombat.text = string.Format(LanguageManager.GetInstance().GetText("fight_value"), betInfo.GetAttackBattleCombat());
            this.attackCombatGray.text = string.Format(LanguageManager.GetInstance().GetText("fight_value"), betInfo.GetAttackBattleCombat());

            this.defendIcon.Refresh(betInfo.GetDefendIcon(),0,true);
            this.defendName.text = betInfo.GetDefendName();
            this.defendServer.text = "S" + betInfo.GetDefendAreaId();
            this.defendTab.repositionNow = true;
            this.defendCombat.text = string.Format(LanguageManager.GetInstance().GetText("fight_value"), betInfo.GetDefendBattleCombat());
            this.defendCombatGray.text = string.Format(LanguageManager.GetInstance().GetText("fight_value"), betInfo.GetDefendBattleCombat());

            BetRight.text = LanguageManager.GetInstance().GetText("bet_right");
            BetFail.text = LanguageManager.GetInstance().GetText("bet_fail");

            // A bet exists, so both bet buttons are hidden and only the HasBet marker of the
            // chosen side is shown. If neither betWin flag is set, this branch changes no
            // visibility at all.
            if (betInfo.GetHasBet())
            {
                if (betInfo.GetAttackBetWin())
                {
                    attackBetBtn.SetActive(false);
                    attackHasBet.SetActive(true);

                    defendBetBtn.SetActive(false);
                    defendHasBet.SetActive(false);
                    // No result yet: show the "has_bet" text and hide every result marker, every
                    // gray label and the replay button.
                    if (betInfo.IsAttackWin() == -1)
                    {
                        attackHasBetLab.gameObject.SetActive(true);

                        attackBetLose.SetActive(false);
                        attackBetWin.SetActive(false);
                        defendBetLose.SetActive(false);
                        defendBetWin.SetActive(false);

                        attackCombatGray.gameObject.SetActive(false);
                        defendCombatGray.gameObject.SetActive(false);

                        BetResult.SetActive(false);

                        attackHasBetLab.text = LanguageManager.GetInstance().GetText("has_bet");

                        ReplayBtn.SetActive(false);
                    }
                    else if (betInfo.IsAttackWin() == 1)
                    {
                        attackHasBetLab.gameObject.SetActive(false);

                        attackBetLose.SetActive(false);
                        attackBetWin.SetActive(true);
                        defendBetLose.SetActive(true);
                        defendBetWin.SetActive(false);

                        attackCombatGray.gameObject.SetActive(false);
                        defendCombatGray.gameObject.SetActive(true);


                        // SetAtlas runs before Refresh on the same icon, so the refresh that
                        // follows uses the gray atlas for the same icon id.
                        NGUIUtility.SetAtlas("player_icons_gray_atlas", defendIcon.transform, betInfo.GetDefendIcon().ToString());

                        defendIcon.Refresh(betInfo.GetDefendIcon(),0,true);

                        BetResult.SetActive(true);
                        BetRight.gameObject.SetActive(true);
                        BetFail.gameObject.SetActive(false);

                        ReplayBtn.SetActive(true);
                    }
                    else if (betInfo.IsAttackWin() == 0)
                    {
                        attackHasBetLab.gameObject.SetActive(false);

                        attackBetLose.SetActive(true);
                        attackBetWin.SetActive(false);
                        defendBetLose.SetActive(false);
                        defendBetWin.SetActive(true);

                        attackCombatGray.gameObject.SetActive(true);
                        defendCombatGray.gameObject.SetActive(false);

                        NGUIUtility.SetAtlas("player_icons_gray_atlas", attackIcon.transform, betInfo.GetAttackIcon().ToString());

                        attackIcon.Refresh(betInfo.GetAttackIcon(),0,true);

                        BetResult.SetActive(true);
                        BetRight.gameObject.SetActive(false);
                        BetFail.gameObject.SetActive(true);

                        ReplayBtn.SetActive(true);
                    }
                }
                else if (betInfo.GetDefendBetWin())
                {
                    attackBetBtn.SetActive(false);
                    attackHasBet.SetActive(false);

                    defendBetBtn.SetActive(false);
                    defendHasBet.SetActive(true);

                    // Defend match still pending: same hidden state as the pending attack case,
                    // with the text on the defend label.
                    if (betInfo.IsDefendWin() == -1)
                    {
                        defendHasBetLab.gameObject.SetActive(true);

                        attackBetLose.SetActive(false);
                        attackBetWin.SetActive(false);
                        defendBetLose.SetActive(false);
                        defendBetWin.SetActive(false);

                        attackCombatGray.gameObject.SetActive(false);
                        defendCombatGray.gameObject.SetActive(false);

                        BetResult.SetActive(false);

                        ReplayBtn.SetActive(false);
                        defendHasBetLab.text = LanguageManager.GetInstance().GetText("has_bet");
                    }
                    else if (betInfo.IsDefendWin() == 1)
                    {
                        defendHasBetLab.gameObject.SetActive(false);

                        attackBetLose.SetActive(true);
                        attackBetWin.SetActive(false);
                        defendBetLose.SetActive(false);
                        defendBetWin.SetActive(true);

                        attackCombatGray.gameObject.SetActive(true);
                        defendCombatGray.gameObject.SetActive(false);

                        NGUIUtility.SetAtlas("player_icons_gray_atlas", attackIcon.transform, betInfo.GetAttackIcon().ToString());

                        attackIcon.Refresh(betInfo.GetAttackIcon(),true);

                        BetResult.SetActive(true);
                        BetRight.gameObject.SetActive(true);
                        BetFail.gameObject.SetActive(false);

                        ReplayBtn.SetActive(true);
                    }
                    else if (betInfo.IsDefendWin() == 0)
                    {
                        defendHasBetLab.gameObject.SetActive(false);

                        attackBetLose.SetActive(false);
                        attackBetWin.SetActive(true);
                        defendBetLose.SetActive(true);
                        defendBetWin.SetActive(false);

                        attackCombatGray.gameObject.SetActive(false);
                        defendCombatGray.gameObject.SetActive(true);

                        NGUIUtility.SetAtlas("player_icons_gray_atlas", defendIcon.transform, betInfo.GetDefendIcon().ToString());

                        defendIcon.Refresh(betInfo.GetDefendIcon(),true);

                        BetResult.SetActive(true);
                        BetRight.gameObject.SetActive(false);
                        BetFail.gameObject.SetActive(true);

                        ReplayBtn.SetActive(true);
                    }
                }
            }
            else
            {
                // Without a bet, the right/wrong result block never shows, whatever the match
                // result.
                BetResult.SetActive(false);

                // In the last session no betting is offered. Replay is turned on here, but the
                // no-result branch below turns it off again.
                if (IsLastSession)
                {
                    attackBetBtn.SetActive(false);
                    attackHasBet.SetActive(false);

                    defendBetBtn.SetActive(false);
                    defendHasBet.SetActive(false);

                    ReplayBtn.SetActive(true);
                }

                //有的有结果，有的还没结果
                if (betInfo.IsAttackWin() == 1)
                {
                    // Attack won with no bet placed: the defend side is grayed and replay is
                    // offered, with no right/wrong verdict.
                    attackBetLose.SetActive(false);
                    attackBetWin.SetActive(true);
                    defendBetLose.SetActive(true);
                    defendBetWin.SetActive(false);

                    attackCombatGray.gameObject.SetActive(false);
                    defendCombatGray.gameObject.SetActive(true);


                    NGUIUtility.SetAtlas("player_icons_gray_atlas", defendIcon.transform, betInfo.GetDefendIcon().ToString());

                    defendIcon.Refresh(betInfo.GetDefendIcon(),0,true);

                    ReplayBtn.SetActive(true);
                }
                else if (betInfo.IsAttackWin() == 0)
                {
                    // Attack lost with no bet placed: the attack side is grayed and replay is
                    // offered.
                    attackBetLose.SetActive(true);
                    attackBetWin.SetActive(false);
                    defendBetLose.SetActive(false);
                    defendBetWin.SetActive(true);

                    attackCombatGray.gameObject.SetActive(true);
                    defendCombatGray.gameObject.SetActive(false);

                    NGUIUtility.SetAtlas("player_icons_gray_atlas", attackIcon.transform, betInfo.GetAttackIcon().ToString());

                    attackIcon.Refresh(betInfo.GetAttackIcon(),0,true);

                    ReplayBtn.SetActive(true);
                }
                else
                {
                    // This branch turns the bet buttons on, except in the last session, where the
                    // IsLastSession block above keeps them hidden.
                    attackBetBtnLab.text = LanguageManager.GetInstance().GetText("bet_btn");
                    defendBetBtnLab.text = LanguageManager.GetInstance().GetText("bet_btn");

                    // Any IsAttackWin value other than 1 or 0 lands here, including -1. Outside
                    // the last session both buttons show; in the last session both stay hidden.
                    attackBetBtn.SetActive(!IsLastSession);
                    attackHasBet.SetActive(false);

                    defendBetBtn.SetActive(!IsLastSession);
                    defendHasBet.SetActive(false);

                    // This also overrides the replay button shown by the last-session block, so a
                    // match without a result never offers a replay.
                    ReplayBtn.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Records the side before sending, because BetOver only learns which side the bet was on
        /// from IsBetAttack.
        /// </summary>
        private void OnBetAttack(GameObject go)
        {
            this.IsBetAttack = 1;
            OnBet(betInfo_.GetWorldPvpType(), betInfo_.GetAttackGpId());
        }

        private void OnBetDefend(GameObject go)
        {
            this.IsBetAttack = 0;
            OnBet(betInfo_.GetWorldPvpType(), betInfo_.GetDefendGpId());
        }
        /// <summary>
        /// worldPvpCount is BetInfo.GetWorldPvpType's number, e.g. "4Into2" gives 2. A player with
        /// exactly betCost coin may bet; with one coin less they get a tip and no request is sent.
        /// </summary>
        private void OnBet(int worldPvpCount, string betGpId)
        {
            int betCost =betCost_;
            if (KnapsackManager.GetInstance().GetCoin() < betCost)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("no_enough_coin"), true);
                return;
            }

            // BetOver is the response handler; nothing changes locally until the server answers.
            SocketNetCommand command = new SocketNetCommand((short)30002, new NetDelegate(this.BetOver));
            command.AddField("worldPvpCount", worldPvpCount);
            command.AddField("betGpId", betGpId);
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// Applies currency changes from the response, marks the bet, and sets the side flags from
        /// IsBetAttack. For example, IsBetAttack 1 sets the attack flag true and the defend flag
        /// false, so the Init rerun takes the attack-bet branch.
        /// </summary>
        private void BetOver(JsonValue json)
        {
            RewardManager.GetInstance().ProcessCurrency(json, true, false);

            betInfo_.SetHasBet(true);
            betInfo_.SetAttackBetWin(IsBetAttack == 1 ? true : false);
            betInfo_.SetDefendBetWin(IsBetAttack == 0 ? true : false);

            // The callback runs before the redraw, so at that point this row's widgets still show
            // their pre-bet state.
            if (CallBack_ != null)
            {
                CallBack_(mBehavior.gameObject);
            }
            Init(betInfo_, index_, CallBack_, IsLastSession_, betCost_);
        }

        /// <summary>
        /// Requests stored battle data for this match's logId, which is 0 if Load never saw one.
        /// </summary>
        private void OnReplay(GameObject go)
        {
            SocketNetCommand command = new SocketNetCommand((short)30005, new NetDelegate(this.CallBattleOver));
            command.AddField("logId", betInfo_.GetLogId());
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// Marks the battle parameters as a video. The result passed on is the attack side's
        /// IsAttackWin, which is -1 when isWin is absent.
        /// </summary>
        void CallBattleOver(JsonValue json)
        {
            JsonValue battleParam = json.Get("battleParam");
            battleParam.Add("isVideo", 1);

            //直接用这个来记录胜负好了
            int robberSceneResult = betInfo_.IsAttackWin();
            PlayerBattlePlaySceneHandler.Wrap(battleParam, robberSceneResult);
            string sceneName = BattleSceneFactory.GetSceneName(TBBattleType.battleOfHonor, battleParam);
            BattlePlayerScene scene = new BattlePlayerScene(battleParam, sceneName);

            // The current scene is recorded as the last scene before LoadScene switches away from
            // it.
            scene.Init();
            scene.SetBackUIState(SceneBackUIState.storeContent);
            scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
            HTSceneManager.GetInstance().LoadScene(scene);
        }

        /// <summary>
        /// Hides only the two bet buttons; a later Init may show them again.
        /// </summary>
        public void SetBetBtnClose()
        {
            attackBetBtn.SetActive(false);
            defendBetBtn.SetActive(false);
        }
    }
}
