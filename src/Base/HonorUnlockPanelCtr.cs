/*
 * Shows the names of newly unlocked honor titles in one label and destroys the panel on close.
 * Create loads the panel, gets its controller and passes the notice's "honors" array to Init,
 * which looks up each id in the hero honor configs and joins the localized names.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Tells the player which honor titles were just unlocked ("honors" of the notice).
    /// </summary>
    public class HonorUnlockPanelCtr
    {
        private const string GUI_PATH = "HonorUnlockPanel";

        private LSharpBehavior mBehavior;
        private UILabel mNameLab;

        public HonorUnlockPanelCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mNameLab = mBehavior.GetLabel("honor_name_label");
            UIEventListener.Get(mBehavior.GetCtrl("honor_close_btn")).onClick = OnClose;
        }

        public static HonorUnlockPanelCtr Create(JsonValue content)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            HonorUnlockPanelCtr ctrl = BaseBehavior.GetControllerObj<HonorUnlockPanelCtr>(go);
            ctrl.Init(content.Get("honors"));
            return ctrl;
        }

        private void Init(JsonValue honors)
        {
            string names = string.Empty;
            for (int i = 0; i < honors.GetLength(); i++)
            {
                // Ids with no config are skipped. Names are joined by single spaces with no
                // leading space, so ids [3, 9] with 9 unknown give just the name of 3. An empty
                // array leaves the label empty.
                HeroHonorConfig config = HeroManager.GetInstance().GetHonorConfigById(honors.Get(i).GetInt());
                if (config != null)
                {
                    names += (names.Length > 0 ? " " : string.Empty) + LanguageManager.GetInstance().GetText(config.GetNameKey());
                }
            }
            mNameLab.text = names;
        }

        private void OnClose(GameObject go)
        {
            Object.Destroy(mBehavior.gameObject);
        }
    }
}
