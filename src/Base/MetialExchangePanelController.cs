using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the material activities: handing materials in, or exchanging them (isExchange); the
    /// callback updates the tab's red dot. Its content is the view's; this opens it under the activity
    /// panel and closes it.
    /// </summary>
    public class MetialExchangePanelController : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "MetialExchangePanel";

        public MetialExchangePanelController(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.MATERIAL_HAND_IN;
        }

        public static MetialExchangePanelController Create(GameObject parent, bool isExchange, SystemDelegate.BoolIntDelegate cb)
        {
            MetialExchangePanelController ctrl = Open<MetialExchangePanelController>(GUI_PATH, parent, cb);
            if (isExchange)
            {
                ctrl.apn = (int)ProtobufProto.Operation.MATERIAL_EXCHANGE;
            }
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
