/*
 * Drives the player profile panel. On construction it looks up its widgets by name through the
 * LSharpBehavior and fills the labels once from PlayerInfo, HeroManager, GuildManager,
 * SessionManager and the platform type. It also wires the buttons to handlers, most of which open
 * another panel or end this one. A coroutine started on the same behaviour then polls PlayerInfo
 * every frame, but it updates only the name label and the head icon; every other field keeps the
 * value drawn at setup. The Facebook binding button is re-evaluated at setup and whenever the
 * refresh_fb_btn_active event is posted, so OnDestroy must be called to remove that listener.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
namespace Base
{
    public class HeadController {
        /// <summary>
        /// UIComponent on the panel's own object; calling End() on it closes the panel, which
        /// OnToZone and OnClickExitPanel both do.
        /// </summary>
        private UIComponent root_;

        public UILabel      playerNameLabel_;
        public UILabel      levelNumLabel_;
        public UILabel      expNumLabel_;
        public UILabel      guildNameLabel_;
        UILabel             districtNameLabel_;
        public UILabel 		accountIdLabel_;
        public UILabel 		mateLab;
        public UILabel 		mateNameLab;

        public GameObject   modifyHeadBtn_;
        public GameObject   modifyNameBtn_;
        public GameObject   bbsBtn_;
        public GameObject   problemFeedbackBtn_;
        public GameObject   systemSetBtn_;
        public GameObject   backLoginBtn_;
        public GameObject   exitPanelBtn_;
        public GameObject   iconParent_;
        public GameObject   mainZoneBtn_;
        public GameObject   BottomBtn_;
        public GameObject   setTitleBtn, vipBtn, bindBtn;
        public UILabel bindBtnLab;
        public UILabel setTitleBtnLab;

        public BJLanguageTextPair modifyHeadBtnText_;
        public BJLanguageTextPair myInfoText_;
        public BJLanguageTextPair gameBbsBtnText_;
        public BJLanguageTextPair problemFeedbackBtnText_;
        public BJLanguageTextPair systemSetBtnText_;
        public BJLanguageTextPair backLoginBtnText_;
        public BJLanguageTextPair playerIdLabelText_;
        public BJLanguageTextPair playerGuildLabelText_;
        public BJLanguageTextPair playerDistrictLabelText_;
        public UILabel playerHttpLabelText_;
        UILabel headHttpLabel_;
        public UILabel playerMailLabTxt_;
        public UILabel headMailLab_;
        public UISlider expSlider;
        private LSharpBehavior behavior_;
        /// <summary>
        /// Icon view found under iconParent_; InitText and DoUpdate redraw it with the current icon
        /// id.
        /// </summary>
        private KnapsackIconView view_;
        /// <summary>
        /// Last icon id drawn into view_; DoUpdate compares it with PlayerInfo to decide whether a
        /// redraw is needed.
        /// </summary>
        private int playerIconId_;
        /// <summary>
        /// All setup runs from here, so the behaviour's object must already hold every named
        /// control when the controller is built.
        /// </summary>
        public HeadController(LSharpBehavior behavior){
            behavior_ = behavior;
            InitStart();
        }

        public void InitStart(){
            root_ = behavior_.gameObject.GetComponent<UIComponent>();

            mCamera = UIManager.GetInstance().camera3D;

            // GetCtrl and GetLabel find controls by name. Apart from the two mate labels checked
            // below, the results are used without a null check, so each named control must exist
            // in the panel.
            bindBtn = behavior_.GetCtrl("bind_btn");
            bindBtnLab = behavior_.GetLabel("bind_btn_lab");
            vipBtn = behavior_.GetCtrl("vip_btn");
            setTitleBtn = behavior_.GetCtrl("head_set_title_type_btn");
            setTitleBtnLab = behavior_.GetLabel("head_set_title_type_lab");

            BottomBtn_ = behavior_.GetCtrl("BottomBtn");

            playerNameLabel_ = behavior_.GetLabel("head_player_name_label");
            levelNumLabel_   = behavior_.GetLabel("head_player_level_label");
            expNumLabel_     = behavior_.GetLabel("head_player_exp_label");
            guildNameLabel_  = behavior_.GetLabel("head_guild_name_label");
            accountIdLabel_  = behavior_.GetLabel("head_account_id_label");
            districtNameLabel_ = behavior_.GetLabel("head_district_name_label");

            mainZoneBtn_ = behavior_.GetCtrl("MainzoneBtn");

            modifyHeadBtn_   = behavior_.GetCtrl("head_modify_head_btn");
            modifyNameBtn_   = behavior_.GetCtrl("head_modify_name_btn");
            bbsBtn_          = behavior_.GetCtrl("head_bbs_btn");
            problemFeedbackBtn_ = behavior_.GetCtrl("head_proble_btn");
            systemSetBtn_    = behavior_.GetCtrl("head_system_set_btn");
            backLoginBtn_    = behavior_.GetCtrl("head_back_login_btn");
            exitPanelBtn_    = behavior_.GetCtrl("exit_panel_btn");
            iconParent_      = behavior_.GetCtrl("head_icon_parent");
            mateLab = behavior_.GetLabel("player_mate_lab");
            // Unity's object-to-bool test lets a layout without this label skip it instead of
            // failing.
            if(mateLab){
                mateLab.text = LanguageManager.GetInstance().GetText("MateLabel")+":";
            }
            mateNameLab = behavior_.GetLabel("head_mate_name_label");
            if(mateNameLab){
                mateNameLab.text = PlayerInfo.GetInstance().CoupleName_;
                // An empty couple name is replaced with the localized none text instead of leaving
                // the label blank.
                if(mateNameLab.text == string.Empty){
                    mateNameLab.text = LanguageManager.GetInstance().GetText("none_desc");
                }
            }
            view_ = iconParent_.GetComponent<KnapsackIconView>();
            mExitBg = behavior_.GetCtrl("close_bg");

            FbBingBtn = behavior_.GetCtrl("FbBingBtn");
            FbBingBtnLabel = behavior_.GetLabel("FbBingBtnTxt");

            modifyHeadBtnText_ = behavior_.GetTextPair("modify_head_btn_text");
            myInfoText_ = behavior_.GetTextPair("my_Info_label");
            gameBbsBtnText_ = behavior_.GetTextPair("game_bbs_btn_text");
            problemFeedbackBtnText_ = behavior_.GetTextPair("problem_feedback_btn_text");
            systemSetBtnText_ = behavior_.GetTextPair("system_setting_btn_text");
            backLoginBtnText_ = behavior_.GetTextPair("back_login_btn_text");
            playerIdLabelText_ = behavior_.GetTextPair("player_id_label_text");
            playerGuildLabelText_ = behavior_.GetTextPair("player_guild_label_text");
            playerHttpLabelText_ = behavior_.GetLabel("player_http_label_text");
            headHttpLabel_ = behavior_.GetLabel("head_http_label");
            playerMailLabTxt_ = behavior_.GetLabel("player_mail_label_text");
            headMailLab_ = behavior_.GetLabel("head_mail_label");
            playerDistrictLabelText_ = behavior_.GetTextPair("player_district_label_text");
            expSlider=behavior_.GetSlider("hero_exp_slider");

            // Each onClick is assigned rather than added, so this controller sets one handler per
            // button. The exit button and the background both close the panel.
            UIEventListener.Get(bindBtn).onClick = OnBjBind;
            UIEventListener.Get(mainZoneBtn_).onClick = OnToZone;
            UIEventListener.Get(modifyHeadBtn_).onClick = OnClickToModifyHeadIcon;
            UIEventListener.Get(modifyNameBtn_).onClick = OnClickModifyName;
            UIEventListener.Get(bbsBtn_).onClick = OnClickToBbs;
            UIEventListener.Get(problemFeedbackBtn_).onClick = OnClickToConvertCode;
            UIEventListener.Get(systemSetBtn_).onClick = OnClickToSystemSetting;
            UIEventListener.Get(backLoginBtn_).onClick = OnClickToLogin;
            UIEventListener.Get(exitPanelBtn_).onClick = OnClickExitPanel;
            UIEventListener.Get(mExitBg).onClick = OnClickExitPanel;
            UIEventListener.Get(setTitleBtn).onClick = OpenSetTitlePanel;
            UIEventListener.Get(FbBingBtn.gameObject).onClick = OnFbBinding;
            UIEventListener.Get(vipBtn).onClick = OnVip;

            // Paired with the RemoveListener in OnDestroy; without that call the listener stays
            // registered after the panel ends.
            EventNotificationCenter.GetInstance().AddListener("refresh_fb_btn_active", RefreshFbBtn);


            // InitText runs before the coroutine starts, so playerIconId_ already matches the
            // current icon and DoUpdate does not redraw it on its first pass.
            InitText();
            behavior_.StartCoroutine(DoUpdate());
        }
        void OnVip(GameObject go){
            AssetBundleLoad.Instance.CreateGameObject("VipDetailPanel");
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener("refresh_fb_btn_active", RefreshFbBtn);
        }

        void OpenSetTitlePanel(GameObject go){
            SetTitleTypeCtr.Create();
        }

        void OnBjBind(GameObject go){
            // For account type 1000 only a tip is shown. Every other type opens the register panel
            // in bind mode.
            if(SessionManager.GetInstance().GetAccountType() == 1000){
                WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("you_already_bind_bj_account")), true);
                return ;
            }
            RegisterController.Create().SetBind();
        }

        void OnToZone(GameObject go){
            // Opens the main zone panel for this player's gpId, then ends the profile panel.
            MainZonePanelCtr.Create(PlayerInfo.GetInstance().GetGpId());
            root_.End();
        }

        /// <summary>
        /// Polls PlayerInfo so that renames and icon changes made in other panels show up here
        /// without an explicit refresh call.
        /// </summary>
        IEnumerator DoUpdate()
        {
            while(true){
                // yield return 0 resumes on the next frame, so the checks run once per frame. The
                // loop has no exit and ends only when Unity stops coroutines on behavior_.
                yield return 0;
                // Writes to the label only when the text actually differs from the stored name.
                if (!playerNameLabel_.text.Equals(PlayerInfo.GetInstance().GetName()))
                {
                    playerNameLabel_.text = PlayerInfo.GetInstance().GetName();
                }

                // The icon view is refreshed only when the id changes, for example after
                // ModifyHeadIconController's ModifySuccess calls SetIcon.
                if (playerIconId_ != PlayerInfo.GetInstance().GetIcon())
                {
                    playerIconId_ = PlayerInfo.GetInstance().GetIcon();
                    view_.Refresh(playerIconId_, 1, true);
                }

            }

        }

        /// <summary>
        /// Fills every label once from the managers. Only the name and icon are kept current
        /// afterwards, by DoUpdate.
        /// </summary>
        void InitText(){
            /*basic*/
            bindBtnLab.text = LanguageManager.GetInstance().GetText("bind_btn_lab");
            modifyHeadBtnText_.Refresh();
            myInfoText_.Refresh();
            gameBbsBtnText_.Refresh();
            problemFeedbackBtnText_.Refresh();
            systemSetBtnText_.Refresh();
            backLoginBtnText_.Refresh();
            playerIdLabelText_.Refresh();
            playerGuildLabelText_.Refresh();
            playerDistrictLabelText_.Refresh();
            setTitleBtnLab.text = LanguageManager.GetInstance().GetText("head_set_title_type_lab");
            // Recording the id here keeps DoUpdate from redrawing the same icon on its first pass.
            playerIconId_ = PlayerInfo.GetInstance().GetIcon();
            view_.Refresh(playerIconId_, 1, true);
            accountIdLabel_.text = PlayerInfo.GetInstance().GetGpId();
            playerNameLabel_.text = PlayerInfo.GetInstance().GetName();

            /*level*/
            var playerInfo = HeroManager.GetInstance().GetHeroInfo();

            int playerLevel = playerInfo.GetLevel();
            string levelLabel = LanguageManager.GetInstance().GetText("player_level_label");
            // The language text is a format pattern with {0}; for example, the pattern "Lv.{0}" at
            // level 12 gives "Lv.12".
            levelNumLabel_.text = String.Format(levelLabel, playerLevel.ToString());

            // At or above the configured maximum level, the label shows the max-level text and the
            // slider is full.
            if(playerLevel >= GlobalConfig.GetInstance().GetHeroMaxLv()){
                expNumLabel_.text = LanguageManager.GetInstance().GetText("level_has_max_label");
                expSlider.value=1;
            }else{
                // The exp needed is the difference between the level thresholds. For example, 1500
                // for the next level minus 1000 for the current level gives 500, so the label
                // reads "<current exp>/500".
                int needExpNum = HeroManager.GetInstance().GetHeroLevelExp(playerInfo.GetCharactorId(), playerInfo.GetLevel()+1)
                    - HeroManager.GetInstance().GetHeroLevelExp(playerInfo.GetCharactorId(), playerInfo.GetLevel());
                expNumLabel_.text = HeroManager.GetInstance().GetExp() + "/" + needExpNum;
                // The slider takes HeroManager's own percentage rather than a value derived from
                // the label numbers above.
                expSlider.value=HeroManager.GetInstance().GetCurrentExpPercent();
            }

            /*guild*/
            if(GuildManager.GetInstance().HasLoadGuild()){
                // If no guild data is loaded, the label is blanked instead of showing stale text.
                guildNameLabel_.text = GuildManager.GetInstance().GetGuildInfo().GetGuildName();
            }else{
                guildNameLabel_.text = string.Empty;
            }
            /*district*/
            districtNameLabel_.text = SessionManager.GetInstance().GetLastLoginServer().GetName();
            // Each platform type reads its own set of language keys, distinguished by suffix. Any
            // type not listed falls through to the unsuffixed keys.
            if (PlatformMetaData.Instance.platformType == PlatformType.BJThailand) {
                playerHttpLabelText_.text = LanguageManager.GetInstance().GetText("player_http_label_text_th");
                headHttpLabel_.text = LanguageManager.GetInstance().GetText("head_http_label_th");
                playerMailLabTxt_.text = LanguageManager.GetInstance().GetText("player_mail_label_text_th");
                headMailLab_.text = LanguageManager.GetInstance().GetText("head_mail_label_th");
            } else if (PlatformMetaData.Instance.platformType == PlatformType.BJHome) {
                playerHttpLabelText_.text = LanguageManager.GetInstance().GetText("player_http_label_text_home");
                headHttpLabel_.text = LanguageManager.GetInstance().GetText("head_http_label_home");
                playerMailLabTxt_.text = LanguageManager.GetInstance().GetText("player_mail_label_text_home");
                headMailLab_.text = LanguageManager.GetInstance().GetText("head_mail_label_home");
            } else if (PlatformMetaData.Instance.platformType == PlatformType.Yijie ||PlatformMetaData.Instance.platformType==PlatformType.SJDLYijie){
                playerHttpLabelText_.text = LanguageManager.GetInstance().GetText("player_http_label_text_yijie");
                headHttpLabel_.text = LanguageManager.GetInstance().GetText("head_http_label_yijie");
                playerMailLabTxt_.text = LanguageManager.GetInstance().GetText("player_mail_label_text_yijie");
                headMailLab_.text = LanguageManager.GetInstance().GetText("head_mail_label_yijie");
            } else if (PlatformMetaData.Instance.platformType == PlatformType.Indonesia) {
                playerHttpLabelText_.text = LanguageManager.GetInstance().GetText("player_http_label_text_indonesia");
                headHttpLabel_.text = LanguageManager.GetInstance().GetText("head_http_label_indonesia");
                playerMailLabTxt_.text = LanguageManager.GetInstance().GetText("player_mail_label_text_indonesia");
                headMailLab_.text = LanguageManager.GetInstance().GetText("head_mail_label_indonesia");
            } else {
                playerHttpLabelText_.text = LanguageManager.GetInstance().GetText("player_http_label_text");
                headHttpLabel_.text = LanguageManager.GetInstance().GetText("head_http_label");
                playerMailLabTxt_.text = LanguageManager.GetInstance().GetText("player_mail_label_text");
                headMailLab_.text = LanguageManager.GetInstance().GetText("head_mail_label");
            }

            // The bind button stays visible only for account type 105.
            if(SessionManager.GetInstance().GetAccountType() != 105){
                bindBtn.SetActive(false);
            }

            FbBingBtnLabel.text = LanguageManager.GetInstance().GetText("fb_binding_label");
            RefreshFbBtn();
        }

        /// <summary>
        /// Hides the button first, then shows it only on BJThailand when the session has no login
        /// account stored under 102. This makes repeated calls from the event idempotent.
        /// </summary>
        private void RefreshFbBtn()
        {
            FbBingBtn.gameObject.SetActive(false);
            if (GamePlatform.GetInstance().IsBJThailand() && string.IsNullOrEmpty(SessionManager.GetInstance().GetLoginAccount(102)))
            {
                FbBingBtn.gameObject.SetActive(true);
            }
        }

        public void OnClickModifyName(GameObject go){
            AssetBundleLoad.Instance.CreateGameObject("ModifyNamePanel");
        }

        /// <summary>
        /// Delegates to the scene manager's logout; nothing on this panel is cleaned up here.
        /// </summary>
        public void OnClickToLogin(GameObject go){
            HTSceneManager.GetInstance().Logout();
        }

        public void OnClickToConvertCode(GameObject go){
            AssetBundleLoad.Instance.CreateGameObject("CDKeyPanel");
        }

        public void OnClickToSystemSetting(GameObject go){
            AssetBundleLoad.Instance.CreateGameObject("SystemSettingPanel");
        }

        public void OnClickToModifyHeadIcon(GameObject go){
            AssetBundleLoad.Instance.CreateGameObject("ModifyHeadPanel");
        }

        public void OnClickToBbs(GameObject go){
        }

        /// <summary>
        /// The URL is read from the language table, so it can differ per language.
        /// </summary>
        public void OnClickHeadHttpBtn(GameObject go){
            string url = LanguageManager.GetInstance().GetText("bj_http");
            Application.OpenURL(url);
        }

        /// <summary>
        /// Shared by the exit button and the close background.
        /// </summary>
        public void OnClickExitPanel(GameObject go){
            root_.End();
        }

        /*facebook binding*/

        private GameObject FbBingBtn;
        private UILabel FbBingBtnLabel;

        /// <summary>
        /// Offers binding only while the social login is not active; otherwise it shows a tip.
        /// </summary>
        void OnFbBinding(GameObject go)
        {
            if(!SocialManager.GetInstance().IsLogined()){
                BasicWidgetFactory.GetInstance().CreateConfirmDlg((obj)=>{
                    // Marks the coming login as an account binding before starting the social
                    // login.
                    GalrotraLoginManager.GetInstance().SetBindingAccount(true);
                    SocialManager.GetInstance().Login();
                },null,LanguageManager.GetInstance().GetText("fb_not_binding_is_go_binding"));
            }else{
                WeakTipController.Create("sign_up_fail_7", true);
            }

        }

        void OnChangeLanguage(GameObject go){
            LanguageChangeController.Create();
        }

        private  GameObject mExitBg;

        private Camera mCamera;

    }
}
