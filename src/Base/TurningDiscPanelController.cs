using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the turning disc activity; the callback updates its tab's red dot. Its content is the
    /// view's; this opens it under the activity panel and closes it.
    /// </summary>
    public class TurningDiscPanelController : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "TurningDiscPanel";

        public TurningDiscPanelController(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.TURNING_DICE;
        }

        public static TurningDiscPanelController Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            GameObject go = AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab");
            GameObject tmpGo = NGUITools.AddChild(parent, go);
            TurningDiscPanelController ctrl = BaseBehavior.GetControllerObj<TurningDiscPanelController>(tmpGo);
            ctrl.mRefreshCallBack = cb;
            return ctrl;
        }

        public void Close()
        {
            if (mBehavior != null && mBehavior.gameObject != null)
            {
                mBehavior.gameObject.SetActive(false);
                GameObject.Destroy(mBehavior.gameObject);
            }
        }
    }
}
