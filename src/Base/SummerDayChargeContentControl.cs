using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the summer total-charge activity; the callback updates its tab's red dot. Its content
    /// is the view's; this opens it under the activity panel and closes it.
    /// </summary>
    public class SummerDayChargeContentControl : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "SummerDayChargeContentObj";

        public SummerDayChargeContentControl(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.ACTIVITY_DAY_CHARGE;
        }

        public static SummerDayChargeContentControl Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            return Open<SummerDayChargeContentControl>(GUI_PATH, parent, cb);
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
