/*
 * Builds and drives one entry of the handbook list. Create instantiates the prefab under a parent,
 * stores the swap source id and calls Init. Init finds each child widget by name, wires clicks,
 * subscribes to two tip events and ends with ShowInfo. ShowInfo fills the entry from
 * EidolonManager, either as an owned view or as a fragment-progress view with an optional summon
 * action. Clicks open equipment, promotion, source or detail panels, send a summon request, or go
 * to the lineup. With a non-zero getId, the lineup button swaps equipment and assist artifacts
 * between two eidolons. OnDestroy removes the listeners Init adds.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Game.UI;

namespace Base
{
    //二期图鉴显示出来的一个小控制器，每一个都是小图
    public class EidolonHandBookItemController
    {
        /// <summary>
        /// Its parent object carries the KnapsackIconView that ShowInfo refreshes, and a click on
        /// the icon opens the detail panel.
        /// </summary>
        public GameObject icon;//靠背图标上的小图头像
        protected UISprite itemNatureIcon;//靠背上属性标识
        private UILabel starParentLabel;//靠背上星级
        private UILabel itemLvParentLabel;//靠背上等级
        private UILabel itemNameParentLabel;//靠背上名字
        /// <summary>
        /// Shown only for an owned eidolon: Init hides it first and ShowInfo turns it on.
        /// </summary>
        private UILabel eidolon_list_item_swood_parent;//支持战力label标注
        /// <summary>
        /// Turned on by ShowInfo when an unowned eidolon has enough fragments to summon.
        /// </summary>
        private GameObject eidolon_list_item_summon_parent;//未得到碎片的召唤label标注
        private UILabel eidolon_list_item_swood_label;//靠背上未获得前的label显示
        private GameObject eidolon_list_item_use_sprite;//靠背上上阵的图片显示
        private GameObject eidolon_list_item_summon;//可召对魔灵召唤图片显示
        private UILabel eidolon_item_num_label;//魔灵解锁数量显示
        private GameObject eidolon_list_item_sj_sprite;//靠背上未获得前的label显示 影魂碎片数量
        private UISprite eidolon_list_item_quality_sprite;//未被朋友过的资质背景
        private GameObject mEquipBtn;
        private GameObject mPromoteBtn;
        private GameObject mGetBtn;
        /// <summary>
        /// Looked up by the same control name as eidolon_item_num_label.
        /// </summary>
        protected UILabel eidolonItemNum;//魔灵解锁数量显示
        /// <summary>
        /// Set by Init, and every handler reads the eidolon id from it, so Init must run before any
        /// click or event arrives.
        /// </summary>
        private EidolonConfig config_;//数据源
        private LSharpBehavior behavior_;
        /// <summary>
        /// Owner list controller, used to go to the lineup screen after a plain lineup click or
        /// after a swap reply.
        /// </summary>
        private EidolonHandBookController handBookC_;//主界面
        private NatureType nature_;//属性
        public GameObject eidolonObj;//靠背上背景图
        /// <summary>
        /// Lineup or swap button; ShowInfo hides it when the eidolon is already in the attack team
        /// or is not owned.
        /// </summary>
        private GameObject enableButton;//替换选择
        /*关于魔灵装备方面……*/
        private int mEmbattleType;//用来确定
        private int dragonId;//玩家选择的替换装备的魔灵id值
        /// <summary>
        /// Eidolon id to swap with, assigned by Create before Init. A value of 0 is plain mode,
        /// where the lineup button opens the lineup instead of asking to swap.
        /// </summary>
        private int getId;//留下要替换的魔灵UID ，null时表示非替换品之间用
        /// <summary>
        /// True only while the last ShowInfo found an unowned eidolon with enough fragments;
        /// OnClickItem sends a summon request only then.
        /// </summary>
        private bool isAdvance;//是否可召唤

        /// <summary>
        /// Keeps the behaviour whose child controls Init later looks up; no widget is touched here.
        /// </summary>
        public EidolonHandBookItemController(LSharpBehavior behavior)
        {
            behavior_ = behavior;
        }

        /// <summary>
        /// Root object of the entry, the same object GetGameObject returns.
        /// </summary>
        public GameObject gameObject
        {
            get { return behavior_.gameObject; }
        }

        /// <summary>
        /// changeId defaults to 0, the plain mode. It is stored in getId before Init, and
        /// CreateTipPanel reads it on each click.
        /// </summary>
        public static EidolonHandBookItemController Create(GameObject preObj, GameObject parent, EidolonConfig config, EidolonHandBookController handBookC, NatureType type, int changeId = 0)
        {
            GameObject obj = NGUITools.AddChild(parent, preObj);
            obj.SetActive(true);
            EidolonHandBookItemController controller = BaseBehavior.GetControllerObj<EidolonHandBookItemController>(obj);
            controller.getId = changeId;
            controller.Init(config, handBookC, type);
            return controller;
        }

        /// <summary>
        ///初始化赋值相关的
        /// </summary>
        /// <param name="config"></param>
        public void Init(EidolonConfig config, EidolonHandBookController handBookC, NatureType type)
        {
            // config_ is stored first because SetEquipTip and SetPromoteTip, called further down
            // in Init, compare event ids against it.
            config_ = config;
            nature_ = type;
            //界面
            mEquipBtn = behavior_.GetCtrl("eidolon_list_item_Equip_btn");      //装备按钮
            mPromoteBtn = behavior_.GetCtrl("eidolon_list_item_promote_btn");  //升级按钮
            mGetBtn = behavior_.GetCtrl("eidolon_list_item_get_btn");  //获得按钮

            this.icon = behavior_.GetCtrl("eidolon_list_item_icon_sprite");//头像图片
            itemNatureIcon = behavior_.GetSprite("eidolon_list_item_nature_sprite");//属性icon
            starParentLabel = behavior_.GetLabel("eidolon_list_item_star_parent");//魔灵的星级
            itemLvParentLabel = behavior_.GetLabel("eidolon_list_item_lv_parent");//魔灵的等级
            itemNameParentLabel = behavior_.GetLabel("eidolon_list_item_name_parent");
            eidolon_list_item_swood_parent = behavior_.GetLabel("eidolon_list_item_swood_parent");
            eidolon_list_item_summon_parent = behavior_.GetCtrl("eidolon_list_item_summon_parent");
            // The summon hint text is set once here; ShowInfo only toggles its visibility.
            eidolon_list_item_summon_parent.GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("eidolon_list_item_summon_parent");//可召唤
            eidolon_list_item_swood_label = behavior_.GetLabel("eidolon_list_item_swood_label");
            eidolon_list_item_use_sprite = behavior_.GetCtrl("eidolon_list_item_use_sprite");//已上阵
            eidolon_list_item_summon = behavior_.GetCtrl("eidolon_list_item_summon");
            eidolon_item_num_label = behavior_.GetLabel("eidolon_item_num_label");
            eidolon_list_item_sj_sprite = behavior_.GetCtrl("eidolon_list_item_sj_sprite");
            eidolon_list_item_quality_sprite = behavior_.GetSprite("eidolon_list_item_quality_sprite");
            eidolonItemNum = behavior_.GetLabel("eidolon_item_num_label");
            UILabel getLable = behavior_.GetLabel("eidolon_list_item_get_btn_lab");
            if (getLable)
            {
                getLable.text = LanguageManager.GetInstance().GetText("eidolon_list_item_get_btn_lab");
            }
            // All status markers start hidden, and ShowInfo then turns on only the ones that
            // apply.
            eidolon_list_item_swood_parent.gameObject.SetActive(false);
            eidolon_list_item_summon_parent.SetActive(false);
            eidolon_list_item_use_sprite.SetActive(false);
            eidolon_list_item_summon.SetActive(false);

            enableButton = behavior_.GetCtrl("eidolon_list_item_usebutton");
            this.eidolonObj = behavior_.GetCtrl("eidolon_list_item_bg_sprite");
            handBookC_ = handBookC;
            // The three action buttons are optional in the prefab, hence the checks. ShowInfo may
            // later rebind mGetBtn to OnClickItem when summoning is possible.
            if (mEquipBtn)
            {
                UIEventListener.Get(mEquipBtn).onClick = OnOpenEquipPanel;
            }
            if (mPromoteBtn)
            {
                UIEventListener.Get(mPromoteBtn).onClick = OnOpenPromotePanel;
            }
            if (mGetBtn)
            {
                UIEventListener.Get(mGetBtn).onClick = OnOpenGetPanel;
            }
            eidolon_list_item_sj_sprite.SetActive(false);
            //订阅事件
            EventNotificationCenter.GetInstance().AddListener<int, bool>("eidolon_is_can_promote", SetPromoteTip);
            // Both events reach every entry, so the handlers filter by id. OnDestroy removes these
            // listeners using the same event names and handlers.
            EventNotificationCenter.GetInstance().AddListener<int, bool>("equip_tip", SetEquipTip);
            //点击了某图标
            UIEventListener.Get(eidolonObj).onClick = OnClickItem;
            // What this button does depends on getId; see CreateTipPanel.
            UIEventListener.Get(enableButton).onClick = CreateTipPanel;
            UIEventListener.Get(icon.gameObject).onClick = OnClickThisItem;
            // The object is renamed to the eidolon id as text; for example, id 1001 gives the name
            // 1001.
            behavior_.gameObject.name = config.GetId().ToString();

            //属性赋值
            if (EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(config_.GetId()) != null)
            {
                // An owned eidolon takes its initial red-dot states from EidolonTipManager, while
                // an unowned one has both tips forced off.
                SetEquipTip(config_.GetId(), EidolonTipManager.GetInstance().GetEquipTipById(config_.GetId()));
                SetPromoteTip(config_.GetId(), EidolonTipManager.GetInstance().GetIsCanPromoteById(config_.GetId()));
            }
            else
            {
                SetEquipTip(config_.GetId(), false);
                SetPromoteTip(config_.GetId(), false);
            }
            // Runs last, after every widget reference above is set.
            ShowInfo();
        }

        //点击到了这个魔灵的icon，召唤出具体的整个魔灵属性面板
        private void OnClickThisItem(GameObject go)
        {
            if (config_ != null)
            {
                PropDetailPanelController.Create(config_);
            }
            else
            {
                PropDetailPanelController.Create(null);
            }
        }
        //升级是否有tip
        private void SetEquipTip(int arg1, bool arg2)
        {
            // Events carry an eidolon id and a show flag, and entries for other eidolons return at
            // once. The tip object is looked up on each call and may be absent.
            if (config_.GetId() != arg1)
            {
                return;
            }
            GameObject tipSprite = behavior_.GetCtrl("eidolon_list_item_Equip_btn_tip");
            if (tipSprite)
            {
                tipSprite.SetActive(arg2);
            }
        }

        //升品是否有tip
        private void SetPromoteTip(int arg1, bool arg2)
        {
            // Same id filtering as SetEquipTip, here for the promotion button's dot.
            if (config_.GetId() != arg1)
            {
                return;
            }
            GameObject tipSprite = behavior_.GetCtrl("eidolon_list_item_promote_btn_tip");
            if (tipSprite)
            {
                tipSprite.SetActive(arg2);
            }
        }

        //关于物品的获得途径
        private void OnOpenGetPanel(GameObject go)
        {
            //未破碎
            int stoneId = config_.GetStone();
            // The source panel is opened for the stone item id from the config, not for the
            // eidolon id.
            GetPathPanelController.Create(stoneId);
        }

        private void OnOpenEquipPanel(GameObject go)
        {
            // eidolon_list_item_Equip_btn
            // 需要新创建一个装备面板，在运行一个面板
            Dictionary<int, HeroEquipmentInfo> mEidHeroEquipDataDic = HeroManager.GetInstance().GetEquipmentInfoById(config_.GetId());
            string equipUID = string.Empty;
            // With no equipment data for this eidolon, no panel opens at all.
            if (null == mEidHeroEquipDataDic)
            {
                return;
            }

            // bltter stays true until the first occupied slot is found, so the first match wins:
            // equipment slots 1 to 4 in order, then medal slots 1 and 2. For example, if slot 1 is
            // empty and slot 2 holds an item, slot 2's uid is used and the medal loop takes
            // nothing.
            bool bltter = true;
            int category = 1;
            // Keys 1 to 4 are read by indexer, so the dictionary must contain all four slots, with
            // null standing for an empty one.
            for (int i = 1; i <= 4; i++)
            {
                if (bltter && (mEidHeroEquipDataDic[i] != null))
                {
                    equipUID = mEidHeroEquipDataDic[i].GetId();
                    category = mEidHeroEquipDataDic[i].GetEquipmentCategroyInt();
                    bltter = false;
                }
            }
            Dictionary<int, MedalInfo> medalInfoDic = MedalManager.GetInstance().GetRoleMedalDataByEidolonID(config_.GetId());
            for (int i = 1; i <= 2; i++)
            {
                // Medals are used only when no equipment slot was occupied, and ContainsKey guards
                // missing medal keys.
                if (bltter && medalInfoDic != null && medalInfoDic.ContainsKey(i) && (medalInfoDic[i] != null))
                {
                    equipUID = medalInfoDic[i].GetId().ToString();
                    category = medalInfoDic[i].GetCategroyInt() + 4;
                    bltter = false;
                }
            }
            // With nothing equipped, the training panel opens with an empty uid; otherwise it
            // opens on the first item found.
            if (bltter)
            {
                EquipTrainController.Create(config_.GetId(), string.Empty);
            }
            else
            {
                EquipTrainController.Create(config_.GetId(), equipUID);
            }
        }
        /// <summary>
        ///
        /// 各种点击的事件
        ///
        /// </summary>
        /// <param name="go"></param>
        private void OnOpenPromotePanel(GameObject go)
        {
            PromoteController.Create(config_.GetId());
        }

        /// <summary>
        /// 点击了小界面地图模型的某一个魔灵
        /// </summary>
        /// <param name="go"></param>
        private void OnClickI(GameObject go)
        {
            // Used as the cancel callback of the swap dialog, so declining also leads to the
            // lineup screen.
            handBookC_.OnClickGLineUp(config_);
        }

        /// <summary>
        /// In swap mode a confirmation dialog appears: yes runs SendChangeEquip, and no goes to the
        /// lineup through OnClickI.
        /// </summary>
        private void CreateTipPanel(GameObject go)
        {
            //非替换操作
            if (getId == 0)
            {
                handBookC_.OnClickGLineUp(config_);//进入阵容界面
                return;
            }
            //替换操作
            ConfirmDlg.CreateConfirm(SendChangeEquip, OnClickI, LanguageManager.GetInstance().GetText("change_eidolon_equip_tip"), LanguageManager.GetInstance().GetText("p_r_title_bar_label"), LanguageManager.GetInstance().GetText("yn_yes_btn_label"), LanguageManager.GetInstance().GetText("yn_no_btn_label"));
        }
        /// <summary>
        /// Sends its requests in sequence: the medal swap between getId and this eidolon, up to two
        /// assist-artifact moves, then the equipment swap whose reply decides the next screen.
        /// </summary>
        private void SendChangeEquip(GameObject go)
        {
            // Only a success callback, ChangMedals, is given for this request.
            SocketNetCommand obj = new SocketNetCommand(29814, ChangMedals);
           
            obj.AddField("charactorId1", getId);
            obj.AddField("charactorId2", config_.GetId());
            SocketManager.GetInstance().Send(obj);
            //协议请求
            string assitId = EidolonManager.GetInstance().GetAssistArtifactUid(config_.GetId());
            string otherAssitId = EidolonManager.GetInstance().GetAssistArtifactUid(getId);
            if (!string.IsNullOrEmpty(assitId) && getId != 0)
            {
                ChangeaAssistId(getId, assitId);
            }
            // An empty uid means that eidolon has no assist artifact, so no request is sent for
            // it.
            if (!string.IsNullOrEmpty(otherAssitId))
            {
                ChangeaAssistId(config_.GetId(), otherAssitId);
            }
            // Both outcomes end in the lineup screen: SuccessChange goes there after applying the
            // reply, and FailCE goes there directly.
            SocketNetCommand obj2 = new SocketNetCommand(25024, SuccessChange, FailCE);
           
            obj2.AddField("charactorId1", getId);
            obj2.AddField("charactorId2", config_.GetId());
            SocketManager.GetInstance().Send(obj2);
        }

        private void FailCE(JsonValue json)
        {
            handBookC_.OnClickGLineUp(config_);//进入阵容界面
        }

        private void ChangMedals(JsonValue json)
        {
            // The hero node is optional. When it is present, a HeroInfo is built from the whole
            // reply rather than from that node.
            if (!json.Get("hero").IsNull()) 
            {
                HeroInfo heroInfo = new HeroInfo(json);
                HeroManager.GetInstance().HeroInfoPropChange(heroInfo);
            }
            
            if (!json.Get("changeEidolons").IsNull())
            {
                // Medals are swapped locally between the two ids before each changed eidolon from
                // the reply is applied in turn.
                MedalManager.GetInstance().ChangeEidolonsMedal(getId, config_.GetId());
                for (int i = 0; i < json.Get("changeEidolons").GetLength(); i++)
                {
                    EidolonInfo eidolonInfo = new EidolonInfo();
                    eidolonInfo.Init(json.Get("changeEidolons").Get(i));
                    EidolonManager.GetInstance().ChangeEidolonInfo(eidolonInfo);
                }
            }
        }

        private void SuccessChange(JsonValue json)
        {
            if (!json.Get("hero").IsNull())
            {
                HeroInfo heroInfo = new HeroInfo(json);
                HeroManager.GetInstance().HeroInfoPropChange(heroInfo);
            }
            
            if (!json.Get("changeEidolons").IsNull())
            {
                for (int i = 0; i < json.Get("changeEidolons").GetLength(); i++)
                {
                    EidolonInfo eidolonInfo = new EidolonInfo();
                    eidolonInfo.Init(json.Get("changeEidolons").Get(i));
                    // Unlike ChangMedals, each changed eidolon also refreshes its equipment data
                    // in HeroManager before its info is replaced.
                    HeroManager.GetInstance().RefreshEidolonEquipData(json.Get("changeEidolons").Get(i));
                    EidolonManager.GetInstance().ChangeEidolonInfo(eidolonInfo);
                }
            }
            handBookC_.OnClickGLineUp(config_);//进入阵容界面
        }

        /// <summary>
        /// 辅助精灵的交换
        /// </summary>
        /// <param name="eidolonId"></param>
        /// <param name="artifactUid"></param>
        private void ChangeaAssistId(int eidolonId, string artifactUid)
        {
            // Sends the artifact uid and the eidolon it should assist; SuccessAssist applies
            // whichever parts the reply contains.
            SocketNetCommand obj = new SocketNetCommand(30104, SuccessAssist, FailAssist);
            obj.AddField("id", artifactUid);
            obj.AddField("assistId", eidolonId);
            SocketManager.GetInstance().Send(obj);
        }

        private void SuccessAssist(JsonValue json)
        {
            // Each key is optional and handled on its own: artifact records are added or updated,
            // eidolon records are added, and the hero is rebuilt from the whole reply.
            if (json.HasKey("oldArtifact"))
            {
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("oldArtifact"));
            }
            if (json.HasKey("artifact"))
            {
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("artifact"));
            }
            if (json.HasKey("eidolon"))
            {
                EidolonInfo info = new EidolonInfo();
                info.Init(json.Get("eidolon"));
                EidolonManager.GetInstance().AddEidolonInfo(info);
            }
            if (json.HasKey("oldEidolon"))
            {
                EidolonInfo info = new EidolonInfo();
                info.Init(json.Get("oldEidolon"));
                EidolonManager.GetInstance().AddEidolonInfo(info);
            }
            if (json.HasKey("hero"))
            {
                HeroInfo heroInfo = new HeroInfo(json);
                HeroManager.GetInstance().HeroInfoPropChange(heroInfo);
            }
        }
        private void FailAssist(JsonValue json)
        {

        }
        //刷新界面
        public void RefreshPanel(int _mEidolonId)
        {
            // Only the entry whose id matches redraws, and an entry without a behaviour is
            // ignored.
            if (behavior_ == null)
            {
                return;
            }
            if (config_.GetId() == _mEidolonId)
            {
                ShowInfo();
            }
        }

        public void OnClickItem(GameObject go)
        {
            // isAdvance comes from the last ShowInfo, so this click summons only when enough
            // fragments were counted at that redraw.
            if (isAdvance)
            {
                SocketNetCommand obj = new SocketNetCommand(21101, SummonSussce);
                obj.AddField("eidolonId", config_.GetId());
                SocketManager.GetInstance().Send(obj);
            }

        }

        private void SummonSussce(JsonValue json)
        {
            // On success, a tip is shown and any currency in the reply is processed. The new
            // eidolon is then added and announced, the handbook list is asked to refresh, the info
            // panel opens on it, and its sound plays.
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageEidolonKeys.stone_summon_success_tip.ToString()),true);

            RewardInfo reward = new RewardInfo(json);
            RewardManager.GetInstance().ProcessCurrency(reward, false, false);

            EidolonInfo info = new EidolonInfo();
            info.Init(json.Get("eidolon"));
            EidolonManager.GetInstance().AddEidolonInfo(info);

            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("add_new_eidolon", json.Get("eidolon"));
            List<EidolonConfig> eidolonsInBag = EidolonManager.GetInstance().GetEidolonArray(0, 0);
            EventNotificationCenter.GetInstance().Broadcast("back_refresh_eidolonhandbook_panel_list");
            GameObject ob = AssetBundleLoad.Instance.CreateGameObject("base_eidolon_info_panel");
            EidolonInfoController eidolonInfoController = BaseBehavior.GetControllerObj<EidolonInfoController>(ob);
            eidolonInfoController.RefreshEidolonInfoNow(info.GetEidolonID(), false, null);
            // The sound path embeds the eidolon id; for example, id 1001 gives
            // Audio/sound_eidolon/player1001Sound.
            string musicPath = "Audio/sound_eidolon/player" + info.GetEidolonID() + "Sound";
            AudioManager.GetInstance().PlayEidolonMusic(musicPath, true, false);

        }
        //显示资源
        private void ShowInfo()
        {
            // Cleared first so that an entry which became owned, or lost fragments, no longer
            // offers summoning.
            isAdvance = false;
            // KnapsackIconView sits on the icon's parent object, not on the icon itself.
            GameObject root = icon.transform.parent.gameObject;
            KnapsackIconView iconView = root.GetComponent<KnapsackIconView>();
            iconView.Refresh(config_.GetId(), false);

            //魔灵已获得
            EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(config_.GetId());
            // Hidden first, then shown again in both branches once its sprite name is set.
            eidolon_list_item_quality_sprite.gameObject.SetActive(false);
            if (info != null)
            {
                eidolon_list_item_swood_parent.gameObject.SetActive(true);
                eidolon_list_item_swood_parent.text = LanguageManager.GetInstance().GetText("eidolon_list_item_swood_parent");
                itemLvParentLabel.text = info.GetLevel().ToString();
                eidolon_list_item_swood_label.text = info.GetBattleCombat().ToString();
                // 获得魔灵界面星级
                starParentLabel.text = BJUtility.CreateQualityStarMini(info.GetStar());
                eidolon_list_item_quality_sprite.gameObject.SetActive(true);
                // The sprite name is the quality enum's name plus _small.
                eidolon_list_item_quality_sprite.spriteName = ((EidolonQuality)config_.GetQuality()).ToString() + "_small";
                eidolon_list_item_quality_sprite.MakePixelPerfect();
            }
            else
            {
                // An unowned eidolon shows level 0 and, further down, a single star.
                itemLvParentLabel.text = "0";
                //没有获得碎片不足 info == null
                int hasFragmentsNum = EidolonManager.GetInstance().GetEidolonHasStone(config_.GetId());
                int needFragmentsNum = EidolonManager.GetInstance().GetEidolonNeedStone(config_.GetId());
                // Equal counts already allow summoning; for example, 50 of 50 fragments is enough.
                if (hasFragmentsNum >= needFragmentsNum)
                {
                    eidolon_list_item_summon_parent.SetActive(true);
                    eidolon_list_item_sj_sprite.SetActive(true);
                    isAdvance = true;
                    if (mGetBtn)
                    {
                        // The get button becomes a summon button: its click handler, its sprite
                        // and its label text and colours all change.
                        UIEventListener.Get(mGetBtn).onClick = OnClickItem;
                        UILabel label = behavior_.GetLabel("eidolon_list_item_get_btn_lab");

                        mGetBtn.GetComponent<UISprite>().spriteName = "common_xinhuang";

                        if (label)
                        {
                            label.text = LanguageManager.GetInstance().GetText("summon_btn");
                            label.color = new Color(0.5176471f,0.19607843f,0);
                            label.effectColor = new Color(1,0.6431373f,0.078431375f);
                        }
                    }

                }
                else
                {
                    eidolon_list_item_sj_sprite.SetActive(false);
                }
                eidolon_list_item_summon.SetActive(true);
                // For example, 30 of 50 fragments shows 30/50 and sets the slider to 0.6.
                eidolon_item_num_label.text = hasFragmentsNum + "/" + needFragmentsNum;
                eidolon_list_item_summon.GetComponent<UISlider>().value = (float)hasFragmentsNum / (float)needFragmentsNum;
                starParentLabel.text = BJUtility.CreateQualityStarMini(1);
                eidolon_list_item_quality_sprite.gameObject.SetActive(true);
                eidolon_list_item_quality_sprite.spriteName = ((EidolonQuality)config_.GetQuality()).ToString() + "_small";
                eidolon_list_item_quality_sprite.MakePixelPerfect();
            }
            //魔灵是否已上阵
            if (EmbattleManager.GetInstance().GetEmbattleInfo().GetAttackTeamsByAttackId(config_.GetId()))
            {
                // An eidolon already in the attack team shows the in-lineup marker, and its lineup
                // button is hidden.
                enableButton.SetActive(false);
                eidolon_list_item_use_sprite.SetActive(true);
            }
            else
            {
                // Only an eidolon the player owns can be put in the lineup.
                enableButton.SetActive(info != null);
            }
            itemNameParentLabel.color = Color.white;
            // The displayed name depends on both the id and the config's rune level.
            itemNameParentLabel.text = GlobalConfig.GetInstance().GetEidolonNameByRuneQuality(config_.GetId(), config_.GetRuneLv());
        }

        private int GetEidolonStoneId(int id)
        {
            int remnant = id % 1000;
            id -= remnant;
            id /= 10;
            return id + remnant;
        }

        //ondestroy
        public void OnDestroy()
        {
            // Must mirror the AddListener calls in Init; otherwise the notification center keeps
            // calling the handlers of a destroyed entry.
            EventNotificationCenter.GetInstance().RemoveListener<int, bool>("eidolon_is_can_promote", SetPromoteTip);
            EventNotificationCenter.GetInstance().RemoveListener<int, bool>("equip_tip", SetEquipTip);
        }

        public GameObject GetGameObject()
        {
            return behavior_.gameObject;
        }

        //设置红点
        private void SetAddBtnTip(int id)
        {
            if (config_ == null || config_.GetId() != id)
            {
                return;
            }
            EidolonInfoTipHandler handler = EidolonManager.GetInstance().GetTipHandler(id);
            if (handler == null)
            {
                eidolon_list_item_sj_sprite.SetActive(false);
            }
            else
            {
                eidolon_list_item_sj_sprite.SetActive(handler.IsTip());
            }
        }
    }


}
