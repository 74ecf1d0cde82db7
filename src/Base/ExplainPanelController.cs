/*
 * Shows a title and a body text in a reusable panel. Create only instantiates the panel and
 * returns its controller, so callers must call Init to fill the labels. The close button ends the
 * panel through its UIComponent.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// A panel of explanation: a title and a text, closed by its button.
    /// </summary>
    public class ExplainPanelController
    {
        private const string PANEL_NAME = "ExplainPanel";

        private LSharpBehavior mBehavior;
        private UILabel mTitleLab;
        private UILabel mContentLab;

        public ExplainPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mTitleLab = mBehavior.GetLabel("title_lab");
            mContentLab = mBehavior.GetLabel("content_lab");
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
        }

        public static ExplainPanelController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            return go.GetControllerObj<ExplainPanelController>();
        }

        public void Init(string title, string content)
        {
            mTitleLab.text = title;
            mContentLab.text = content;
        }

        private void OnClose(GameObject go)
        {
            // The UIComponent is looked up at click time and ended, rather than the object being
            // destroyed directly.
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
