/*
 * Renders one guild task row and lets the player claim its reward or navigate to it. Create clones
 * a row template, then Init stores the task config and the owning GuildTaskController. InitModel
 * looks up the widgets, loads the reward icon prefab and wires both buttons, and Refresh then
 * fills the row. Refresh reads the task's progress from GuildManager, shows it against the target,
 * rebuilds the reward icons in a coroutine and picks which button to show. A successful claim is
 * handed to RewardManager, and the owning controller is then told to refresh its items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// 公会任务Item界面控制器
    /// </summary>
    public class GuildTaskItemController
    {

        /// <summary>
        /// Behaviour on the cloned row; every widget lookup, the reward coroutine and the row's
        /// name go through it.
        /// </summary>
        protected LSharpBehavior mBehavior;

        GuildTaskController mGuildTaskController;
        //界面数据
        GuildTaskConfig mConfig;

        //UI
        UISprite mGuildTaskItemIconTest;
        UILabel mGuildTaskItemNameLabel;
        UILabel mGuildTaskItemExplainNumLabel;
        UILabel mGuildTaskItemExplainLabel;
        UILabel mGuildTaskItemRewardLabel;
        UILabel mGuildTaskItemGetLabel;
        UILabel mGuildTaskItemDepartureToLabel;
        GameObject preTaskItemObj;
        public GameObject rewardParent;
        public GameObject getBtnObj;
        public GameObject departureToBtnObj;
        public GameObject alreadyFinishObj;

        public GuildTaskItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        /// <summary>
        /// Progress clamped to the task target by Refresh; RefreshBtn compares it with the target,
        /// so Refresh must set it first.
        /// </summary>
        int mTargetValue;
        /// <summary>
        /// Navigation path looked up in Refresh from the config's guide id and passed to StartNav
        /// when the go-to button is clicked.
        /// </summary>
        NavigationStepData mData;

        public static GuildTaskItemController Create(GameObject parent, GameObject preItem, GuildTaskConfig config,GuildTaskController sTask)
        {
            GameObject obj = NGUITools.AddChild(parent, preItem);

            // The task id is appended to the clone's name so sibling rows made from the same
            // template get distinct names.
            obj.name = obj.name + config.GetTaskId();
            obj.SetActive(true);
            GuildTaskItemController controller = obj.GetControllerObj<GuildTaskItemController>();
            controller.Init(config, sTask);
            return controller;
        }

        void Init(GuildTaskConfig config, GuildTaskController sTask)
        {
            mConfig = config;
            mGuildTaskController = sTask;
            InitModel();
        }

        /// <summary>
        /// Replaces the config and redraws the row without looking up widgets or rewiring buttons
        /// again.
        /// </summary>
        public void RefreshConfig(GuildTaskConfig config)
        {
            mConfig = config;
            Refresh();
        }

        void InitModel()
        {
            mGuildTaskItemIconTest = mBehavior.GetSprite("guild_task_item_iconTest");

            mGuildTaskItemNameLabel = mBehavior.GetLabel("guild_task_item_name_label");

            mGuildTaskItemExplainNumLabel = mBehavior.GetLabel("guild_task_item_explain_num_label");

            mGuildTaskItemExplainLabel = mBehavior.GetLabel("guild_task_item_explain_label");

            mGuildTaskItemRewardLabel = mBehavior.GetLabel("guild_task_item_reward_label");

            mGuildTaskItemGetLabel = mBehavior.GetLabel("guild_task_item_get_label");

            mGuildTaskItemDepartureToLabel = mBehavior.GetLabel("guild_task_item_departureTo_label");

            // Template for every reward icon; it is loaded once per row and cloned by
            // RefreshReward.
            preTaskItemObj = AssetBundleLoad.Instance.LoadObject<GameObject>("BaseGuildTaskKnapsackItem", ".prefab");

            rewardParent = mBehavior.GetCtrl("guild_task_item_reward_grid");

            getBtnObj = mBehavior.GetCtrl("guild_task_item_getBtn");
            alreadyFinishObj = mBehavior.GetCtrl("guild_task_item_already_finish_obj");
            UIEventListener.Get(getBtnObj).onClick = OnClickGet;

            departureToBtnObj = mBehavior.GetCtrl("guild_task_item_departureTo_Btn");

            UIEventListener.Get(departureToBtnObj).onClick = OnClickDepartureTo;

            // Refresh runs last because it writes to all the widgets and buttons looked up above.
            Refresh();

        }

        void Refresh()
        {
            mTargetValue = GuildManager.GetInstance().GetGuildTaskInfoId(mConfig.GetTaskId()).GetDtv();
            mGuildTaskItemIconTest.spriteName = mConfig.GetIcon().ToString();
            
            mGuildTaskItemNameLabel.text = LanguageManager.GetInstance().GetText(mConfig.GetTitle());
            // Clamps the progress to the target, so progress 7 against a target of 5 shows "5/5",
            // while 3 shows "3/5".
            mTargetValue = mTargetValue >= mConfig.GetTargetValue() ? mConfig.GetTargetValue() : mTargetValue;
            mGuildTaskItemExplainNumLabel.text = string.Format("{0}/{1}", mTargetValue, mConfig.GetTargetValue());

            // The localized content text is used as a format string, and the target value fills
            // its {0}.
            mGuildTaskItemExplainLabel.text = string.Format(LanguageManager.GetInstance().GetText(mConfig.GetContent()), mConfig.GetTargetValue());
            
            mGuildTaskItemRewardLabel.text = LanguageManager.GetInstance().GetText("guild_task_item_reward_label");
            mGuildTaskItemGetLabel.text = LanguageManager.GetInstance().GetText("guild_task_item_get_label");
            mGuildTaskItemDepartureToLabel.text = LanguageManager.GetInstance().GetText("guild_task_item_departureTo_label");
            // A new coroutine starts on every refresh; it waits one frame and then rebuilds the
            // reward icons.
            mBehavior.StartCoroutine(RefreshReward());

            mData = NavigationDataManager.instance.GetNavPathConfig(mConfig.GuideId());

            RefreshBtn();
        }

        IEnumerator RefreshReward()
        {
            yield return 0;
            // Old icons are removed first so that a repeated refresh does not stack a second set
            // under the grid.
            rewardParent.PurgeChildren();

            for (int i = 0; i <  mConfig.GetRewardInfo().GetItems().Count; i++)
            {
                // One icon is created for each reward item, and the count is read again from the
                // config on every pass.
                GameObject iconObj = KnapsackItemController.Create(preTaskItemObj, rewardParent, mConfig.GetRewardInfo().GetItems()[i],false,false);

                yield return 0;
                iconObj.GetComponent<LSharpBehavior>().CallMethod("RefreshSmallAtlas",true);
                yield return 0;
            }

            // The grid is repositioned only after all icons exist, so it lays them out in a single
            // pass.
            rewardParent.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// Shows exactly one of three states. A reward already claimed shows the finished marker.
        /// Met progress shows the claim button. Anything else shows the go-to button.
        /// </summary>
        void RefreshBtn()
        {
            if (GuildManager.GetInstance().DailyTaskIsGetCompleteReward(mConfig.GetTaskId()))
            {
                getBtnObj.SetActive(false);
                alreadyFinishObj.SetActive(true);
                departureToBtnObj.SetActive(false);
                return;
            }

            if (mTargetValue >= mConfig.GetTargetValue())
            {
                getBtnObj.SetActive(true);
                alreadyFinishObj.SetActive(false);
                departureToBtnObj.SetActive(false);
            }
            else
            {
                getBtnObj.SetActive(false);
                alreadyFinishObj.SetActive(false);
                departureToBtnObj.SetActive(true);
            }
        }

        public void OnClickGet(GameObject go)
        {
            SendGetAchievementReward();
        }

        public void SendGetAchievementReward()
        {
             // Sends a guild command for this task id and routes the response to GetSucceed; no
             // failure callback is given.
             GuildNetCommand netCommand = new GuildNetCommand(mBehavior, 22606, GetSucceed, null);
             netCommand.GetCommand().AddField("taskId", mConfig.GetTaskId());
             netCommand.SendCommand();
        }

        public void GetSucceed(JsonValue json)
        {
                // Reward currency is processed only for a non-null response, but the owning list
                // is refreshed either way.
                if (json != null)
                {
                    RewardManager.GetInstance().ProcessCurrency(json,true);
                    
                }
                mGuildTaskController.RefreshItem();
              
        }

        public void SetName(string str)
        {
            mBehavior.gameObject.name = str;
        }

        public void OnClickDepartureTo(GameObject go)
        {
            NavigationDataManager.instance.StartNav(mData);
        }
    }
}
