/*
 * Create loads the prefab, takes the controller and calls this class's own Init. Init writes one
 * row per event, with the event's name on the first line and its time window below. The base
 * constructor only binds the widgets here: no event data, timer or claim handlers are set, and
 * every receive button is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Content of the discount group tab: one row per discount event, its name and time window.
    /// </summary>
    public class ActivityDisountTypeControl : ActivityBaseContentController
    {
        public ActivityDisountTypeControl(LSharpBehavior behavior) : base(behavior)
        {
        }

        public static ActivityDisountTypeControl Create(List<ActivityEventData> dataList, GameObject parent, string guiPath)
        {
            GameObject go = NGUITools.AddChild(parent, AssetBundleLoad.Instance.LoadObject<GameObject>(guiPath, ".prefab"));
            ActivityDisountTypeControl ctrl = BaseBehavior.GetControllerObj<ActivityDisountTypeControl>(go);
            ctrl.Init(dataList);
            return ctrl;
        }

        private void Init(List<ActivityEventData> dataList)
        {
            // The shared time label is blanked because each row carries its own window.
            mTimeLabel.text = string.Empty;
            foreach (ActivityEventData data in dataList)
            {
                GameObject row = NGUITools.AddChild(mGrid.gameObject, mItemPre);
                row.SetActive(true);
                row.transform.Find("targetLabel").GetComponent<UILabel>().text = data.eventName + "\n" + GetTimeRangeStr(data);
                row.transform.Find("receiveBtn").gameObject.SetActive(false);
            }
            mGrid.repositionNow = true;
        }
    }
}
