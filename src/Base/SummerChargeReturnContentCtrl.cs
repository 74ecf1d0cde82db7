/*
 * Shows the summer charge-return panel. Create opens it and asks the server for the event (23012).
 * HandlerData then fills the time window, the amount charged and the amount returned from the
 * answer's eventJo. The panel is opened with no refresh callback, so nothing is reported back to a
 * tab.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the summer charge-return activity: its time window, what the player has charged
    /// during it and the part of it that is returned ("returnRate" percent).
    /// </summary>
    public class SummerChargeReturnContentCtrl : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "SummerChargeReturnContentObj";

        private UILabel mTimeLabel;
        private UILabel mChargeLabel;
        private UILabel mReturnLabel;

        public SummerChargeReturnContentCtrl(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.CHARGERETURN;
            mTimeLabel = mBehavior.GetLabel("timeLabel");
            mChargeLabel = mBehavior.GetLabel("chargeLabel");
            mReturnLabel = mBehavior.GetLabel("returnLabel");
        }

        public static SummerChargeReturnContentCtrl Create(GameObject parent)
        {
            SummerChargeReturnContentCtrl ctrl = Open<SummerChargeReturnContentCtrl>(GUI_PATH, parent, null);
            // The request goes out right after Open, so the labels are filled only when the answer
            // arrives.
            SocketManager.GetInstance().Send(ctrl.EventCommand(23012, ctrl.HandlerData));
            return ctrl;
        }

        private void HandlerData(JsonValue json)
        {
            JsonValue eventJo = json.Get("eventJo");
            int charged = eventJo.Get("value").GetInt();
            mTimeLabel.text = GetTimeRange(eventJo);
            mChargeLabel.text = string.Format(LanguageManager.GetInstance().GetText("summer_act_2_charge"), charged);
            // Integer division drops the fraction: 250 charged at a returnRate of 15 gives 3750 /
            // 100 = 37.
            mReturnLabel.text = string.Format(LanguageManager.GetInstance().GetText("summer_act_2_return"), charged * eventJo.Get("returnRate").GetInt() / 100);
        }

        public void Close()
        {
            if (mBehavior != null && mBehavior.gameObject != null)
            {
                // Hidden first so it disappears at once; Unity's Destroy only takes effect at the
                // end of the frame.
                mBehavior.gameObject.SetActive(false);
                GameObject.Destroy(mBehavior.gameObject);
            }
        }
    }
}
