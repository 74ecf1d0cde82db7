/*
 * Panel for the full-attendance rewards. It builds the progress bar and one marker per reward
 * config, then shows one of three states: claim button, disabled button or "received" marker. Init
 * fills texts and the received count, then calls RefreshReward and then SetStatus, which needs the
 * markers RefreshReward creates. Claiming sends command 27102; a reply with rewards processes
 * currency, records the claimable markers as received, re-runs SetStatus and calls the owner's
 * delegate.
 */
using System.Collections.Generic;
using UnityEngine;
using enums;
using SystemDelegate;

namespace Base
{
    public class SevenDayAllRewardPanelController:NPBaseContentController
    {
        private const string PANEL_NAME = "ActiveAllRewardPanel";

        private GameObject mReceiveBtn;
        private UILabel mReceiveBtnLab;
        private GameObject mDontReceiveBtn;
        private UILabel mDontReceiveBtnLab;
        private GameObject mHasReceiveObj;
        private UILabel mExplainTitleLab;
        private UILabel mExplainValLab;
        private UILabel mRewardTitleLab;

        private UISlider mActiveBar;
        private UISprite mActiveBarPreSpr;
        private UILabel mActiveProgressLab;
        private GameObject mActiveBoxParent;
        private GameObject mActiveBoxItem;

        private int mTaskRewardAllCount;
        private int mReceiveTaskCount;

        private JsonValue mReceivedJsonArray;

        private SevenDayAllRewardItemController[] mAllRewardItems;

        private VoidDelegate mRecDel;

        public SevenDayAllRewardPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            InitModel();
        }

        //create sevenday panel
        public static SevenDayAllRewardPanelController Create(GameObject parent, VoidDelegate recDel)
        {
            // The panel is created by name, parented under parent, and its controller is
            // initialised with the claim delegate.
            var obj = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            NGUIUtility.SetParent(obj,parent);
            var ctrl = BaseBehavior.GetControllerObj<SevenDayAllRewardPanelController>(obj);
            ctrl.Init(recDel);
            return ctrl;
        }

        //initialize models
        void InitModel()
        {
            mReceiveBtn = mBehavior.GetCtrl("receive_btn");
            mReceiveBtnLab = mBehavior.GetLabel("receive_btn_lab");
            // Only the claim button gets a click handler here.
            UIEventListener.Get(mReceiveBtn).onClick = OnReceive;
            mDontReceiveBtn = mBehavior.GetCtrl("no_receive_btn");
            mDontReceiveBtnLab = mBehavior.GetLabel("no_receive_btn_lab");
            mHasReceiveObj = mBehavior.GetCtrl("has_receive");
            mRewardTitleLab = mBehavior.GetLabel("reward_title_lab");
            mExplainTitleLab = mBehavior.GetLabel("explain_title_lab");
            mExplainValLab = mBehavior.GetLabel("explain_val_lab");
            mActiveBar = mBehavior.GetSlider("active_bar");
            mActiveBarPreSpr = mBehavior.GetSprite("Foreground");
            mActiveBoxParent = mBehavior.GetCtrl("active_box_parent");
            mActiveBoxItem = mBehavior.GetCtrl("active_box_obj");
            mActiveProgressLab = mBehavior.GetLabel("progress_lab");
        }
        
        //initialize data
        void Init(VoidDelegate recDel)
        {
            mRecDel = recDel;
            mExplainTitleLab.text = LanguageManager.GetInstance().GetText("seven_day_all_reward_explain_title");
            mExplainValLab.text = LanguageManager.GetInstance().GetText("seven_day_all_reward_explain_val");
            mRewardTitleLab.text = LanguageManager.GetInstance().GetText("seven_day_all_reward_title");
            mReceiveBtnLab.text = LanguageManager.GetInstance().GetText("seven_day_all_reward_get_btn");
            // Both buttons use the same text key.
            mDontReceiveBtnLab.text = LanguageManager.GetInstance().GetText("seven_day_all_reward_get_btn");
            mReceiveTaskCount = ActivityDataManager.instance.GetActNPData().GetReceiveListCount();
            RefreshReward();
            SetStatus();
        }

