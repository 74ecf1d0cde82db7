/*
 * Shows a preview of the rewards in one guild activity box. Create instantiates the panel, and
 * Init looks the box up by id, writes the required score into the localized title, hides the gain
 * button, shows a fixed text in its place and fills a grid with one knapsack item per reward.
 * Clicking the background ends the panel.
 */
using UnityEngine;

namespace Base
{
    public class GuildDonateActiveRewardController
    {
        private LSharpBehavior mBehavior;
        private const string PANEL_NAME = "GuildDonateActiveRewardPanel";

        private SystemDelegate.VoidDelegate mCallback;

        private UILabel mTitleLab;
        private GameObject mRewardParent;
        private GameObject mRewardItem;

        private GameObject mExitBg;
        private GameObject mGainBtn;
        private UILabel mGainLab;

        private UILabel mTargetLab;

        /// <summary>
        /// Holds -1 until Init stores the box id; Init then uses this field for the reward lookup
        /// after using its parameter for the score.
        /// </summary>
        private int mBoxId = -1;

        public GuildDonateActiveRewardController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            InitModol();
        }

        public static GuildDonateActiveRewardController Create(int boxId)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            GuildDonateActiveRewardController controller =
                BaseBehavior.GetControllerObj<GuildDonateActiveRewardController>(go);
            controller.Init(boxId);
            return controller;
        }

        private void InitModol()
        {
            mTitleLab = mBehavior.GetLabel("reward_title_lab");
            mRewardParent = mBehavior.GetCtrl("reward_parent");
            mRewardItem = mBehavior.GetCtrl("reward_item");
            mGainLab = mBehavior.GetLabel("gain_lab");

            mTargetLab = mBehavior.GetLabel("reward_back_lab");

            mExitBg = mBehavior.GetCtrl("exit_bg");
            mGainBtn = mBehavior.GetCtrl("gain_btn");
        }

        private void Init(int boxId)
        {
            mBoxId = boxId;
            UIEventListener.Get(mExitBg).onClick = OnExit;
            string titleFormat = LanguageManager.GetInstance().GetText("guild_donate_box_target_lab");
            int needScore = GuildManager.GetInstance().GetGuildActiveBoxById(boxId).GetScore();
            mTitleLab.text = string.Format(titleFormat, needScore);
            // The gain button is hidden and a fixed label is shown in its place; claiming is done
            // by GuildDonateActiveController.OnShowBox.
            mGainBtn.SetActive(false);
            mTargetLab.gameObject.SetActive(true);
            mTargetLab.text = LanguageManager.GetInstance().GetText("task_active_blank_label");

            RewardInfo info = GuildManager.GetInstance().GetGuildActiveBoxById(mBoxId).GetReward();

            // Each reward item is created from the mRewardItem template under mRewardParent; an
            // empty reward list leaves the grid empty.
            for (int i = 0; i < info.GetItems().Count; i++)
            {
                KnapsackItemController.Create(mRewardItem, mRewardParent, info.GetItems()[i], false, false);
            }

            mRewardParent.GetComponent<UIGrid>().Reposition();
            // The grid is repositioned before the template is hidden, and the template is hidden
            // so that only the created items remain visible.
            mRewardItem.SetActive(false);
        }

        private void OnExit(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
