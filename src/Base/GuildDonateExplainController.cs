/*
 * Shows a fixed explanation panel for guild donation. Create instantiates it; the constructor
 * finds the title, text and two exit controls and wires both controls to OnExit, and Init then
 * fills the title and text from localized strings. Either the exit button or the background ends
 * the panel through its UIComponent.
 */
using UnityEngine;

namespace Base
{
    public class GuildDonateExplainController
    {
        private const string PANEL_NAME = "GuildDonateExplainPanel";
        private LSharpBehavior mBehavior;

        private GameObject mExitBtn;
        private GameObject mExitBg;
        private UILabel mExplainTitle;
        private UILabel mExplainVal;

        public GuildDonateExplainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            InitModol();
        }

        public static GuildDonateExplainController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            GuildDonateExplainController controller = BaseBehavior.GetControllerObj<GuildDonateExplainController>(go);
            controller.Init();
            return controller;
        }

        private void InitModol()
        {
            mExplainTitle = mBehavior.GetLabel("guild_donate_explain_title");
            mExplainVal = mBehavior.GetLabel("guild_donate_explain_val");
            mExitBtn = mBehavior.GetCtrl("guild_donate_explain_exit_btn");
            mExitBg = mBehavior.GetCtrl("guild_donate_explain_exit_bg");
            UIEventListener.Get(mExitBtn).onClick = OnExit;
            UIEventListener.Get(mExitBg).onClick = OnExit;
        }

        private void Init()
        {
            mExplainTitle.text = LanguageManager.GetInstance().GetText("guild_donate_explain_title");
            mExplainVal.text = LanguageManager.GetInstance().GetText("guild_donate_explain_val");
        }

        /// <summary>
        /// Ends the UIComponent on this behaviour's object, which closes the panel the same way the
        /// other donation panels close.
        /// </summary>
        private void OnExit(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