        //create all reward item
        void RefreshReward()
        {
                ActivityNPConfig tNPConfig = ActivityDataManager.instance.GetActNPConfig();
                //拿到全勤奖励配表的数量
                List<ActivityNPRewardConfig> mAllTaskList = tNPConfig.GetAllRewardTaskList();
                // Sorting by id makes the last entry's target the bar's full value, so ids must
                // rise with target.
                mAllTaskList.Sort((ActivityNPRewardConfig x, ActivityNPRewardConfig y) =>
                {
                    return x.GetId().CompareTo(y.GetId());
                });
                mTaskRewardAllCount = mAllTaskList.Count;
                int mAllTaskCount = mAllTaskList[(mAllTaskList.Count - 1)].GetTargetValue();
                //拿到当前进度条宽度和级数
                mActiveBarPreSpr.width = 1120;
                // E.g. 5 received out of a final target of 7 gives 0.714, and the label shows
                // (int)71.4 = "71%".
                mActiveBar.value = (float)mReceiveTaskCount / mAllTaskCount;
                mActiveProgressLab.text = ((int)(mActiveBar.value * 100)).ToString() + "%";
                // Markers are spread over the width minus 30; e.g. (1120 - 30) / 7f gives about
                // 155.7 per unit.
                float mUnitDis = (mActiveBarPreSpr.width - 30) / (float)mAllTaskCount;
                mAllRewardItems = new SevenDayAllRewardItemController[mTaskRewardAllCount];
                for (int i = 0; i < mTaskRewardAllCount; i++)
                {
                    mAllRewardItems[i]=(SevenDayAllRewardItemController.Create(mActiveBoxParent, mActiveBoxItem, mAllTaskList[i],mUnitDis, mAllTaskCount));
                }
                // The template is hidden after cloning so only the clones show.
                mActiveBoxItem.SetActive(false);
                // A full bar is widened to 1176 so the fill covers the whole track.
                if(mActiveBar.value >= 1)
                {
                    //如果完成，补足全宽度
                    mActiveBarPreSpr.width = 1176;
                }
        }

        //refresh state and status of the item and button
        void SetStatus()
        {
            //默认设置为不能领取
            bool tIsCanReceive = false;
            // Every marker is restyled. The check only stops a later false from overwriting an
            // earlier true.
            foreach (SevenDayAllRewardItemController mCtrl in mAllRewardItems)
            {
                //如果其中一项可以领取
                if(!tIsCanReceive)
                {
                    tIsCanReceive = mCtrl.SetStatusAndIsCanReceive();
                }
                else
                {
                    mCtrl.SetStatusAndIsCanReceive();
                }
            }

            //设置领取的情况
            if (tIsCanReceive)
            {
                mReceiveBtn.SetActive(true);
                mDontReceiveBtn.SetActive(false);
                mHasReceiveObj.SetActive(false);
            }
            else
            {
                //若未完成全勤任务
                if (mTaskRewardAllCount > ActivityDataManager.instance.GetActNPData().GetReceiveAllRewardCount())
                {
                    mReceiveBtn.SetActive(false);
                    mDontReceiveBtn.SetActive(true);
                    mHasReceiveObj.SetActive(false);
                }
                else
                {
                    mReceiveBtn.SetActive(false);
                    mDontReceiveBtn.SetActive(false);
                    mHasReceiveObj.SetActive(true);
                }
            }

            
        }

         //request for send data 27102
         void OnReceive(GameObject go)
        {
            // The request carries no fields.
            SocketNetCommand cmd = new SocketNetCommand((short)27102, ReceiveSuccess);
            SocketManager.GetInstance().Send(cmd);
        }


        //callBack For onReceive
        void ReceiveSuccess(JsonValue json)
        {
            //如果领取过的列表的长度大于一个参数大小
            if(json.Get("rewardInfo").GetLength() > 0)
            {
                RewardManager.GetInstance().ProcessCurrency(json, true, false);
                // Currency is processed first, then local state, then the owner is notified.
                RefreshReceiveMessage();
                if(mRecDel!= null)
                {
                    mRecDel();
                }
            }
            else
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("seven_day_all_reward_errow_message"),true);
            }


        }

        void RefreshReceiveMessage()
        {
            // Markers still claimable by the data before this update are recorded as received,
            // then SetStatus re-runs every marker against the updated data.
            foreach (SevenDayAllRewardItemController mCtrl in mAllRewardItems)
            {
                bool HasReceive = mCtrl.SetStatusAndIsCanReceive();
                if (HasReceive)
                {
                    ActivityDataManager.instance.GetActNPData().AddAllRecId(mCtrl.GetId());
                }
            }
            SetStatus();
        }
        //Callback For DontReceive
        void OnDontReceiveAll(GameObject go)
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText("seven_day_all_reward_no_get_message"), true);
        }
        /// <summary>
        /// Destroys the panel's GameObject instead of deactivating it as the base does.
        /// </summary>
        public override void HideObj()
        {
            Object.Destroy(mBehavior.gameObject);
        }
    }
}
