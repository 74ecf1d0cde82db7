/*
 * Create loads the panel and labels the escort type from rob_type_<currentType>. It then fills the
 * reward grid with one clone of the hidden template per reward item, each showing the item's icon
 * and count. Confirm closes the panel and asks RobManager to reload the rob map, with the given
 * RobController's ReFreshMap as the callback.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The window of an escort just started: the kind of escort drawn ("currentType") and its
    /// reward. Closing it loads the map again, so the new escort shows on it.
    /// </summary>
    public class RobStartController
    {
        private const string PANEL_NAME = "RobStartPanel";

        private LSharpBehavior mBehaviour;
        /// <summary>
        /// Set only by Create; OnConfirm needs it to pass the map refresh callback.
        /// </summary>
        private RobController mRobController;

        public RobStartController(LSharpBehavior behaviour)
        {
            mBehaviour = behaviour;
            UIEventListener.Get(mBehaviour.GetCtrl("confirm_btn")).onClick = OnConfirm;
        }

        public static RobStartController Create(JsonValue json, RobController robController)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            RobStartController ctrl = go.GetControllerObj<RobStartController>();
            ctrl.mRobController = robController;
            int type = json.Get("currentType").GetInt();
            ctrl.mBehaviour.GetLabel("type_lab").text = LanguageManager.GetInstance().GetText("rob_type_" + type);
            UIGrid grid = ctrl.mBehaviour.GetGrid("reward_grid");
            GameObject item = ctrl.mBehaviour.GetCtrl("reward_item");
            // The template stays hidden, and each reward gets an active clone of it.
            item.SetActive(false);
            foreach (KnapsackItem reward in RewardInfo.CreateRewardInfo(json.Get("rewardInfo")).GetItems())
            {
                GameObject obj = NGUITools.AddChild(grid.gameObject, item);
                obj.SetActive(true);
                obj.GetComponentInChildren<KnapsackIconView>().Refresh(reward.GetItemType());
                // The clone's first UILabel child receives the count.
                obj.GetComponentInChildren<UILabel>().text = reward.GetNum().ToString();
            }
            // Reposition runs once, after all clones exist, to lay them out.
            grid.Reposition();
            return ctrl;
        }

        private void OnConfirm(GameObject go)
        {
            // The panel is ended before the map request goes out, so the refreshed map is drawn
            // with this window gone.
            mBehaviour.GetComponent<UIComponent>().End();
            RobManager.GetInstance().SendLoadRobMapCommand(mRobController.ReFreshMap);
        }
    }
}
