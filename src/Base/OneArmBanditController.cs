/*
 * Runs the slot machine activity on top of OtherActContentBaseCtrl's event panel. Create opens the
 * panel and asks for the event data, which sets the per-pull cost and the time range. A pull
 * checks the diamonds, sends the prize command and shows the first rewarded item. ArmController is
 * told through SetIsWheelPlaying both after a prize and after a refused pull.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the slot machine activity: a pull of its lever (ArmController) costs "perCostMoney"
    /// diamonds and wins one of the event's prizes (23013); the lever frees again once the prize
    /// shows.
    /// </summary>
    public class OneArmBanditController : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "OneArmBanditPanel";

        private UILabel mTimeLabel;
        private UILabel mCostLabel;
        private UILabel mPrizeLabel;
        private ArmController mArm;
        private int mCost;

        public OneArmBanditController(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.SLOT_MACHINE;
            mTimeLabel = mBehavior.GetLabel("timeLabel");
            mCostLabel = mBehavior.GetLabel("costLabel");
            mPrizeLabel = mBehavior.GetLabel("prizeLabel");
            mArm = mBehavior.GetCtrl("arm").GetComponent<ArmController>();
            mArm.SetDelegate(OnPull);
        }

        public static OneArmBanditController Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            OneArmBanditController ctrl = Open<OneArmBanditController>(GUI_PATH, parent, cb);
            SocketManager.GetInstance().Send(ctrl.EventCommand(23012, ctrl.HandlerData));
            return ctrl;
        }

        private void HandlerData(JsonValue json)
        {
            JsonValue eventJo = json.Get("eventJo");
            // Until this reply arrives mCost stays 0, so a pull made before then passes the
            // diamond check.
            mCost = eventJo.Get("perCostMoney").GetInt();
            mTimeLabel.text = GetTimeRange(eventJo);
            mCostLabel.text = mCost.ToString();
        }

        private void OnPull(GameObject go)
        {
            // With fewer diamonds than the cost no request is sent, but the lever is still reset
            // so it can be pulled again.
            if (KnapsackManager.GetInstance().GetDiamond() < mCost)
            {
                WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(1002, true));
                mArm.SetIsWheelPlaying();
                return;
            }
            SocketManager.GetInstance().Send(EventCommand(23013, OnPrize));
        }

        private void OnPrize(JsonValue json)
        {
            // Only the first processed item is shown. For example, a reward of 50 gold and a box
            // shows just the gold.
            KnapsackItem prize = RewardManager.GetInstance().ProcessCurrency(json).GetItems()[0];
            mPrizeLabel.text = GetItemText(prize);
            mArm.SetIsWheelPlaying();
        }

        public void Close()
        {
            if (mBehavior != null && mBehavior.gameObject != null)
            {
                // The object is deactivated first so it hides at once, since Destroy takes effect
                // only at the end of the frame.
                mBehavior.gameObject.SetActive(false);
                GameObject.Destroy(mBehavior.gameObject);
            }
        }
    }
}
