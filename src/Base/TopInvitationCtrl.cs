using UnityEngine;

namespace Base
{
    /// <summary>
    /// Banner at the top of the screen telling that a player agreed to team up; the notice's
    /// "content" (a JSON string) names who.
    /// </summary>
    public class TopInvitationCtrl : MonoBehaviour
    {
        private const string GUI_PATH = "TopInvitationPanel";

        public UILabel contentLab;
        public GameObject cancelBtn;

        public static TopInvitationCtrl Create(JsonValue notice)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            TopInvitationCtrl ctrl = go.GetComponent<TopInvitationCtrl>();
            ctrl.Init(JsonUtility.ToObjectFromJS(notice.Get("content").GetString()));
            return ctrl;
        }

        private void Init(JsonValue content)
        {
            contentLab.text = string.Format(LanguageManager.GetInstance().GetText("top_invitation_tip"), JsonUtility.GetString(content, "fromName", string.Empty));
            UIEventListener.Get(cancelBtn).onClick = OnCancel;
        }

        public void OnCancel(GameObject go)
        {
            Destroy(gameObject);
        }
    }
}
