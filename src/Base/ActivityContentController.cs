using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the single-charge activity: the total-charge panel's rows, over the single-charge
    /// event and its own view; the callback updates its tab's red dot.
    /// </summary>
    public class ActivityContentController : SummerDayChargeContentControl
    {
        private const string GUI_PATH = "ActivitySingleChargeContentObj";

        public ActivityContentController(LSharpBehavior behavior) : base(behavior)
        {
            apn = (int)ProtobufProto.Operation.ACTIVITY_SINGLE_CHARGE;
        }

        public static new ActivityContentController Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            ActivityContentController ctrl = Open<ActivityContentController>(GUI_PATH, parent, cb);
            ctrl.RequestEventData();
            return ctrl;
        }
    }
}
