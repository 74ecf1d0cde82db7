/*
 * Shows the guild log. GuildLogInfoController asks the server for entries newer than a saved time,
 * marks where a date label is needed, and hands the list to a UIEndlessList that builds rows from
 * a hidden template. GuildLogItemController fills each row's text, time and date, and its Refresh
 * refills a recycled row. Init must be called after Create, since the constructor only wires the
 * template and the empty-list message.
 */
using System;
using Base;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Base
{
	public class GuildLogInfoController {
		private const string GUI_PATH = "GuildLogPanel";
		private LSharpBehavior behavior_;
		private System.Collections.Generic.List<GuildLogInfo> myGuildLogInfo_ = new System.Collections.Generic.List<GuildLogInfo>();
		private UIEndlessList endlessList;
		private GameObject preBuildItem;
		private BJLanguageTextPair guildTitleLabel;
		private BJLanguageTextPair guildBottomLabel;
		/// <summary>
		/// Unix seconds. It starts from the saved updateLogTime, is sent as lastLogTime, and is
		/// then replaced by the current time before the reply is handled.
		/// </summary>
		private int lastGetGuildLogUnixTime_ = 0;
		private GameObject mNoLogObj;
		private int mDateTime = 0;
		private UILabel mNoApplyLab;
		
		public GuildLogInfoController(LSharpBehavior behavior) {
			behavior_ = behavior;	
			preBuildItem = behavior_.GetCtrl("GuildLogItem");
			preBuildItem.SetActive(false);
			
			mNoLogObj = behavior_.GetCtrl("no_Log_sprite_bg");
			mNoApplyLab = behavior_.GetLabel("no_apply_lab");
			mNoApplyLab.text = LanguageManager.GetInstance().GetText("no_apply_lab");
		}
		
		public static GuildLogInfoController Create() {
			GameObject source = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			return BaseBehavior.GetControllerObj<GuildLogInfoController>(source);
		}
		
		public void Init() {
			endlessList = behavior_.GetCtrl("guild_log_endlesslist").GetComponent<UIEndlessList>();
			guildTitleLabel = behavior_.GetTextPair("guild_log_title_label");

			guildTitleLabel.Refresh();
			
			SendGetMyGuildLogCommand();
		}
		
		private void OnGetMyGuildLogFinish() {
			if(myGuildLogInfo_.Count == 0) {
				// An empty list shows the marker flattened to zero height. NoLogList waits half a
				// second, then grows it to full height over 0.3 seconds.
				mNoLogObj.transform.localScale = new Vector3(1, 0, 1);
				behavior_.StartCoroutine(NoLogList());
			}
			
			int count = myGuildLogInfo_.Count;
			endlessList.Init(OnInitItem, count, preBuildItem);
		}
		
		private System.Collections.IEnumerator NoLogList() {
			mNoLogObj.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			var scale = mNoLogObj.transform.localScale;
			HOTween.To(mNoLogObj.transform, 0.3f, 
			           new TweenParms().Prop("localScale", new Vector3(scale.x, 1, scale.z))).Play();
		}
		
		private void OnInitItem(GameObject go, int realIndex) {
			// Rows run from the end of the list. With 5 entries, row 0 shows element 4 and row 4
			// shows element 0.
			GuildLogInfo logInfo = myGuildLogInfo_[myGuildLogInfo_.Count - 1 - realIndex];
			GuildLogItemController logItemController = BaseBehavior.GetControllerObj<GuildLogItemController>(go);
			
			logItemController.SetObjActive(false);
			// The top row always shows its date; other rows show it only when GetMyGuildLog
			// flagged the entry.
			if(realIndex == 0) {
				logItemController.SetObjActive(true);
			} else {
				logItemController.SetObjActive(logInfo.isShowDate);
			}
			
			logItemController.Refresh(logInfo);
		}
		
		public void SendGetMyGuildLogCommand() {
			
			JsonValue jsonValue = BJUtility.ReadJsonFromFile(GuildManager.GetInstance().GetGuildLogLocalDataPath());
			if(jsonValue != null && !jsonValue.IsNull()) {
				lastGetGuildLogUnixTime_ = jsonValue.Get("updateLogTime").GetInt();
			}
			
			GuildNetCommand cmd = new GuildNetCommand(behavior_, SocketCommand.GET_GUILD_LOG, GetMyGuildLog, GetLogFail);
			NetCommand netCommand = cmd.GetCommand();
			netCommand.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
			// The current time is read here but stored only after lastLogTime has been added. The
			// request therefore carries the previous value, while GetMyGuildLog receives the new
			// one.
			int currentUnixTime = (int)GameManager.GetInstance().GetCurrentTime();
			netCommand.AddField("lastLogTime", lastGetGuildLogUnixTime_);
			netCommand.AddField("count", GuildManager.GetInstance().GetGuildConfig().guildLogContentMaxCount);
			lastGetGuildLogUnixTime_ = currentUnixTime;
			cmd.SendCommand();
		}
		
		private void GetMyGuildLog(JsonValue json) {
			myGuildLogInfo_.Clear();
			myGuildLogInfo_ = GuildManager.GetInstance().GetGuildLog(json, lastGetGuildLogUnixTime_);
			
			int day = 0;
			// Compares only the day-of-month. When entry i falls on a different day from entry
			// i-1, entry i-1 is flagged. With days 5, 5, 4, entry 1 gets the flag, and after the
			// reversed display it is the first row shown for day 5.
			for(int i=0; i<myGuildLogInfo_.Count; ++i) {
				myGuildLogInfo_[i].SetIsShowDate(false);
				if(i == 0) {
					day = int.Parse(string.Format("{0:dd}", GuildLogItemController.ConvertIntDateTime(myGuildLogInfo_[i].createAt)));
				}
				if(day != int.Parse(string.Format("{0:dd}", GuildLogItemController.ConvertIntDateTime(myGuildLogInfo_[i].createAt)))) {
					myGuildLogInfo_[i-1].SetIsShowDate(true);
					day = int.Parse(string.Format("{0:dd}", GuildLogItemController.ConvertIntDateTime(myGuildLogInfo_[i].createAt)));
				}
			}
			
			OnGetMyGuildLogFinish();
		}
		
		private void GetLogFail(JsonValue json) {
			
		}
	}
	
	public class GuildLogItemController {
		LSharpBehavior behavior_;
		BJLanguageTextPair infoLabel;
		BJLanguageTextPair timeLabel;
		UILabel mDateTimeLab;
		
		public GuildLogItemController(LSharpBehavior behavior) {
			behavior_ = behavior;
			infoLabel = behavior_.GetTextPair("guild_logItemInfo_label");
			timeLabel = behavior_.GetTextPair("guild_logItemTime_label");
			mDateTimeLab = behavior_.GetLabel("guild_logItemDateTime_label");
		}
		
		/// <summary>
		/// Clones the template under parent, activates the clone and fills it at once. The endless
		/// list instead fills rows through Refresh.
		/// </summary>
		public static GuildLogItemController Create(GameObject parent, GameObject preBuildItem, GuildLogInfo logInfo) {
			GameObject source = NGUITools.AddChild(parent, preBuildItem);
			source.SetActive(true);
			
			GuildLogItemController controller = BaseBehavior.GetControllerObj<GuildLogItemController>(source);
			
			controller.Init(logInfo);
			
			return controller;
		}
		
		private void Init(GuildLogInfo logInfo) {
			
			infoLabel.key = logInfo.GetLanguageKeyFromType();

			infoLabel.Refresh(logInfo.Args.ToArray());
			// The date is formatted as month-day and the time as 24-hour hour:minute, both from
			// the same local conversion of createAt.
			string date_time = string.Format("{0:MM-dd}", ConvertIntDateTime(logInfo.createAt));
			string time = string.Format("{0:HH:mm}", ConvertIntDateTime(logInfo.createAt));
			infoLabel.label.text = infoLabel.label.text;
			timeLabel.label.text = time.ToString();
			mDateTimeLab.text = date_time;
		}
		
		/// <summary>
		/// Only the date label is toggled; the info and time labels stay visible.
		/// </summary>
		public void SetObjActive(bool dateTime) {
			mDateTimeLab.gameObject.SetActive(dateTime);
		}
		
		public static DateTime ConvertIntDateTime(Double d) {
			DateTime time = DateTime.MinValue;
			// The epoch is treated as UTC and moved to local time before the seconds are added. In
			// UTC+8, d = 0 gives 1970-01-01 08:00.
			time = new DateTime(1970, 1, 1, 0, 0, 0).ToLocalTime().AddSeconds(d); //将传入的秒数转化成本地时间
			return time;
		}
		
		public void Refresh(GuildLogInfo logInfo) {
			Init(logInfo);
		}
		
		public UILabel lastTimeLabel {
			get {
				return timeLabel.label;
			}
		}
		
		public UILabel logInfoLabel {
			get {
				return infoLabel.label;
			}
		}
	}

}
