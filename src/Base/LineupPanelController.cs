/*
 * Drives the lineup screen, which shows the player's hero, up to five other lineup members and the
 * lineup artifact, with one detail area that switches between a character view (mEidolonObj) and
 * an artifact view (mArtifactObj). Awake binds buttons and events and then calls Init, which
 * selects the hero and starts the ShowEidolonList coroutine that builds or reuses the member
 * toggles. The selected character lives in eidolonId_; OnPlayerInit, RefreshId and
 * OnClickArtifactItem each switch the view and refill labels, skills and the 3D model for that
 * selection. Opening a chooser panel sets isResume to false, so the next OnResume only reselects
 * the current toggle instead of rebuilding everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Awake dereferences the public UI fields below without null checks, so each must be assigned
    /// on the prefab that Create loads.
    /// </summary>
    public class LineupPanelController : MonoBehaviour
    {
        public UIComponent mRoot;
        public GameObject mEidolonObj;
        public GameObject mArtifactObj;
        public GameObject eidolonGrid_;
        public GameObject eidolonItem_;
        public GameObject promoteBtn;
        public GameObject replaceBtn;
        public GameObject mReplaceBtnNone;
        public GameObject mEmBattleBtn;
        public GameObject closeBtn;
        public GameObject mMarriageRingBtn;
        public GameObject mHonorBtn;
        public GameObject mCloseNatureBtn;
        public UISprite mlineupPanelBg;
        public UISprite mEiNatureSprite_;
        public UISprite eidolon_quality_icon;
        public UILabel mEidolonInfoStarLabel;
        public UILabel eiLevelText_;
        public UILabel fightingLabel;
        public UILabel eiNameLabel_;
        public UILabel playerLevel_;
        public UILabel playerStar_;
        public UILabel mBattleTypeLabel;
        public UILabel mNatureLabel;
        public UILabel damageLabel;
        public UILabel damageType;
        public UILabel viewDetail;
        public UILabel mBattleTypeText;
        public UILabel mNatureLab;
        public UILabel mNatureTypeLab;
        public UILabel mNatureDes;
        public UILabel mNatureDes1;
        public GameObject mArtifactLockObj;
        public BJLanguageTextPair mNatureTypeText;
        public GameObject assistArtifactPos;
        public ArtifactItem assistArtifactItem;
        public GameObject artifactItem;
        public UISprite mNatureIcon;
        public UIPanel mNaturePanel;
        public GameObject modelOffset_;
        public EidolonInfo eidolonInfo_;
        public GameObject playerItem_;
        public HeroInfo mHeroInfo;
        public GameObject playerIconParent_;
        public GameObject scoll;
        public GameObject equipmentSite;
        public EquipmentModelView mEquipModel;
        /// <summary>
        /// Id of the character in the detail view: the hero's character id when the hero is
        /// selected, and 0 only before Init picks the hero. Toggle selection, tip icons and several
        /// branches compare against it.
        /// </summary>
        public int eidolonId_;
        /// <summary>
        /// Element i is the effect for quality i + 1; Refresh_QualityEffect enables only that one
        /// element.
        /// </summary>
        public GameObject[] mQualityEffects;
        public BattlePropView mBattlePropView;
        public UISprite natureSprite;
        /// <summary>
        /// Config of the selected eidolon, set by RefreshId before GetDetailInfo and SkillInfo run;
        /// the detail and nature handlers read it only on their non-hero branches.
        /// </summary>
        public EidolonConfig mConfig;
        public GameObject mEidolonInfoItemParent;
        public GameObject mEidolonInfoItemPre;
        public UISprite mBattleTypeSprite;
        public GameObject mMainSkillSite;
        public GameObject mPassiveSkillSiteOne;
        public GameObject mPassiveSkillSiteTwo;
        public UILabel mDetailedMessage;


        public HeroDetailBLL mDetailBLL;
        public UIGrid mArtifactPropGrid;
        public UIGrid mArtifaactStepGrid;
        public UILabel mArtifactStepLab;
        public UILabel mArtStepAllAddName;
        public UILabel mArtStepAllAddValue;
        public UILabel mArtMaxAllAddName;
        public UILabel mShowMaxBtnLab;
        public GameObject mExplainObj;
        public GameObject mShowMaxBtn;
        public GameObject mCloseZone;
        public GameObject mBattlePropItem;
        public GameObject mArtifactNorSkill;
        public GameObject mArtifactMainSkill;
        public GameObject mArtifactChangeBtn;
        public GameObject mArtifactPromoteBtn;
        public UILabel mArtifactFightVal;
        public GameObject assistArtifactitem;
        /// <summary>
        /// Pooled artifact property rows: OnClickArtifactItem refreshes existing rows by index and
        /// adds a row only when there are more properties than rows.
        /// </summary>
        private List<BattlePropItem> mArtifactPropItem = new List<BattlePropItem>();
        /// <summary>
        /// The six artifact position labels, created once by InitProp on its first call and
        /// relabelled on each later call.
        /// </summary>
        private List<UILabel> positionDetails = new List<UILabel>();
        /// <summary>
        /// Member toggles in slot order; ShowEidolonList reuses entry i for slot i and appends only
        /// when the list is shorter.
        /// </summary>
        public List<LineupEidolonItemController> itemList_ = new List<LineupEidolonItemController>();
        /// <summary>
        /// Blocks repeat taps on the embattle button until Wait resets it one second later.
        /// </summary>
        private bool isCanGo = true;
        /// <summary>
        /// True means OnResume rebuilds the list and details; false means the panel is coming back
        /// from the artifact or eidolon chooser and only the toggle is reselected.
        /// </summary>
        public bool isResume = true;

        /// <summary>
        /// Artifact skill objects and their icon controllers, created on the first InitSkill call
        /// and refreshed in place after that.
        /// </summary>
        BattleSkill norSkill;
        SkillItemController norSkillctr;
        BattleSkill mainSkill;
        SkillItemController mainSkillctr;
        public GameObject player_lineup_tip_icon;
        public GameObject btn_promote_tip_icon;
        public GameObject EidolonInfo_InfoModel_Obj;
        public GameObject artifact_modle_offest;   

        /// <summary>
        /// Registers the OnResume callback on mRoot and two SetTip event listeners (OnDestroy
        /// removes both SetTip listeners), wires every click handler, and calls Init last.
        /// </summary>
        public void Awake()
        {
            mShowMaxBtnLab.text = LanguageManager.GetInstance().GetText("artifact_place_explain");
            mArtStepAllAddName.text = LanguageManager.GetInstance().GetText("b_w_all_prop_lab");
            mArtMaxAllAddName.text = LanguageManager.GetInstance().GetText("b_w_all_prop_lab");
            // Must run before Init, because Init reaches InitAssistItem through OnPlayerInit, and
            // that method writes to assistArtifactItem.
            assistArtifactItem = BaseBehavior.GetControllerObj<ArtifactItem>(assistArtifactitem);
            // The [u] and [/u] tags are NGUI label markup that underline the localized text, so it
            // reads as a link.
            mDetailedMessage.text = "[u]" +LanguageManager.GetInstance().GetText("detail_label")+"[/u]";
            // The instance id is passed as the key for this listener, so several open copies of
            // the panel each get their own entry.
            mRoot.AddEventListener("OnResume", OnResume, gameObject.GetInstanceID().ToString());
            EventNotificationCenter.GetInstance().AddListener<int, bool>("eidolon_is_can_promote", SetTip);
            EventNotificationCenter.GetInstance().AddListener<int, bool>("equip_tip", SetTip);
            UIEventListener.Get(mArtifactChangeBtn).onClick = OnChangeArtifact;
            UIEventListener.Get(mArtifactPromoteBtn).onClick = OnPromoteArtifact;
            UIEventListener.Get(mCloseZone).onClick = OnHideMax;
            UIEventListener.Get(mShowMaxBtn).onClick = OnShowMax;
            UIEventListener.Get(mHonorBtn).onClick = OnOpenHonorPanel;
            UIEventListener.Get(playerItem_).onClick = OnPlayerInit;
            UIEventListener.Get(closeBtn).onClick = OnClosePanel;
            UIEventListener.Get(replaceBtn).onClick = OnChangeEidolon;
            UIEventListener.Get(promoteBtn).onClick = OnPromoteClick;
            UIEventListener.Get(mMarriageRingBtn).onClick = OnOpenRingPanel;
            UIEventListener.Get(mEmBattleBtn).onClick = OnEmBattle;
            UIEventListener.Get(mEiNatureSprite_.gameObject).onClick = OnShowNature;
            UIEventListener.Get(mCloseNatureBtn).onClick = OnCloseNature;
            // Both replace buttons share one handler; OnChangeEidolon itself refuses when the hero
            // is selected.
            UIEventListener.Get(mReplaceBtnNone).onClick = OnChangeEidolon;
            UIEventListener.Get(mDetailedMessage.gameObject).onClick = OnClickDetailMessage;
            if (MarriageManager.GetInstance().isMarried)
            {
                // The ring button sprite name is "ring" followed by the icon id of the current
                // ring level. OnResume repeats this so the sprite stays current after the ring
                // panel closes.
                mMarriageRingBtn.GetComponent<UISprite>().spriteName = "ring" + MarriageManager.GetInstance().GetRingLevelConfig(MarriageManager.GetInstance().mRingLevel).iconId_;
            }
            Init();
        }
        /// <summary>
        /// Instantiates the "LineupPanel" asset and returns its controller; Awake has already run
        /// by the time the caller gets it.
        /// </summary>
        public static LineupPanelController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject("LineupPanel");
            return go.GetComponent<LineupPanelController>();
        }

        /// <summary>
        /// Builds the list the player may switch to: every artifact except the one now in the
        /// lineup and any whose assistId is nonzero, since those are assisting someone. With
        /// nothing left, only a tip is shown.
        /// </summary>
        private void OnChangeArtifact(GameObject go)
        {
            List<ArtifactInfo> aList = EidolonManager.GetInstance().GetAllArtifactInfoList();
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(EmbattleManager.GetInstance().lineupArtifact);
            if (info != null)//当前上阵是否有神器
            {
                aList.Remove(info);//移除此神器
            }
            // Walking backwards keeps RemoveAt from shifting an unvisited entry into the index
            // just checked.
            for (int i = aList.Count - 1; i >= 0; i--)//遍历剩下的神器
            {
                if (aList[i].assistId != 0)//去除有助战的神器
                {
                    aList.RemoveAt(i);
                }
            }
            if (aList.Count <= 0)//再无可用神器 提示玩家
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("none_artifact_can_assist"), true);
                return;
            }
            // Cleared before the chooser opens, so closing it brings OnResume into the
            // reselect-only branch.
            isResume = false;
            ArtifactListPanelController lCtr = ArtifactListPanelController.CreateArtifact(aList);
            if (lCtr != null)
            {
                lCtr.SetStringCallBack(ChangeaLineupId);
            }
        }

        /// <summary>
        /// Ignores a pick equal to the current lineup artifact. Otherwise sends command 30105 with
        /// the chosen id, and only in the reply callback stores the new id, re-inits the artifact
        /// list item and redraws the artifact view through OnClickArtifactItem.
        /// </summary>
        void ChangeaLineupId(string str)
        {
            if (EmbattleManager.GetInstance().lineupArtifact == str)
            {
                return;
            }
            SocketNetCommand command = new SocketNetCommand(30105, delegate (JsonValue json)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("b_w_lineup_success"), true);
                EmbattleManager.GetInstance().lineupArtifact = str;
                ArtifactItem nowArtifact = BaseBehavior.GetControllerObj<ArtifactItem>(artifactItem);
                nowArtifact.InitRebirth(EidolonManager.GetInstance().GetArtifactInfo(EmbattleManager.GetInstance().lineupArtifact));
                OnClickArtifactItem(null);
            });
            command.AddField("id", str);
            SocketManager.GetInstance().Send(command);
        }
        /// <summary>
        /// Opens the promote panel for the artifact now in the lineup, identified by
        /// EmbattleManager.lineupArtifact.
        /// </summary>
        void OnPromoteArtifact(GameObject go)
        {
            ArtifactPromoteCtr.Create(EmbattleManager.GetInstance().lineupArtifact);
        }

        /// <summary>
        /// Shows the explanation overlay; OnHideMax, bound to mCloseZone, hides it again.
        /// </summary>
        void OnShowMax(GameObject go)
        {
            mExplainObj.SetActive(true);
        }
        void OnHideMax(GameObject go)
        {
            mExplainObj.SetActive(false);
        }
        /// <summary>
        /// The detail panel gets the selected eidolon's config, or null when the hero is selected.
        /// </summary>
        private void OnClickDetailMessage(GameObject go)
        {

            if (eidolonId_ != HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
				PropDetailPanelController.Create(mConfig);
            }
            else
            {
				PropDetailPanelController.Create(null);
            }
        }
        /// <summary>
        /// Shrinks the nature popup to zero scale over 0.15 seconds and deactivates it only in
        /// OnComplete, so the shrink stays visible.
        /// </summary>
        private void OnCloseNature(GameObject go)
        {
            TweenParms tp = new TweenParms().Prop("localScale", Vector3.zero);
            tp.OnComplete(delegate ()
            {
                mNaturePanel.gameObject.SetActive(false);
            });
            HOTween.To(mNaturePanel.gameObject.transform, 0.15f, tp);
        }

        /// <summary>
        /// The two static labels are set even when eidolonId_ is 0, but the popup opens only for a
        /// real selection. It starts at zero scale, is filled in, then grows to full scale over
        /// 0.15 seconds.
        /// </summary>
        private void OnShowNature(GameObject go)
        {
            mNatureLab.text = LanguageManager.GetInstance().GetText("eidolon_info_nature_type_text");
            mNatureDes1.text = LanguageManager.GetInstance().GetText("eidolon_info_nature_type_des");
            if (eidolonId_ == 0)
            {
                return;
            }
            mNaturePanel.transform.localScale = Vector3.zero;
            mNaturePanel.gameObject.SetActive(true);
            // The hero's nature comes from the dragon of the default attack team, not from an
            // eidolon config.
            if (eidolonId_ == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                mNatureTypeLab.text = mDetailBLL.GetDragonName();
                mNatureIcon.spriteName = mDetailBLL.GetDragonNatureIcon();
                int dragonId = EmbattleManager.GetInstance().GetEmbattleInfo().GetDragonId(EmbattleManager.GetInstance().GetEmbattleInfo().GetDefauleAttackTeam());
                int natureType = GlobalConfig.GetInstance().GetNatureTypeByDragonId(dragonId);
                // The description key ends in the nature type number, e.g. type 2 reads
                // "eidolon_info_nature_type_des_2".
                mNatureDes.text = LanguageManager.GetInstance().GetText("eidolon_info_nature_type_des_" + natureType);
            }
            else
            {
                // Eidolon branch: the label key, icon sprite (the NatureType enum name) and
                // description all come from mConfig.GetNature().
                mNatureTypeLab.text = LanguageManager.GetInstance().GetText("eidolon_nature_color_" + mConfig.GetNature());
                mNatureIcon.spriteName = Enum.GetName(typeof(NatureType), mConfig.GetNature());
                mNatureDes.text = LanguageManager.GetInstance().GetText("eidolon_info_nature_type_des_" + mConfig.GetNature());
            }
            TweenParms tp = new TweenParms().Prop("localScale", Vector3.one);
            HOTween.To(mNaturePanel.gameObject.transform, 0.15f, tp);
        }
        /// <summary>
        /// Listener for both tip events; arg1 is a character id, and the displayed state is re-read
        /// from EidolonTipManager each time.
        /// </summary>
        private void SetTip(int arg1, bool arg2)
        {
            // The hero's lineup icon lights when the hero can promote or has an equipment tip,
            // whichever character is on screen.
            if (arg1 == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                player_lineup_tip_icon.SetActive(EidolonTipManager.GetInstance().GetIsCanPromoteById(arg1) || EidolonTipManager.GetInstance().GetEquipTipById(arg1));
            }
            // The promote-button tip belongs to the detail view, so only events for the shown
            // character update it.
            if (arg1 != this.eidolonId_)
            {
                return;
            }
            btn_promote_tip_icon.SetActive(EidolonTipManager.GetInstance().GetIsCanPromoteById(arg1));
        }
        /// <summary>
        /// Sets isResume to true because the lineup may change in the embattle panel, so returning
        /// must rebuild the list.
        /// </summary>
        void OnEmBattle(GameObject go)
        {
            if (isCanGo)
            {
                isCanGo = false;
                isResume = true;
                AssetBundleLoad.Instance.CreateGameObject("EmbattleUIPanel");
                // Wait runs on GameManager's coroutine host, so it can outlive this panel.
                GameManager.GetInstance().StartCoroutine(Wait());
            }

        }
        IEnumerator Wait()
        {
            yield return new WaitForSeconds(1);
            // Unity's object bool check is false once this panel is destroyed; then the flag is
            // left alone.
            if (gameObject)
            {
                isCanGo = true;
            }
        }

        private void OnOpenHonorPanel(GameObject go)
        {
            HeroHonorPanelController.Create();
        }
        /// <summary>
        /// Fires when this panel becomes the top panel again; refreshes the ring sprite, then
        /// either rebuilds or only reselects depending on isResume.
        /// </summary>
        private void OnResume(GameObject go)
        {
            if (MarriageManager.GetInstance().isMarried)
            {
                mMarriageRingBtn.GetComponent<UISprite>().spriteName = "ring" + MarriageManager.GetInstance().GetRingLevelConfig(MarriageManager.GetInstance().mRingLevel).iconId_;
            }
            if (isResume)//不是从选择助战神器回来
            {
                StartCoroutine(ShowEidolonList());
                // Only the view that is visible is refreshed; the hero and eidolon detail builders
                // are kept apart by id.
                if (mEidolonObj.activeInHierarchy)
                {
                    if (eidolonId_ == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
                    {
                        GetHeroDetailInfo();
                    }
                    else
                    {
                        GetDetailInfo();
                    }
                    mEquipModel.Refresh(eidolonId_);
                    InitAssistItem();
                }
                if (mArtifactObj.activeInHierarchy)
                {
                    // An empty lineup artifact cannot be drawn, so the panel falls back to the
                    // character view; otherwise the artifact view is redrawn with current data.
                    if (EmbattleManager.GetInstance().lineupArtifact == string.Empty)
                    {
                        mEidolonObj.SetActive(true);
                        mArtifactObj.SetActive(false);
                    }
                    else
                    {
                        OnClickArtifactItem(null);
                    }
                }
            }
            else//从助战神器返回～～~
            {
                // Reset first, so any later resume rebuilds again.
                isResume = true;
                bool isNotFind = false;
                // Reselects the toggle of the character shown before the chooser opened; if that
                // character left the lineup, the hero is selected instead. UIToggle.Start is
                // called right after setting value, as ShowEidolonList also does.
                foreach (LineupEidolonItemController item in itemList_)
                {
                    if (item.GetEidolonId() == this.eidolonId_)
                    {
                        item.gameObject.GetComponent<UIToggle>().value = true;
                        item.gameObject.GetComponent<UIToggle>().Start();
                        isNotFind = true;
                        break;
                    }
                }
                if (isNotFind == false)
                {
                    OnPlayerInit(null);
                    playerItem_.GetComponent<UIToggle>().value = true;
                    playerItem_.GetComponent<UIToggle>().Start();
                }
            }
        }
        /// <summary>
        /// Stops early when navigation step 10117 has a condition that is not met; passing true to
        /// IsFulfil is the variant the other handlers use when reacting to a tap. An unmarried
        /// player gets a tip instead of the ring panel.
        /// </summary>
        private void OnOpenRingPanel(GameObject go)
        {
            NavigationStepData data = NavigationDataManager.instance.GetNavPathConfig(10117);
            if (data != null && data.conditionConfig != null && !GuideCondition.IsFulfil(data.conditionConfig, true))
            {
                return;
            }
            if (!MarriageManager.GetInstance().isMarried)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("no_marriaged_tip"), true);
                return;
            }
            MarriageRingPanelCtr.Create();
        }

        private void OnPromoteClick(GameObject go)
        {
            PromoteController.Create(eidolonId_);
        }

        /// <summary>
        /// Compares against mHeroInfo, which OnPlayerInit sets, so the hero can never be swapped
        /// out. For an eidolon, isResume is cleared before the handbook opens with the current id.
        /// </summary>
        private void OnChangeEidolon(GameObject go)
        {
            if (eidolonId_ == mHeroInfo.GetCharactorId())
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("grapple_can_not_down_tip"), true);
            }
            else
            {
                isResume = false;
                EidolonHandBookController.Create(this.eidolonId_);
            }
        }
        /// <summary>
        /// Calls PlayEidolonMusic with an empty name before ending the panel through mRoot.
        /// </summary>
        private void OnClosePanel(GameObject go)
        {
            AudioManager.GetInstance().PlayEidolonMusic(string.Empty, true, false, null);
            mRoot.End();
        }
        /// <summary>
        /// mDetailBLL is created first because OnPlayerInit reaches GetHeroDetailInfo, which reads
        /// it. eidolonId_ is still 0, so OnPlayerInit does not return early and selects the hero.
        /// GetDetailInfo then takes its hero branch, which does not touch mConfig.
        /// </summary>
        private void Init()
        {
            mDetailBLL = new HeroDetailBLL();
            OnPlayerInit(null);
            InitHeroInfo(HeroManager.GetInstance().GetHeroInfo().GetCharactorId());
            StartCoroutine(ShowEidolonList());
            
            GetDetailInfo();
            EventNotificationCenter.GetInstance().AddListener<JsonValue, JsonValue>("refresh_hero_prop", ShowPropChange);
            EventNotificationCenter.GetInstance().AddListener<int>("refreshLineup", RefreshList);
            GuidePause.SetReady(gameObject, true);
        }

        /// <summary>
        /// Handler for the "refreshLineup" event: selects the given id, then rebuilds the member
        /// list so its toggle matches.
        /// </summary>
        private void RefreshList(int id)
        {
            RefreshId(id);
            StartCoroutine(ShowEidolonList());
        }

        private void refreshLineup(int id)
        {
            if (eidolonId_ == id)
            {
                return;
            }
            RefreshId(id);
        }
        /// <summary>
        /// Always switches to the character view, even when id is already shown, and only then
        /// returns early for that case.
        /// </summary>
        public void RefreshId(int id)
        {
            mEidolonObj.SetActive(true);
            mArtifactObj.SetActive(false);
            if (eidolonId_ == id)
            {
                return;
            }
            eidolonInfo_ = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(id);
            eidolonId_ = id;
            // Recomputes both tip icons for the new selection.
            this.SetTip(eidolonId_, true);
            RefreshEidolonQuality();
            // Ring and honor buttons belong to the hero; OnPlayerInit turns them back on.
            mMarriageRingBtn.SetActive(false);
            mHonorBtn.SetActive(false);
            mConfig = EidolonManager.GetInstance().GetEidolonConfig(eidolonId_);
            GetDetailInfo();
            SkillInfo();
            // Ids of 100 or less take the hero-style path: stars come from the hero's info and the
            // replace button is swapped for its inactive twin.
            if (eidolonId_ <= 100)
            {
                InitHeroInfo(eidolonId_);
                replaceBtn.SetActive(false);
                mReplaceBtnNone.SetActive(true);
                HeroInfo mHeroInfo = HeroManager.GetInstance().GetHeroInfo();
                mEidolonInfoStarLabel.text = BJUtility.CreateQualityStar(mHeroInfo.GetStar(),false);
            }
            else
            {
                EidolonInfo mEidolonInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId_);
                mEidolonInfoStarLabel.text = BJUtility.CreateQualityStar(mEidolonInfo.GetStar(),false);
                InitInfo(eidolonId_);
                replaceBtn.SetActive(true);
                mReplaceBtnNone.SetActive(false);
            }
            mEquipModel.Refresh(eidolonId_);
            RefreshEidolonModleText(eidolonInfo_);
            InitAssistItem();
            // Leaves the panel in rebuild mode for the next resume.
            isResume = true;
        }

        /// <summary>
        /// Removes the four listeners added in Awake and Init, so events raised after destruction
        /// are not delivered to this panel.
        /// </summary>
        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener<int>("refreshLineup", RefreshList);
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue, JsonValue>("refresh_hero_prop", ShowPropChange);
            EventNotificationCenter.GetInstance().RemoveListener<int, bool>("eidolon_is_can_promote", SetTip);
            EventNotificationCenter.GetInstance().RemoveListener<int, bool>("equip_tip", SetTip);
        }

        /// <summary>
        /// Passes the before and after property snapshots to a floating tip anchored on the info
        /// model object.
        /// </summary>
        private void ShowPropChange(JsonValue before, JsonValue after)
        {
            HeroPropWeakTipAction.Create(before, after, EidolonInfo_InfoModel_Obj);
        }
        /// <summary>
        /// Does nothing when id is already selected; otherwise stores it and runs GetInfo.
        /// </summary>
        public void InitInfo(int id)
        {
            if (eidolonId_ != id)
            {
                eidolonId_ = id;
                GetInfo();
            }
        }

        /// <summary>
        /// Creates the equipment view on first use and binds its one-key-dress callback, then
        /// refreshes it for eidolonId_, but only when the eidolon has an info record.
        /// </summary>
        private void GetInfo()
        {
            EidolonInfo eInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId_);
            RefreshEidolonQuality();
            string levelText = LanguageManager.GetInstance().GetText("player_level_label");
            if (null != eInfo)
            {
                if (mEquipModel == null)
                {
                    mEquipModel = EquipmentModelView.Create(equipmentSite);
                    mEquipModel.OneKeyDress = OnOnkDress;
                }
                mEquipModel.Refresh(eidolonId_);
            }
        }

        /// <summary>
        /// The quality badge sprite name is the EidolonQuality member name for the config's quality
        /// number; an undefined number would make ToString return the digits.
        /// </summary>
        private void RefreshEidolonQuality()
        {
            EidolonConfig eidolonConfig = EidolonManager.GetInstance().GetEidolonConfig(eidolonId_);
            eidolon_quality_icon.gameObject.SetActive(true);
            eidolon_quality_icon.spriteName = ((EidolonQuality)eidolonConfig.GetQuality()).ToString();
            eidolon_quality_icon.MakePixelPerfect();
            Refresh_QualityEffect(eidolonConfig.GetQuality());
        }

        /// <summary>
        /// Exactly one effect stays on: e.g. quality 3 enables mQualityEffects[2] and disables the
        /// rest; a quality of 0 or above the array length turns them all off.
        /// </summary>
        private void Refresh_QualityEffect(int val)
        {
            for (int i = 0; i < mQualityEffects.Length; i++)
            {
                if (i + 1 == val)
                {
                    mQualityEffects[i].SetActive(true);
                }
                else
                {
                    mQualityEffects[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Same lazy equipment-view setup as GetInfo, but without needing an info record; the
        /// quality badge is hidden because the hero path does not show one.
        /// </summary>
        private void InitHeroInfo(int id)
        {
            eidolonId_ = id;
            if (mEquipModel == null)
            {
                mEquipModel = EquipmentModelView.Create(equipmentSite);
                mEquipModel.OneKeyDress = OnOnkDress;
            }
            mEquipModel.Refresh(eidolonId_);
            eidolon_quality_icon.gameObject.SetActive(false);
        }

        private void OnOnkDress()
        {
            int heroId = HeroManager.GetInstance().GetHeroInfo().GetCharactorId();
            if (eidolonId_ != heroId)
            {
                return;
            }
        }
        
        /// <summary>
        /// Orders the non-hero lineup members into five slots using the stored embattle points,
        /// fills each slot's toggle, draws the artifact item and selects a toggle.
        /// </summary>
        IEnumerator ShowEidolonList()//角色列表
        {
            List<int> tem = new List<int>(new int[] { 0, 0, 0, 0, 0 });
            Dictionary<int, int> points = EmbattleManager.GetInstance().GetEmbattlePoints();
            Dictionary<int, int> TemDic=new Dictionary<int, int>();
            List<int> none = new List<int>();
            // Only the first attack team is used; zero entries and the hero are skipped.
            List<int> xx = EmbattleManager.GetInstance().GetEmbattleInfo().GetAttackTeams()[0];
            // po lists the stored member ids in the order the points dictionary enumerates them; a
            // member's index in po becomes its slot.
            List<int> po = new List<int>(points.Values);
            bool isSaveEmbattle = false;
            foreach (int id in xx)
            {
                if (id!=0&& id != HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
                {
                    // Example: team [hero, 301, 402] with po [402, 301] gives tem [402, 301, 0, 0,
                    // 0]. A member missing from po, say 505, goes to none and marks the layout for
                    // saving.
                    if (po.Contains(id))
                    {
                        tem[po.IndexOf(id)] = id;
                    }
                    else
                    {
                        isSaveEmbattle = true;
                        none.Add(id);
                    }

                }
            }
            // Each unplaced member takes the first empty slot, e.g. 505 lands in slot 2 of the
            // example above.
            foreach (int id in none)
            {
                tem[tem.IndexOf(0)] = id;
            }
            int index = 0;
            // Empty slots are named 11, 12 and so on, so their object names stay distinct from
            // each other.
            int noneIndex = 11;
            foreach (int id in tem)
            {

                if (id == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
                {
                    continue;
                }
                // TemDic records slot index to id, and is what gets saved when isSaveEmbattle is
                // set.
                TemDic[index] = id;
                LineupEidolonItemController item;
                if (this.itemList_.Count > index)
                {
                    item = this.itemList_[index];
                    EidolonInfo eidolonInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(id);
                    item.Init(eidolonInfo, this);
                }
                else
                {
                    item = LineupEidolonItemController.Create(this.eidolonGrid_, this.eidolonItem_, id, this);
                    this.itemList_.Add(item);
                    // Yields one frame after each newly created toggle; reused toggles are
                    // refreshed without waiting.
                    yield return 0;
                }
                index++;
                if (id == 0)
                {
                    item.gameObject.name = noneIndex.ToString();
                    noneIndex++;
                }
                else
                {
                    item.gameObject.name = id.ToString();
                }
            }

            NavigationStepData stepData = NavigationDataManager.instance.GetNavPathConfig(10131);
            if (stepData != null)
            {
                // The artifact lock shows while the condition of navigation step 10131 is not met;
                // when the step is absent the lock is left as it is.
                mArtifactLockObj.SetActive(!GuideCondition.IsFulfil(stepData.conditionConfig, false));
            }
            artifactItem.SetActive(true);//神器列表
            ArtifactItem artifactCtr = BaseBehavior.GetControllerObj<ArtifactItem>(artifactItem);
            artifactCtr.InitRebirth(EidolonManager.GetInstance().GetArtifactInfo(EmbattleManager.GetInstance().lineupArtifact));//初始化神器信息
            artifactCtr.SetCallBacck(OnClickArtifactItem);//设置神器点击通知
            eidolonGrid_.GetComponent<UIGrid>().repositionNow = true;//调整位置
            // Picks the hero toggle when the hero or nothing is selected; otherwise the selected
            // member's toggle, falling back to the hero when that member is no longer in the list.
            if (this.eidolonId_ == HeroManager.GetInstance().GetHeroInfo().GetCharactorId() || this.eidolonId_ == 0)//是主角
            {
                playerItem_.GetComponent<UIToggle>().value = true;
                playerItem_.GetComponent<UIToggle>().Start();
            }
            else//不是主角
            {
                foreach (LineupEidolonItemController item in this.itemList_)
                {
                    if (item.GetEidolonId() == this.eidolonId_)
                    {
                        item.gameObject.GetComponent<UIToggle>().value = true;
                        item.gameObject.GetComponent<UIToggle>().Start();
                        // yield break ends the coroutine here, once the matching toggle is
                        // selected.
                        yield break;
                    }
                }
                OnPlayerInit(null);
                playerItem_.GetComponent<UIToggle>().value = true;
                playerItem_.GetComponent<UIToggle>().Start();
            }
            if (isSaveEmbattle)
            {
                EmbattleManager.GetInstance().SeaveEmbettlePoints(TemDic);
            }
        }

        /// <summary>
        /// Redraws the artifact view for the lineup artifact, gated by navigation step 10131. With
        /// no lineup artifact it opens the chooser instead.
        /// </summary>
        void OnClickArtifactItem(GameObject go)//当某神器被选中
        {
            NavigationStepData stepData = NavigationDataManager.instance.GetNavPathConfig(10131);
            if (stepData != null && !GuideCondition.IsFulfil(stepData.conditionConfig, true))
            {
                return;
            }
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(EmbattleManager.GetInstance().lineupArtifact);
            // Old model children are cleared before the async load adds the new model under the
            // same offset.
            BJUtility.PurgeChildren(artifact_modle_offest,false,false);//清除神器模型
            if (info != null)
            {
                mArtifactFightVal.text = info.GetBattleCombate().ToString();
                // The model loads on GameManager's coroutine host; the callback activates it, fits
                // it for UI and sets its render order relative to mlineupPanelBg with 10 as the
                // offset value.
                GameManager.GetInstance().StartCoroutine(CharactorFactory.GetInstance().LoadCharactorAsync(info.id, artifact_modle_offest, delegate (GameObject chGo)
                {
                    chGo.SetActive(true);
                    CharactorFactory.GetInstance().AdaptToUIShow(chGo);
                    WidgetRenderQueueModifierChange.AddIfNull(chGo, mlineupPanelBg, 10);
                }));
                ArtifactStarConfig stepConfig = EidolonManager.GetInstance().GetArtifactStarConfig(info.id, info.star);
                if (stepConfig == null)
                {
                    stepConfig = new ArtifactStarConfig();
                }
                Dictionary<string, int> propDic = info.GetBattlePropIntMap();//列出神器功能性属性
                int index = 0;
                // One pooled row per property: index below the pool size reuses a row, otherwise a
                // row is cloned from mBattlePropItem under the grid and appended.
                foreach (KeyValuePair<string, int> item in propDic)
                {
                    if (index < mArtifactPropItem.Count)//已有属性显示
                    {
                        mArtifactPropItem[index].Refresh(item.Key, item.Value.ToString());
                    }
                    else//没有属性显示
                    {
                        GameObject itemGo = NGUITools.AddChild(mArtifactPropGrid.gameObject, mBattlePropItem);
                        itemGo.SetActive(true);
                        BattlePropItem ctr = BaseBehavior.GetControllerObj<BattlePropItem>(itemGo);
                        mArtifactPropItem.Add(ctr);
                        mArtifactPropItem[index].Refresh(item.Key, item.Value.ToString());
                    }
                    // The colon is appended after Refresh has set the property name.
                    mArtifactPropItem[index].propClass.text+=":";
                    index += 1;
                }
                mEidolonObj.SetActive(false);
                mArtifactObj.SetActive(true);
                eiNameLabel_.text = info.GetName();
                eiLevelText_.text = "Lv." + info.level;
                mEidolonInfoStarLabel.text = BJUtility.CreateStar(info.star);
                // Fills the six position labels from the step config of the artifact's current
                // step.
                InitProp(EidolonManager.GetInstance().GetArtifactStepConfig(info.id, info.step), mArtifaactStepGrid);
                InitSkill(info);
            }
            else
            {
                OnChangeArtifact(null);
            }
        }

        /// <summary>
        /// Builds the six position labels once from the mArtifactStepLab template, then resets
        /// every label to the inactive text before writing active ones.
        /// </summary>
        private void InitProp(ArtifactStepConfig config, UIGrid parent)
        {
            if (positionDetails.Count == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    UILabel item = GameObject.Instantiate(mArtifactStepLab) as UILabel;
                    NGUIUtility.SetParent(item.gameObject, parent.gameObject);
                    item.gameObject.SetActive(true);
                    positionDetails.Add(item);
                }
            }
            for (int i = 0; i < 6; i++)
            {
                // The inactive text gets the 1-based position, so label 0 reads position 1.
                positionDetails[i].text = string.Format(LanguageManager.GetInstance().GetText("artifact_place_unactive"), i + 1);
            }
            BattleSkill skill = new BattleSkill();
            // At most six place skills are read. The label each one writes is chosen by the
            // skill's buff target type (teammate1 to teammate6 give labels 0 to 5), not by its
            // index j; -1 means no target and writes nothing.
            for (int j = 0; j < 6; j++)
            {
                if (j < config.placeSkillInfo.Count)
                {
                    // One BattleSkill instance is re-inited for each entry before its level config
                    // and target type are read.
                    skill.Init(config.placeSkillInfo[j].skillId, 0, config.placeSkillInfo[j].level);
                    SkillLevelConfig levelConfig = SkillManager.GetInstance().GetSkillUpInfoByIdAndLv(skill.GetSkillID(), skill.GetLevel());
                    int findTargetType = skill.GetSkillConfig().GetBuffFindTargetType();
                    if (findTargetType != -1)
                    {
                        switch ((FindTargetType)findTargetType)
                        {
							case FindTargetType.teammate1:SetPositionLab(skill, levelConfig, 0, positionDetails) ;
                                break;
							case FindTargetType.teammate2:SetPositionLab(skill, levelConfig, 1, positionDetails);
                                break;
							case FindTargetType.teammate3:SetPositionLab(skill, levelConfig, 2, positionDetails);
                                break;
							case FindTargetType.teammate4:SetPositionLab(skill, levelConfig, 3, positionDetails) ;
                                break;
							case FindTargetType.teammate5:SetPositionLab(skill, levelConfig, 4, positionDetails) ;
                                break;
							case FindTargetType.teammate6:SetPositionLab(skill, levelConfig, 5, positionDetails);
                                break;
                        }
                    }
                }

            }
            // The all-property rate is shown through BattleExtraProp.ConverseRate with 1000 as its
            // second argument.
            mArtStepAllAddValue.text = BattleExtraProp.ConverseRate(config.allPropRate, 1000);
            parent.repositionNow = true;
        }

        /// <summary>
        /// Returns one format argument per original value: arr[i] + base[i] + growth[i] × (skillLv
        /// − base level). Example: 5 + 100 + 20 × (4 − 1) = 165; at a rate index this becomes 16.5.
        /// The base and growth lists need at least arr.Length entries.
        /// </summary>
        public object[] GetSkillGrowth(SkillLevelConfig levelConfig, int skillLv, SkillConfig mConfig)
        {
            object[] objs = null;
            int[] arr = mConfig.GetOriginalValues();
            List<int> orginal = SkillManager.GetInstance().GetSkillBaseValue(mConfig.GetID(), skillLv);
            List<int> growth = levelConfig.GetValueGrowth();
            objs = new object[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                objs[i] = arr[i] + orginal[i] + growth[i] * (skillLv - levelConfig.GetBaseLevel());
                if (mConfig.IsRateIndex(i))
                {
                    objs[i] =  float.Parse(objs[i].ToString())/10f;
                }
            }
            return objs;
        }

        /// <summary>
        /// Skills that cannot level use their detail text, falling back to the plain description
        /// when that text is empty. Levelled skills format the detail text with GetSkillGrowth
        /// values, using the level-1 config at level 1 when no config exists for the current level.
        /// </summary>
        private void SetPositionLab(BattleSkill skill, SkillLevelConfig levelConfig, int pos, List<UILabel> labs)
        {
            if (!skill.GetSkillConfig().GetHaveLvUp())
            {
                labs[pos].text = LanguageManager.GetInstance().GetText(skill.GetSkillConfig().GetDetailDesc());
                if (labs[pos].text == string.Empty)
                {
                    labs[pos].text = LanguageManager.GetInstance().GetText(skill.GetSkillConfig().GetDesc());
                }
            }
            else if (levelConfig != null)
            {
                object[] values = GetSkillGrowth(levelConfig, skill.GetLevel(), skill.GetSkillConfig());
                labs[pos].text = string.Format(LanguageManager.GetInstance().GetText(skill.GetSkillConfig().GetDetailDesc()), values);
            }
            else
            {
                SkillLevelConfig levelConfig1 = SkillManager.GetInstance().GetSkillUpInfoByIdAndLv(skill.GetSkillID(), 1);
                object[] values1 = GetSkillGrowth(levelConfig1, 1, skill.GetSkillConfig());
                labs[pos].text = string.Format(LanguageManager.GetInstance().GetText(skill.GetSkillConfig().GetDetailDesc()), values1);
            }
        }
        /// <summary>
        /// Skill levels come from the star config of the artifact's current star. Controllers are
        /// created on the first call and refreshed on later ones; only the normal skill hides its
        /// level.
        /// </summary>
        public void InitSkill(ArtifactInfo info)//初始化神器技能
        {
            ArtifactConfig config = EidolonManager.GetInstance().GetArtifactConfigById(info.id);
            ArtifactStarConfig stepConfig = EidolonManager.GetInstance().GetArtifactStarConfig(info.id, info.star);
            if (norSkill == null)
            {
                norSkill = new BattleSkill();
            }
            if (mainSkill == null)
            {
                mainSkill = new BattleSkill();
            }
            norSkill.Init(config.normalSkillId, 0, stepConfig.normalSkillLevel);
            if (norSkillctr == null)
            {
                norSkillctr = SkillItemController.Create(mArtifactNorSkill, norSkill, false, true);
                norSkillctr.HideLv();
            }
            else
            {
                norSkillctr.RefreshSkill(norSkill);
                norSkillctr.HideLv();
            }

            mainSkill.Init(config.mainSkillId, 0, stepConfig.mainSkillLevel);
            if (mainSkillctr == null)
            {
                mainSkillctr = SkillItemController.Create(mArtifactMainSkill, mainSkill, false, true);
            }
            else
            {
                mainSkillctr.RefreshSkill(mainSkill);
            }
        }

        /// <summary>
        /// Clears the old model, starts the eidolon model load, and sets the nature sprite and
        /// title from the config of eidolonId_.
        /// </summary>
        public void RefreshEidolonModleText(EidolonInfo eInfo)
        {
            BJUtility.ClearChild(modelOffset_.gameObject);
            EidolonConfig eConfig = EidolonManager.GetInstance().GetEidolonConfig(eidolonId_);
            StartCoroutine(EidolonModel());
            mEiNatureSprite_.gameObject.SetActive(true);
            mEiNatureSprite_.spriteName = GlobalConfig.GetInstance().GetNature(eConfig.GetNature());
            eiNameLabel_.text = eConfig.GetEidolonTitle();
        }

        /// <summary>
        /// eidolonId_ is read after the two frame waits, so a selection change in that window loads
        /// the newer id. The load runs on GameManager's coroutine host.
        /// </summary>
        IEnumerator EidolonModel()
        {
            yield return 0;
            yield return 0;
            GameManager.GetInstance().StartCoroutine(CharactorFactory.GetInstance().LoadCharactorAsync(eidolonId_, modelOffset_, delegate (GameObject chGo)
            {
                CharactorFactory.GetInstance().AdaptToUIShow(chGo);
                WidgetRenderQueueModifierChange.AddIfNull(chGo, mlineupPanelBg, 10);
            }));
        }

        /// <summary>
        /// Switches to the character view and selects the hero, doing nothing more when the hero is
        /// already selected.
        /// </summary>
        private void OnPlayerInit(GameObject go)
        {
            mEidolonObj.SetActive(true);
            mArtifactObj.SetActive(false);
            if (eidolonId_ == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                return;
            }
            playerItem_.name = "1";
            eidolonInfo_ = null;
            mMarriageRingBtn.SetActive(true);
            mHonorBtn.SetActive(true);
            eidolonId_ = HeroManager.GetInstance().GetHeroInfo().GetCharactorId();
            this.SetTip(eidolonId_, true);
            BJUtility.ClearChild(modelOffset_.gameObject);
            // mHeroInfo must be set before GetHeroDetailInfo below, which reads its level and
            // battle combat first.
            mHeroInfo = HeroManager.GetInstance().GetHeroInfo();
            playerItem_.SetActive(true);
            KnapsackIconView playerItemCtl = playerIconParent_.GetComponent<KnapsackIconView>();
            playerItemCtl.Refresh(mHeroInfo.GetCharactorId(),false);
            playerLevel_.text = mHeroInfo.GetLevel().ToString();
            playerStar_.text = BJUtility.CreateQualityStarMini(mHeroInfo.GetStar());
            // The hero model is built with the suit equipment ids, loaded two frames later by
            // HeroModelView.
            List<int> equipIds = HeroManager.GetInstance().GetSuitEquipIds();
            StartCoroutine(HeroModelView(equipIds));
            string atrColor = GlobalConfig.GetInstance().GetNature(mHeroInfo.GetNature());
            mEiNatureSprite_.spriteName = GlobalConfig.GetInstance().GetNature(mHeroInfo.GetNature());
            eiNameLabel_.text = PlayerInfo.GetInstance().GetName();
            GetHeroDetailInfo();
            InitHeroInfo(mHeroInfo.GetCharactorId());
            SkillHeroInfo();
            mEidolonInfoStarLabel.text = BJUtility.CreateQualityStar(mHeroInfo.GetStar(),false);
            replaceBtn.SetActive(false);
            mReplaceBtnNone.SetActive(true);
            InitAssistItem();
        }
        /// <summary>
        /// Points the assist slot at the selected character. It is shown and filled with that
        /// character's assist artifact only when navigation step 10131 exists and its condition is
        /// met; if the step is absent the slot keeps its current state.
        /// </summary>
        private void InitAssistItem()
        {
            NavigationStepData stepData = NavigationDataManager.instance.GetNavPathConfig(10131);
            assistArtifactItem.isAssistIcon = true;
            assistArtifactItem.curEidolonId = eidolonId_;
            if (stepData != null)
            {
                assistArtifactPos.SetActive(true);
                if (GuideCondition.IsFulfil(stepData.conditionConfig, false))
                {
                    assistArtifactItem.InitArtifact(EidolonManager.GetInstance().GetArtifactInfo(EidolonManager.GetInstance().GetAssistArtifactUid(eidolonId_)));
                }
                else
                {
                    assistArtifactPos.SetActive(false);
                }

            }
        }
        /// <summary>
        /// Loads on mRoot's coroutine host after two frames, reading mHeroInfo's id at that moment.
        /// </summary>
        IEnumerator HeroModelView(List<int> equipIdList)
        {
            yield return 0;
            yield return 0;
            mRoot.StartCoroutine(CharactorFactory.GetInstance().LoadHeroAsnyc(mHeroInfo.GetCharactorId(), equipIdList, modelOffset_, delegate (GameObject heroGo)
            {
                CharactorFactory.GetInstance().AdaptToUIShow(heroGo);
                WidgetRenderQueueModifierChange.AddIfNull(heroGo, mlineupPanelBg, 10);
            }));
        }
        /// <summary>
        /// Rebuilds the property view from scratch each call: old children are cleared and a new
        /// BattlePropView showing base properties only is created.
        /// </summary>
        private void GetHeroDetailInfo()
        {
            BJDebug.Log("------------------------" + HeroManager.GetInstance().GetHeroInfo().GetCharactorId());
            BJUtility.ClearChild(mEidolonInfoItemParent);
            eiLevelText_.text = "LV." + mHeroInfo.GetLevel().ToString();
            fightingLabel.text = mHeroInfo.GetBattleCombat().ToString();
            mBattlePropView = BattlePropView.Create(mEidolonInfoItemParent);
            mBattlePropView.viewType = BattlePropView.ViewType.onlyBaseProp;
            mHeroInfo = HeroManager.GetInstance().GetHeroInfo();
            mBattlePropView.Init(mHeroInfo.GetBattleProp(), mEidolonInfoItemPre);
            mBattlePropView.SetRowLimit(0);
            mBattlePropView.ResetGrid(new Vector2(315, 42));
            mBattlePropView.Refresh(mHeroInfo.GetBattleProp());
            mNatureLabel.text = mDetailBLL.GetDragonName();
            natureSprite.spriteName = mDetailBLL.GetDragonNatureIcon();
            damageLabel.text = LanguageManager.GetInstance().GetText("damage_type_label");
            damageType.text = GlobalConfig.GetInstance().GetDamageTypeDesc(HeroManager.GetInstance().GetMyHeroConfig().GetBattleType());

            mBattleTypeLabel.text = string.Format(LanguageManager.GetInstance().GetText("eidolon_type_label"), string.Empty);
            // The target text key embeds the hero id, as "knapsack_item_" + id + "_target".
            mBattleTypeText.text = LanguageManager.GetInstance().GetText("knapsack_item_"+HeroManager.GetInstance().GetHeroInfo().GetCharactorId() + "_target");
            // Sprite name is the EidolonBattleType name of the hero config's battle type plus
            // "_corner".
            mBattleTypeSprite.spriteName = ((EidolonBattleType)HeroManager.GetInstance().GetMyHeroConfig().GetBattleType()).ToString() + "_corner";
            viewDetail.text = LanguageManager.GetInstance().GetText("view_detail_label");
        }
        /// <summary>
        /// Hero branch only refreshes the nature type text; the rest of the hero details come from
        /// GetHeroDetailInfo. The eidolon branch reads mConfig, so that field must already match
        /// eidolonId_.
        /// </summary>
        private void GetDetailInfo()
        {
            if (eidolonId_ == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                mNatureTypeText.Refresh();
            }
            else
            {
                natureSprite.spriteName = Enum.GetName(typeof(NatureType), mConfig.GetNature());
                BJUtility.ClearChild(mEidolonInfoItemParent);
                mBattlePropView = BattlePropView.Create(mEidolonInfoItemParent);
                mBattlePropView.viewType = BattlePropView.ViewType.onlyBaseProp;
                EidolonInfo mEidolonInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId_);
                // Without an info record the property view gets no data and the level and combat
                // labels keep their previous text.
                if (null != mEidolonInfo)
                {
                    mBattlePropView.Init(mEidolonInfo.GetBattleProp(), mEidolonInfoItemPre);
                    eiLevelText_.text = "LV." + mEidolonInfo.GetLevel().ToString();
                    fightingLabel.text = mEidolonInfo.GetBattleCombat().ToString();
                }
                mBattlePropView.SetRowLimit(0);
                mBattlePropView.ResetGrid(new Vector2(315, 42));
                mNatureTypeText.Refresh();
                mBattleTypeSprite.spriteName = EidolonManager.GetInstance().GetEidolonConfig(eidolonId_).GetBattleType().ToString() + "_corner";
                mBattleTypeLabel.text = string.Format(LanguageManager.GetInstance().GetText("eidolon_type_label"), string.Empty);
                mBattleTypeText.text = mConfig.GetTargetDesc();
                mNatureLabel.text = LanguageManager.GetInstance().GetText("eidolon_nature_color_" + mConfig.GetNature());
                damageLabel.text = LanguageManager.GetInstance().GetText("damage_type_label");
                damageType.text = mConfig.GetDamageTypeDesc();
                viewDetail.text = LanguageManager.GetInstance().GetText("view_detail_label");
            }
        }
        /// <summary>
        /// Clears the three skill sites, then puts the main skill in the main site, the first
        /// attached skill in site one and any later attached skill in site two, where it replaces
        /// nothing but is added beside it.
        /// </summary>
        private void SkillHeroInfo()
        {
            BJUtility.ClearChild(mMainSkillSite);
            BJUtility.ClearChild(mPassiveSkillSiteOne);
            BJUtility.ClearChild(mPassiveSkillSiteTwo);
            Dictionary<int, BattleSkill> mSkillList = new Dictionary<int, BattleSkill>();
            mSkillList = HeroManager.GetInstance().GetHeroInfo().GetSkillList();
            int tip = 1;
            foreach (BattleSkill skill in mSkillList.Values)
            {
                if (skill.IsMain())
                {
                    SkillItemController mainSkillController = SkillItemController.Create(mMainSkillSite, skill, false);
                    mainSkillController.SetIconSize(130, 130);
                    AddSkillButtonScale(mainSkillController.GetObj(), mMainSkillSite);
                }
                else if (skill.IsAttached())
                {
                    if (tip == 1)
                    {
                        SkillItemController passiveSkillController1 = SkillItemController.Create(mPassiveSkillSiteOne, skill, false);
                        passiveSkillController1.SetIconSize(130, 130);
                        AddSkillButtonScale(passiveSkillController1.GetObj(), mPassiveSkillSiteOne);
                        passiveSkillController1.HideLv();
                        tip++;
                    }
                    else
                    {
                        SkillItemController passiveSkillController2 = SkillItemController.Create(mPassiveSkillSiteTwo, skill, false);
                        passiveSkillController2.SetIconSize(130, 130);
                        AddSkillButtonScale(passiveSkillController2.GetObj(), mPassiveSkillSiteTwo);
                        passiveSkillController2.HideLv();
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as SkillHeroInfo for the selected eidolon; without an info record the sites
        /// stay empty.
        /// </summary>
        private void SkillInfo()
        {
            BJUtility.ClearChild(mMainSkillSite);
            BJUtility.ClearChild(mPassiveSkillSiteOne);
            BJUtility.ClearChild(mPassiveSkillSiteTwo);
            if (EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId_) == null)
            {
                return;
            }
            EidolonInfo mEidolonInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId_);
            int tip = 1;
            foreach (BattleSkill skill in mEidolonInfo.GetSkills().Values)
            {
                if (skill.IsMain())
                {
                    SkillItemController mainSkillController = SkillItemController.Create(mMainSkillSite, skill, false);
                    mainSkillController.SetIconSize(130, 130);
                    AddSkillButtonScale(mainSkillController.GetObj(), mMainSkillSite);
                }
                else if (skill.IsAttached())
                {
                    if (tip == 1)
                    {
                        SkillItemController passiveSkillController1 = SkillItemController.Create(mPassiveSkillSiteOne, skill, false);
                        passiveSkillController1.SetIconSize(130, 130);
                        AddSkillButtonScale(passiveSkillController1.GetObj(), mPassiveSkillSiteOne);
                        passiveSkillController1.HideLv();
                        tip++;
                    }
                    else
                    {
                        SkillItemController passiveSkillController2 = SkillItemController.Create(mPassiveSkillSiteTwo, skill, false);
                        passiveSkillController2.SetIconSize(130, 130);
                        AddSkillButtonScale(passiveSkillController2.GetObj(), mPassiveSkillSiteTwo);
                        passiveSkillController2.HideLv();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a button-scale effect to the skill icon that scales the site: instant, no hover
        /// change, shrinking to 0.8 while pressed. Each call adds a new component, which is why it
        /// is used only on freshly created icons.
        /// </summary>
        public void AddSkillButtonScale(GameObject parent,GameObject tweenTarget_)
        {
            parent.AddComponent<UIButtonScale>().tweenTarget = tweenTarget_.transform;
            UIButtonScale scale = parent.GetComponent<UIButtonScale>();
            scale.duration = 0f;
            scale.hover = new Vector3(1f, 1f, 1f);
            scale.pressed = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }
}
