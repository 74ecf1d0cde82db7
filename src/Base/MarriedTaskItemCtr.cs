/*
 * Backs one marriage task row. Init finds the name label, progress label and go button among the
 * row's direct children by name. Refresh writes the localized name and "(current/target)"
 * progress, and isComplete compares the same two numbers. Progress comes from DailyTaskManager's
 * daily task info and the target from its marriage task map, both looked up by mTaskId.
 */
using UnityEngine;
using Base;
using com.alderio.NethodUtility;

namespace Base
{
	public class MarriedTaskItemCtr
	{
		/// <summary>
		/// Must be set before Refresh or isComplete, both of which index the marriage task map with
		/// it.
		/// </summary>
		public int mTaskId;

		public GameObject mGoBtn;
		public UILabel mTaskName;
		public UILabel mTaskVal;


		public void Init(GameObject item)
		{
			// Only direct children are searched; a child that is not found leaves its field null.
			for (int i = 0; i < item.transform.childCount; i++)
			{
				if (item.transform.GetChild(i).name == "task_name")
				{
					mTaskName = item.transform.GetChild(i).GetComponent<UILabel>();
				} 
				else if (item.transform.GetChild(i).name == "taskVale")
				{
					mTaskVal = item.transform.GetChild(i).GetComponent<UILabel>();
				}
				else if (item.transform.GetChild(i).name == "goToBtn")
				{
					mGoBtn = item.transform.GetChild(i).gameObject;
				}
			}
			// The click handler is attached only when a goToBtn child exists.
			if (mGoBtn)
			{
				UIEventListener.Get(mGoBtn).onClick = OnClick;
			}
		}

		public void Refresh()
		{
			mTaskName.text = LanguageManager.GetInstance().GetText("married_task_item_name_" + mTaskId);
			// For example, progress 2 against target 5 shows "(2/5)".
			mTaskVal.text = 
					string.Format("({0}/{1})", DailyTaskManager.GetInstance().GetDailyTaskInfo(mTaskId).GetDtv(), 
					DailyTaskManager.GetInstance().GetMarriageTaskMap()[mTaskId].GetTargetValue());
		}

		public bool isComplete()
		{
			// Complete once progress reaches or passes the target: both 5 of 5 and 6 of 5 count.
			return DailyTaskManager.GetInstance().GetDailyTaskInfo(mTaskId).GetDtv()
			       >= DailyTaskManager.GetInstance().GetMarriageTaskMap()[mTaskId].GetTargetValue();
		}

		public void OnClick(GameObject go)
		{
			// Ids 501 and 502 open the partner's zone panel and 503 opens NightmareCtrl; any other
			// id does nothing.
			switch (mTaskId)
			{
				case 501:
				case 502:
					MainZonePanelCtr.Create(MarriageManager.GetInstance().mCouple.ToString());
					break;
				case 503:
					NightmareCtrl.Create();
					break;

				default:
					break;
			}
			
		}
	}
}
