/*
 * Shows the summer total-charge panel and lets the player claim targets. Create opens the panel
 * with a refresh callback and sends 23012. HandlerData rebuilds every row from the answer and
 * reports whether any target can be claimed. A claim sends 23013, credits the reward through
 * RewardManager and then sends 23012 again, so the rows are redrawn from the server's state rather
 * than changed in place.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the summer total-charge activity: its time window, the amount charged and one row
    /// per target with its reward and a claim button (23013 with the target's index). The callback
    /// updates its tab's red dot.
    /// </summary>
    public class SummerDayChargeContentControl : OtherActContentBaseCtrl
    {
        private const string GUI_PATH = "SummerDayChargeContentObj";

        private UILabel mTimeLabel;
        private UILabel mValueLabel;
        private UIGrid mGrid;
        private GameObject mItemPre;

        public SummerDayChargeContentControl(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = (int)ProtobufProto.Operation.ACTIVITY_DAY_CHARGE;
            mTimeLabel = mBehavior.GetLabel("timeLabel");
            mValueLabel = mBehavior.GetLabel("valueLabel");
            mGrid = mBehavior.GetGrid("targetGrid");
            mItemPre = mBehavior.GetCtrl("targetItem");
            // The row template is hidden so it does not show as a row itself; only its copies
            // appear.
            mItemPre.SetActive(false);
        }

        public static SummerDayChargeContentControl Create(GameObject parent, SystemDelegate.BoolIntDelegate cb)
        {
            // RequestEventData returns this, so the panel is handed back with its first request
            // already sent.
            return Open<SummerDayChargeContentControl>(GUI_PATH, parent, cb).RequestEventData();
        }

        protected SummerDayChargeContentControl RequestEventData()
        {
            SocketManager.GetInstance().Send(EventCommand(23012, HandlerData));
            return this;
        }

        /// <summary>
        /// Rows are made again from each answer; a target's "receiveState" is an ActRecStateType.
        /// </summary>
        private void HandlerData(JsonValue json)
        {
            JsonValue eventJo = json.Get("eventJo");
            mTimeLabel.text = GetTimeRange(eventJo);
            mValueLabel.text = eventJo.Get("value").GetInt().ToString();
            // Old rows are removed first; without this each answer would add a second set of rows.
            BJUtility.PurgeChildren(mGrid.gameObject);
            bool isNotif = false;
            JsonValue targets = eventJo.Get("targets");
            for (int i = 0; i < targets.GetLength(); i++)
            {
                JsonValue target = targets.Get(i);
                ActRecStateType state = (ActRecStateType)target.Get("receiveState").GetInt();
                // Only the first item of a target's reward is shown.
                KnapsackItem reward = new RewardInfo(target).GetItems()[0];
                GameObject row = NGUITools.AddChild(mGrid.gameObject, mItemPre);
                row.SetActive(true);
                row.transform.Find("targetLabel").GetComponent<UILabel>().text = target.Get("targetValue").GetInt().ToString();
                row.transform.Find("rewardLabel").GetComponent<UILabel>().text = GetItemText(reward);
                // A target that is neither claimable nor claimed shows neither the stamp nor the
                // button.
                row.transform.Find("receivedSprite").gameObject.SetActive(state == ActRecStateType.cantReceive_received);
                GameObject btn = row.transform.Find("receiveBtn").gameObject;
                btn.SetActive(state == ActRecStateType.canReceive);
                // Copied into a local declared inside the loop so each button's delegate keeps its
                // own target index.
                int index = target.Get("targetIndex").GetInt();
                UIEventListener.Get(btn).onClick = delegate(GameObject go) { OnReceive(index); };
                // True when at least one target is claimable.
                isNotif |= state == ActRecStateType.canReceive;
            }
            // Sets NGUI's flag so the grid lays out its new rows on its next update.
            mGrid.repositionNow = true;
            if (mRefreshCallBack != null)
            {
                mRefreshCallBack(isNotif, apn);
            }
        }

        private void OnReceive(int index)
        {
            SocketNetCommand command = EventCommand(23013, ReceiveCallBack);
            command.AddField("targetIndex", index);
            SocketManager.GetInstance().Send(command);
        }

        private void ReceiveCallBack(JsonValue json)
        {
            // The reward is credited before the refresh request is sent.
            RewardManager.GetInstance().ProcessCurrency(json);
            RequestEventData();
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
