/*
 * Shows the rewards of an activity box. Create spawns the panel, stores the confirm action and
 * sets the title. It then copies a hidden template row into the grid once per reward, showing the
 * reward's icon and count, and lays the grid out. Confirming ends the panel first and then runs
 * the action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The preview of an activity box: its title and the rewards in it. The confirm button closes
    /// it and runs the confirm callback, when there is one.
    /// </summary>
    public class DailyTaskActiveUIController
    {
        private const string PANEL_NAME = "DailyTaskActiveUIPanel";

        private LSharpBehavior mBehavior;
        private Action mConfirm;

        public DailyTaskActiveUIController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("confirm_btn")).onClick = OnConfirm;
        }

        public static DailyTaskActiveUIController Create(List<KnapsackItem> rewards, string title, Action confirm)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            DailyTaskActiveUIController ctrl = go.GetControllerObj<DailyTaskActiveUIController>();
            ctrl.mConfirm = confirm;
            ctrl.mBehavior.GetLabel("title_lab").text = title;
            UIGrid grid = ctrl.mBehavior.GetGrid("reward_grid");
            GameObject item = ctrl.mBehavior.GetCtrl("reward_item");
            // The template stays hidden so that only the copies show. Each copy is activated after
            // it is added, and an empty rewards list leaves the grid empty.
            item.SetActive(false);
            foreach (KnapsackItem reward in rewards)
            {
                GameObject obj = NGUITools.AddChild(grid.gameObject, item);
                obj.SetActive(true);
                obj.GetComponentInChildren<KnapsackIconView>().Refresh(reward.GetItemType());
                // The first label found in the copied row shows the reward's number.
                obj.GetComponentInChildren<UILabel>().text = reward.GetNum().ToString();
            }
            grid.Reposition();
            return ctrl;
        }

        private void OnConfirm(GameObject go)
        {
            // The panel is ended before the action is invoked, and a null action is skipped.
            mBehavior.GetComponent<UIComponent>().End();
            if (mConfirm != null)
            {
                mConfirm();
            }
        }
    }
}
