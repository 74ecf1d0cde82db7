using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the slot machine activity; the callback updates its tab's red dot. Its content is the
    /// view's; this opens it under the activity panel and closes it.
    /// </summary>
    public class OneArmBanditController : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "OneArmBanditPanel";

        public OneArmBanditController(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.SLOT_MACHINE;
        }

        public static OneArmBanditController Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            return Open<OneArmBanditController>(GUI_PATH, parent, cb);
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
