/*
 * Builds a guild preview panel that shows one guild's summary and lets the player apply or cancel
 * an application. The constructor looks up the widgets, fills the fixed localized titles and wires
 * the apply button. Create loads the panel, and Init fills it from a GuildSimpleInfo. Callers then
 * register callbacks with SetCallBack. Both the apply path and the close path run their callback
 * before ending the panel's UIComponent.
 */
using UnityEngine;

namespace Base
{
    public class GuildViewInfoController
    {
        protected const string announce_title_key = "guild_notice_title_label";
        protected const string announce_content = "guild_notice_desc_label";

        protected LSharpBehavior mBehavior;
        protected GameObject mGameObject;
        protected UIComponent mRoot;
        protected GuildSimpleInfoController mInfoView;
        protected BJLanguageTextPair mAnnounceTitleTextPair;
        protected BJLanguageTextPair guildMemberText;
        protected UILabel mBtnTitleLabel;
        protected UILabel mGuildAnnounceLabel;
        protected UILabel mCreateGuildTitle;
        protected UILabel mGuildFightTip;
        protected UILabel mGuildPresidentTip;
        protected GameObject itemParent;
        protected const string close_btn_name = "guild_check_close_btn";
        protected const string guild_info_icon = "guildsampleinfo_icon_mount";
        protected GuildSimpleInfo mInfo;
        protected GameObject guildIcon;

        /// <summary>
        /// Invoked with the panel's own root object, not the clicked button, when apply is pressed.
        /// </summary>
        protected UIEventListener.VoidDelegate clickCallback;
        /// <summary>
        /// Optional; OnClose calls it only when one was set.
        /// </summary>
        protected SystemDelegate.VoidDelegate onCloseCallBack;

        public GuildViewInfoController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mGameObject = mBehavior.gameObject;
            mRoot = mGameObject.GetComponent<UIComponent>();

            // The summary sub-view shares this panel's behaviour, so it looks up widgets inside
            // the same panel.
            mInfoView = new GuildSimpleInfoController(mBehavior);
            mAnnounceTitleTextPair = mBehavior.GetTextPair(announce_title_key);
            mGuildAnnounceLabel = mBehavior.GetLabel(announce_content);
            guildIcon = mBehavior.GetCtrl(guild_info_icon);

            mBtnTitleLabel = mBehavior.GetLabel("mBtnTitleLabel");
            mCreateGuildTitle = mBehavior.GetLabel("create_guild_title");
            mCreateGuildTitle.text = LanguageManager.GetInstance().GetText("guild_view_title");

            mGuildFightTip = mBehavior.GetLabel("guild_fight_tip");
            mGuildFightTip.text = LanguageManager.GetInstance().GetText("guild_fight_tip");

            mGuildPresidentTip = mBehavior.GetLabel("guild_president_tip");
            mGuildPresidentTip.text = LanguageManager.GetInstance().GetText("guild_president_tip");

            GameObject btnObj = mBehavior.GetCtrl("guild_apply_btn");

            guildMemberText = mBehavior.GetTextPair("guild_member_lablel");
            UIEventListener.Get(btnObj).onClick = OnApplyBtnDown;
        }

        protected const string GUI_PATH="GuildViewPanel";
        /// <summary>
        /// The panel is created from the GUI_PATH asset, and its controller is filled before it is
        /// returned. Callbacks must be set afterwards with SetCallBack.
        /// </summary>
        public static GuildViewInfoController Create(GuildSimpleInfo info)
        {
            GameObject parent= AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            GuildViewInfoController controller = parent.GetControllerObj<GuildViewInfoController>();
            controller.Init(info);

            return controller;
        }

        public void SetCallBack(UIEventListener.VoidDelegate callback, SystemDelegate.VoidDelegate closeCallback = null)
        {
            onCloseCallBack = closeCallback;
            clickCallback = callback;
        }

        /// <summary>
        /// The announcement title pair is refreshed, and then the info is stored so that RefreshBtn
        /// and OnApplyBtnDown can read it. After that the description, logo, button text and member
        /// count are filled.
        /// </summary>
        protected void Init(GuildSimpleInfo info)
        {
            mAnnounceTitleTextPair.Refresh();
            mInfo = info;
            mInfoView.Refresh(info);
            mGuildAnnounceLabel.text = mInfo.GetGuildDes();

            KnapsackIconView iconView = guildIcon.GetComponent<KnapsackIconView>();
            iconView.Refresh(info.GetGuildLogoId());

            RefreshBtn();
            // Member text is filled with the current count and the maximum count as strings, for
            // example "12" and "30".
            guildMemberText.Refresh(info.GetGuildCurMemberCount().ToString(), info.GetGuildMaxMemberCount().ToString());
        }

        /// <summary>
        /// The button text defaults to the apply-to-join key and switches to the cancel key only
        /// when the stored info reports an existing application. It stays on the apply text while
        /// no info has been set.
        /// </summary>
        public void RefreshBtn()
        {
            string btnKey = GuildLanguageString.GetInstance().guild_apply_join;

            if (mInfo != null && mInfo.HasApply())
            {
                btnKey = GuildLanguageString.GetInstance().guild_cancel_apply_join;
            }

            mBtnTitleLabel.text = LanguageManager.GetInstance().GetText(btnKey);
        }

        protected void OnApplyBtnDown(GameObject go)
        {
            // Without info the click does nothing: no callback runs and the panel stays open.
            if (mInfo != null)
            {
                if (clickCallback != null)
                {
                    clickCallback(mGameObject);
                }
                // The panel ends right after the callback, so the callback sees it still alive.
                mRoot.End();
            }
        }

        public void OnClose(GameObject obj)
        {
            if (onCloseCallBack != null)
            {
                onCloseCallBack();
            }
            mRoot.End();
        }
    }
}
