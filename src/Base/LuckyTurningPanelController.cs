using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the lucky turning activity; the callback, when given, updates its tab's red dot. Its
    /// content is the view's; this opens it under the activity panel and closes it.
    /// </summary>
    public class LuckyTurningPanelController : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "LuckyTurningPanel";

        public LuckyTurningPanelController(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.LUCKY_PUNCH;
        }

        public static LuckyTurningPanelController Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            return Open<LuckyTurningPanelController>(GUI_PATH, parent, cb);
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
