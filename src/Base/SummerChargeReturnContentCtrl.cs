using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the summer charge-return activity. Its content is the view's; this opens it under the
    /// activity panel and closes it.
    /// </summary>
    public class SummerChargeReturnContentCtrl : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "SummerChargeReturnContentObj";

        public SummerChargeReturnContentCtrl(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.CHARGERETURN;
        }

        public static SummerChargeReturnContentCtrl Create(GameObject parent)
        {
            return Open<SummerChargeReturnContentCtrl>(GUI_PATH, parent, null);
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
