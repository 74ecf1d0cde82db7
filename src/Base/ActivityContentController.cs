using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the single-charge activity; the callback updates its tab's red dot. Its content is the
    /// view's; this opens it under the activity panel and closes it.
    /// </summary>
    public class ActivityContentController : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "ActivitySingleChargeContentObj";

        public ActivityContentController(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.ACTIVITY_SINGLE_CHARGE;
        }

        public static ActivityContentController Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            return Open<ActivityContentController>(GUI_PATH, parent, cb);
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
