/*
 * Binds each language button to a setting written into SessionManager, then closes the panel. The
 * constructor ties every button to a language through Bind. A click sets the language, sets the
 * simplified-Chinese flag, saves the session and destroys the panel.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Chooses the game's language; the choice is saved with the session settings and read on the
    /// next start.
    /// </summary>
    public class LanguageChangeController
    {
        private const string GUI_PATH = "LanguageChangePanel";

        private LSharpBehavior mBehavior;

        public LanguageChangeController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            // The two Chinese buttons share SystemLanguage.Chinese and differ only by the flag:
            // simplified for zh, not for tw.
            Bind("language_zh_btn", SystemLanguage.Chinese, true);
            Bind("language_tw_btn", SystemLanguage.Chinese, false);
            Bind("language_en_btn", SystemLanguage.English, false);
            Bind("language_th_btn", SystemLanguage.Thai, false);
            Bind("language_id_btn", SystemLanguage.Indonesian, false);
            Bind("language_vn_btn", SystemLanguage.Vietnamese, false);
            UIEventListener.Get(mBehavior.GetCtrl("language_close_btn")).onClick = OnClose;
        }

        public static LanguageChangeController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            return BaseBehavior.GetControllerObj<LanguageChangeController>(go);
        }

        private void Bind(string btnName, SystemLanguage language, bool isSimpleChinese)
        {
            UIEventListener.Get(mBehavior.GetCtrl(btnName)).onClick = (go) =>
            {
                SessionManager.GetInstance().SetLanguage(language);
                SessionManager.GetInstance().SetIsSimpleChinese(isSimpleChinese);
                // Saving after both setters stores the language and the flag together. The click
                // then closes the panel the same way the close button does.
                SessionManager.GetInstance().Save();
                OnClose(go);
            };
        }

        private void OnClose(GameObject go)
        {
            Object.Destroy(mBehavior.gameObject);
        }
    }
}
