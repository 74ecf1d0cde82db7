/*
 * Shows the end panel of a won hero-story battle. Create instantiates it, RefreshInfo fills the
 * reward grid and AddConfirmDele sets what runs on confirm.
 */
using System;
using UnityEngine;

namespace BattleUI
{
    /// <summary>
    /// The end panel of a won hero story battle: the rewards got, and the confirm button that
    /// leaves the battle.
    /// </summary>
    public class HeroStoryWinPanelController
    {
        private const string PANEL_NAME = "HeroStoryWinPanel";

        protected LSharpBehavior mBehavior;
        private UIGrid mRewardGrid;
        private GameObject mRewardItem;
        private Action mConfirmDele;

        public HeroStoryWinPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRewardGrid = mBehavior.GetGrid("reward_grid");
            mRewardItem = mBehavior.GetCtrl("reward_item");
            // The reward template is hidden so only its copies show.
            mRewardItem.SetActive(false);
            UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
        }

        public static HeroStoryWinPanelController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            return go.GetControllerObj<HeroStoryWinPanelController>();
        }

        /// <summary>
        /// Shows an icon and count per item the battle gave.
        /// </summary>
        public void RefreshInfo(JsonValue rewardJson)
        {
            // RewardInfo turns the reward JSON into the item list shown here.
            RewardInfo reward = new RewardInfo(rewardJson);
            foreach (KnapsackItem item in reward.GetItems())
            {
                // Rows are added to what the grid already holds; nothing is cleared first.
                GameObject go = NGUITools.AddChild(mRewardGrid.gameObject, mRewardItem);
                go.SetActive(true);
                go.GetComponentInChildren<KnapsackIconView>().Refresh(item.GetItemType());
                go.GetComponentInChildren<UILabel>().text = item.GetNum().ToString();
            }
            // Lays the rows out at once rather than on the next update.
            mRewardGrid.Reposition();
        }

        public void AddConfirmDele(Action dele)
        {
            // Replaces any earlier delegate.
            mConfirmDele = dele;
        }

        private void OnConfirm(GameObject go)
        {
            // The panel ends before the delegate runs; with none set, confirm only closes the
            // panel.
            mBehavior.GetComponent<UIComponent>().End();
            if (mConfirmDele != null)
            {
                mConfirmDele();
            }
        }
    }
}
