/*
 * Create loads a panel by path, ArenaExplainPanel unless told otherwise, takes its controller and
 * sets the title and text. The INTRODUCE_MOD overload looks both texts up first. The remove-config
 * button starts hidden and appears only after SetRemoveConfigBtn. Both buttons end the panel
 * through its UIComponent.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// A panel of explanations: a title and a text, closed by its button. SetRemoveConfigBtn adds the
    /// button that drops the loaded config tables.
    /// </summary>
    public class ArenaExplainController
    {
        private const string PANEL_PATH = "ArenaExplainPanel";

        private LSharpBehavior mBehavior;
        private UILabel mTitleLab;
        private UILabel mContentLab;
        private GameObject mRemoveConfigBtn;

        public ArenaExplainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mTitleLab = mBehavior.GetLabel("explain_title_label");
            mContentLab = mBehavior.GetLabel("explain_content_label");
            mRemoveConfigBtn = mBehavior.GetCtrl("explain_remove_config_btn");
            mRemoveConfigBtn.SetActive(false);
            UIEventListener.Get(mBehavior.GetCtrl("explain_close_btn")).onClick = OnClose;
            UIEventListener.Get(mRemoveConfigBtn).onClick = OnRemoveConfig;
        }

        /// <summary>
        /// The title and content are shown as passed, not looked up as keys.
        /// </summary>
        public static ArenaExplainController Create(string title, string content, string path = PANEL_PATH)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(path);
            ArenaExplainController controller = go.GetControllerObj<ArenaExplainController>();
            controller.mTitleLab.text = title;
            controller.mContentLab.text = content;
            return controller;
        }

        /// <summary>
        /// A module's introduction: the texts "<module>_title" and "<module>_content".
        /// </summary>
        public static ArenaExplainController Create(INTRODUCE_MOD mod)
        {
            // The enum name in lower case forms the key stem, so a member named Abc reads
            // abc_title and abc_content.
            string key = mod.ToString().ToLower();
            return Create(LanguageManager.GetInstance().GetText(key + "_title"),
                LanguageManager.GetInstance().GetText(key + "_content"));
        }

        public void SetRemoveConfigBtn()
        {
            mRemoveConfigBtn.SetActive(true);
        }

        private void OnRemoveConfig(GameObject go)
        {
            // Removing the config also closes the panel, through the same handler as the close
            // button.
            BJUtility.OnRemoveConfig();
            OnClose(go);
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
