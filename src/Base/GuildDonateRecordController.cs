/*
 * Shows today's donation records for the guild. Create instantiates the panel, and the
 * controller's constructor finds the exit widgets, the record parent and the row template. Init
 * sets the title, stores the log list and a reference time, then calls ShowLog. ShowLog walks the
 * list from its end, skips entries that are not donations and stops at the first donation from a
 * different calendar date. It clones one row per kept entry, then hides the template and
 * repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.UI;

namespace Base
{
    public class GuildDonateRecordController
    {
        private const string PANEL_NAME = "GuildDonateRecordPanel";
        
        private LSharpBehavior mBehavior;

        private GameObject mExitBg;
        private GameObject mExitBtn;
        private GameObject mRecordParent;
        private GameObject mRecordItem;
        private UILabel mTitleLab;

		private List<GuildLogInfo> mMyGuildLogInfo = new List<GuildLogInfo>();
		/// <summary>
		/// Seconds value whose calendar date decides which donation logs count as the same day.
		/// </summary>
		private int mLastGetGuildLogUnixTime;
        
        public GuildDonateRecordController(LSharpBehavior behavior)
        {
            mBehavior = behavior;

            InitModol();
        }

        public static GuildDonateRecordController Create(List<GuildLogInfo> guildLogInfo,int nowTime)
        {
            GameObject obj = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            GuildDonateRecordController ctrl = BaseBehavior.GetControllerObj<GuildDonateRecordController>(obj);
            	
            ctrl.Init(guildLogInfo,nowTime);
            return ctrl;
        }

        private void InitModol()
        {
            mExitBg = mBehavior.GetCtrl("exit_bg");
            mExitBtn = mBehavior.GetCtrl("exit_btn");
            // The background and the button both close the panel.
            UIEventListener.Get(mExitBg).onClick = OnExit;
            UIEventListener.Get(mExitBtn).onClick = OnExit;
            mRecordParent = mBehavior.GetCtrl("record_parent");
            mRecordItem = mBehavior.GetCtrl("record_item");
            mTitleLab = mBehavior.GetLabel("record_title_lab");
        }

		private void Init(List<GuildLogInfo> guildLogInfo,int nowTime)
        {
            mTitleLab.text = LanguageManager.GetInstance().GetText("guild_donate_record_title");
			mMyGuildLogInfo = guildLogInfo;
			mLastGetGuildLogUnixTime = nowTime;
			ShowLog ();
        }

		private void ShowLog()
		{
			// Walking backward assumes the newest entries sit at the end, so the loop can stop at
			// the first older one.
			for(int i = mMyGuildLogInfo.Count - 1;i >= 0;i--)
			{
				if(mMyGuildLogInfo[i].logType != GuildLogType.GUILD_LOG_DEVOTE)
					continue;
                
				// "{0:d}" formats only the date, so time of day is ignored; a 09:00 and a 21:00
				// entry on one day compare equal.
				string createTime = string.Format("{0:d}",BJUtility.ToDataTimeSec(mMyGuildLogInfo[i].createAt));
				string lastGetTime = string.Format("{0:d}",BJUtility.ToDataTimeSec(mLastGetGuildLogUnixTime));
				// break rather than continue: no earlier entry is checked once a donation from
				// another day is met.
				if(lastGetTime != createTime)
					break;

				GameObject obj = NGUITools.AddChild(mRecordParent, mRecordItem);
				obj.gameObject.transform.Find("record_name_lab").gameObject.GetComponent<UILabel>().text = mMyGuildLogInfo[i].name;
				// The line text comes from a language key ending in the entry's DevoteId.
				string line = LanguageManager.GetInstance().GetText("guild_donate_record_item_lab_" + mMyGuildLogInfo[i].DevoteId.ToString());
				obj.gameObject.transform.Find("record_active_lab").gameObject.GetComponent<UILabel>().text = line;
			}

			// The template is hidden only after cloning, so the clones stay visible while the
			// template leaves the grid.
			mRecordItem.SetActive(false);

			// The grid is repositioned after all rows are added so they are laid out in order.
			mRecordParent.GetComponent<UIGrid>().Reposition();
		}

        //关闭
        void OnExit(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
