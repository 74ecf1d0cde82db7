using UnityEngine;

namespace Base
{
    /// <summary>
    /// The rob records panel, closed by its button.
    /// </summary>
    public class RobRecordController
    {
        private const string PANEL_NAME = "RobRecordPanel";

        private LSharpBehavior mBehaviour;

        public RobRecordController(LSharpBehavior behaviour)
        {
            mBehaviour = behaviour;
            UIEventListener.Get(mBehaviour.GetCtrl("close_btn")).onClick = OnClose;
        }

        public static RobRecordController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            return go.GetControllerObj<RobRecordController>();
        }

        private void OnClose(GameObject go)
        {
            mBehaviour.GetComponent<UIComponent>().End();
        }
    }
}
