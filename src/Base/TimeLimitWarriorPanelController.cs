using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Panel of the time-limit warrior event (nav 10070), from TimeLimitWarriorManager's tables for
    /// the event running now: the rank rewards by range, the score boxes (taken or not) and the extra
    /// reward; its BPActIcon counts down to the event's end.
    /// </summary>
    public class TimeLimitWarriorPanelController
    {
        private LSharpBehavior mBehavior;

        public TimeLimitWarriorPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            TimeLimitWarriorManager manager = TimeLimitWarriorManager.GetInstance();
            GameObject rankItem = mBehavior.GetCtrl("rankItem");
            foreach (TimeLimitWarriorData data in manager.GetRewardData())
            {
                AddRow(rankItem, data.startValue + "-" + data.endValue, data.reward, false);
            }
            GameObject boxItem = mBehavior.GetCtrl("boxItem");
            List<int> scores = new List<int>(manager.GetBoxData().Keys);
            scores.Sort();
            foreach (int score in scores)
            {
                AddRow(boxItem, score.ToString(), manager.GetBoxData()[score].reward, manager.receivedBoxScore.Contains(score));
            }
            rankItem.SetActive(false);
            boxItem.SetActive(false);
            List<KnapsackItem> extra = manager.GetAdditionReward().GetItems();
            mBehavior.GetLabel("extraLabel").text = extra.Count > 0 ? OtherActContentBaseCtrl.GetItemText(extra[0]) : string.Empty;
            UIEventListener.Get(mBehavior.GetCtrl("closeBtn")).onClick = delegate(GameObject go) { mBehavior.GetComponent<UIComponent>().CloseImmediately(false); };
        }

        /// <summary>
        /// A copy of the row template beside it, with its key, its first reward and whether it is taken.
        /// </summary>
        private void AddRow(GameObject template, string key, RewardInfo reward, bool isReceived)
        {
            GameObject row = NGUITools.AddChild(template.transform.parent.gameObject, template);
            row.transform.Find("keyLabel").GetComponent<UILabel>().text = key;
            List<KnapsackItem> items = reward.GetItems();
            row.transform.Find("rewardLabel").GetComponent<UILabel>().text = items.Count > 0 ? OtherActContentBaseCtrl.GetItemText(items[0]) : string.Empty;
            row.transform.Find("receivedSprite").gameObject.SetActive(isReceived);
            template.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        }
    }
}
