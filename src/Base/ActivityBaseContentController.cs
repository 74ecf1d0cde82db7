/*
 * Create loads the panel prefab under a parent, takes its controller and calls Init. Init fills
 * the time and value labels, copies the hidden row template once per reward target, and starts a
 * timer that runs CheckEnd. A click on a row's button sends a claim for that target and stores the
 * target in mCurRecIndex. ReceiveCallBack applies the reply to that stored target, so a reply is
 * tied only to the last clicked target. mData is the event object the caller passed in, and claims
 * write into its receivedId list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Content of a timed event in the activity panel: its time window, the player's progress and
    /// one row per target with a claim button. A claim asks the server, then marks the target
    /// received and reports the event id through the reward callback; when the event's window has
    /// closed the end callback gets the event id.
    /// </summary>
    public class ActivityBaseContentController
    {
        protected LSharpBehavior mBehavior;
        protected UIGrid mGrid;
        protected GameObject mItemPre;
        protected UILabel mTimeLabel;
        private UILabel mValueLabel;

        private ActivityEventData mData;
        /// <summary>
        /// Rows keyed by targetIndex. RefreshRow looks a row up here, so Init adds an entry for
        /// every target in ItemLst before refreshing it.
        /// </summary>
        private Dictionary<int, GameObject> mRows = new Dictionary<int, GameObject>();
        private SystemDelegate.IntDelegate mActEndCallBack;
        private SystemDelegate.IntDelegate mGetRewardCallBack;
        private Timer mTimer;
        private int mCurRecIndex;

        public ActivityBaseContentController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mGrid = mBehavior.GetGrid("activityContentGrid");
            mItemPre = mBehavior.GetCtrl("activityContentItem");
            // The row template stays hidden, and Init shows each copy it makes.
            mItemPre.SetActive(false);
            mTimeLabel = mBehavior.GetLabel("activityContentActTimeLabel");
            mValueLabel = mBehavior.GetLabel("activityContentValueLabel");
        }

        public static ActivityBaseContentController Create(ActivityEventData data, GameObject parent, string guiPath, SystemDelegate.IntDelegate actEndCallBack, SystemDelegate.IntDelegate getRewardCallBack)
        {
            GameObject go = NGUITools.AddChild(parent, AssetBundleLoad.Instance.LoadObject<GameObject>(guiPath, ".prefab"));
            ActivityBaseContentController ctrl = BaseBehavior.GetControllerObj<ActivityBaseContentController>(go);
            ctrl.Init(data, actEndCallBack, getRewardCallBack);
            return ctrl;
        }

        private void Init(ActivityEventData data, SystemDelegate.IntDelegate actEndCallBack, SystemDelegate.IntDelegate getRewardCallBack)
        {
            mData = data;
            mActEndCallBack = actEndCallBack;
            mGetRewardCallBack = getRewardCallBack;
            mTimeLabel.text = GetTimeRangeStr(data);
            mValueLabel.text = data.value;
            foreach (ActivityRewardItemData item in data.ItemLst)
            {
                GameObject row = NGUITools.AddChild(mGrid.gameObject, mItemPre);
                row.SetActive(true);
                row.transform.Find("targetLabel").GetComponent<UILabel>().text = item.targetValue;
                // A copy is taken for each row, so each button's handler claims its own target.
                int index = item.targetIndex;
                UIEventListener.Get(row.transform.Find("receiveBtn").gameObject).onClick = delegate(GameObject go) { OnClickReceive(index); };
                mRows[index] = row;
                RefreshRow(item);
            }
            // The rows were added after the grid was laid out, so the grid must lay them out
            // again.
            mGrid.repositionNow = true;
            mTimer = Timer.Create(mBehavior.gameObject, CheckEnd);
            mTimer.StartTimer();
        }

        /// <summary>
        /// Both ends of the window appear as yyyy-MM-dd HH:mm, joined by " - ", after
        /// BJUtility.ConvertLongDateTime turns the stored begin and end times into dates. The
        /// method is protected so the discount tab can label its rows the same way.
        /// </summary>
        protected string GetTimeRangeStr(ActivityEventData data)
        {
            return BJUtility.ConvertLongDateTime(data.beginTime).ToString("yyyy-MM-dd HH:mm") + " - " + BJUtility.ConvertLongDateTime(data.endTime).ToString("yyyy-MM-dd HH:mm");
        }

        private void RefreshRow(ActivityRewardItemData item)
        {
            // The claim button shows only while the target is in canReceive, and any other state
            // hides it.
            mRows[item.targetIndex].transform.Find("receiveBtn").gameObject.SetActive(item.recState == ActRecStateType.canReceive);
        }

        private void OnClickReceive(int targetIndex)
        {
            mCurRecIndex = targetIndex;
            SocketNetCommand command = new SocketNetCommand((short)CommandType.CMD_ACTIVITY_RECEIVE, ReceiveCallBack);
            command.AddField("eventId", mData.eventId);
            command.AddField("targetIndex", targetIndex);
            SocketManager.GetInstance().Send(command);
        }

        private void ReceiveCallBack(JsonValue json)
        {
            // A non-zero sc leaves the row, the data and both callbacks untouched.
            if (json.Get("sc").GetInt() != 0)
            {
                return;
            }
            RewardManager.GetInstance().ProcessCurrency(json, true);
            // The check keeps a repeated reply from adding the same index to receivedId twice.
            if (!mData.receivedId.Contains(mCurRecIndex))
            {
                mData.receivedId.Add(mCurRecIndex);
            }
            ActivityRewardItemData item = mData.FindDataByTargetIndex(mCurRecIndex);
            // The new state is read from mData only after the index has been recorded as received.
            item.recState = mData.GetReceiveState(mCurRecIndex);
            RefreshRow(item);
            if (mGetRewardCallBack != null)
            {
                mGetRewardCallBack(mData.eventId);
            }
        }

        private void CheckEnd(float time)
        {
            // Once the event reaches endReward, the timer is stopped and only then is the end
            // reported.
            if (mData.GetActivityState() == ActivityStateType.endReward)
            {
                mTimer.StopTimer();
                if (mActEndCallBack != null)
                {
                    mActEndCallBack(mData.eventId);
                }
            }
        }

        public GameObject GetGameObject()
        {
            return mBehavior.gameObject;
        }

        public void OnClose()
        {
            // The null checks let OnClose run after the object is gone. Hiding first removes the
            // panel from view at once, since Unity destroys an object only at the end of the
            // frame.
            if (mBehavior != null && mBehavior.gameObject != null)
            {
                mBehavior.gameObject.SetActive(false);
                GameObject.Destroy(mBehavior.gameObject);
            }
        }
    }
}
