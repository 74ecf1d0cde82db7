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
            return Open<TurningDiscPanelController>(GUI_PATH, parent, cb);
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
