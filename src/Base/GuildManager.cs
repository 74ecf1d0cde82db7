/*
 * Keeps the client's guild state in one shared instance: it loads guild config tables, asks the
 * server for guild, applicant, task, skill, stronghold and guild-war data, caches the replies in
 * fields, and tells the UI about changes through EventNotificationCenter broadcasts and callbacks.
 * When a "fetch_player_info" event arrives, LoadNetInfo reloads every config table first and only
 * then requests the guild details, because the request path reads GuildConfig. Each server reply
 * handler rebuilds its own cache and then runs any one-shot callback waiting on it. Occupy battle
 * logs, guild logs and stronghold invade records are stored locally under keys built from the
 * player id, and for the last two also the guild id. Clear undoes Init and drops all cached data
 * and config.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

using Base;
using SystemDelegate;
using Game;
using Net;

namespace Base {
	/// <summary>
	/// Only the most recently constructed instance is reachable through GetInstance and receives
	/// the listeners added in the constructor.
	/// </summary>
	public class GuildManager : IBaseManager {
		/// <summary>
		/// Names of config tables passed to BJUtility.LoadJsonConfig or
		/// DorberioDataManager.LoadConfig by the Load...Config methods below.
		/// </summary>
		protected const string GUILD_TASK_CONFIG_PATH = "GameConfigSocietyDailyTask";

		protected const string GUILD_SKILL_LEVEL_CONFIG_PATH = "GameConfigSocietySkillLevel";

		protected const string GUILD_SKILL_UPPER_CONFIG_PATH = "GameConfigSocietySkillUpperLevel";

		protected const string GUILD_SKILL_FIVE_CONFIG_PATH = "GameConfigSocietySkill";

		protected const string GUILD_LAND_OCCUPY_CONFIG_PATH = "GameConfigLandOccupy";
		/// <summary>
		/// Built lazily from the member list by GetGuildCityDefMemOrderByFightCapacity; emptying it
		/// makes the next call rebuild it, and ClearAllData sets it to null.
		/// </summary>
		protected List<GuildCityDefenceMemberInfo> mGuildCityDefMemOrderByFightCapacity;
		/// <summary>
		/// Created lazily by GetGuildMemberMappedCity and set back to null by
		/// ResetGuildMemberMappedCity, so callers must fetch it again after a reset rather than
		/// keep the old reference.
		/// </summary>
		protected Dictionary<string, GuildCityItemController> mMemberMappedCity;
		/// <summary>
		/// Guild fight counters changed only through the Change... methods, either by adding a
		/// delta or by overwriting. ClearAllData zeroes both.
		/// </summary>
		protected int mGuildFightCanAttackCounts;
		protected int mGuildFightTotalBadgeNums;

		public const string EVENT_CREATE_GUILD_SUCCESS = "event_create_guild_success";
		public const string EVENT_ALREADY_JOIN_GUILD = "event_already_join_guild";
		public const string EVENT_SEND_APPLY_GUILD_SUCCESS = "event_send_apply_guild_success";
		public const string EVENT_SEND_CANCEL_APPLY_GUILD_SUCCESS = "evnet_send_cancel_apply_guild_success";
		public const string EVENT_REFRESH_BULLETIN = "event_refresh_bulletin";
		public const string EVENT_GUILDFIGHT_REFRESH_ATTACKBADGENUMS = "event_guildfight_refresh_attackbadgenums";
		public const string EVENT_GUILDMAINUI_CLOSE = "event_guildmainui_close";

		/// <summary>
		/// Used twice: as the prefix of the local storage key for occupy logs, and as the name of
		/// the per-chapter report array inside each stored record.
		/// </summary>
		public const string OCCUPY_LOGS = "occupyLogs";

		protected bool mIsAddCreateUIEvent = false; // 是否添加过创建界面的监听
		/// <summary>
		/// Set only by OnGetGuildInfoSuccess from whether the reply carries societyDetailInfo.
		/// HasGuild instead checks mGuildId, so the two can disagree until a guild info reply
		/// arrives.
		/// </summary>
		private bool isInGuild = false;
		/// <summary>
		/// The task and applicant flags are ORed together by OnSetGuildRequestTip into a single UI
		/// notification.
		/// </summary>
		private bool mGuildTaskTip = false; //红点
		private bool mGuildApplyTip = false;
		/// <summary>
		/// Replaced in full by each applicant-list reply; GetApplicantList hands out this same list
		/// object.
		/// </summary>
		private List<GuildApplicantInfo> mApplicants = new List<GuildApplicantInfo>();
		/// <summary>
		/// One-shot callback run, then cleared, by OnGetListSuccess.
		/// </summary>
		private SystemDelegate.VoidDelegate mApplicantsOk;

		protected const string GUILD_DONATE_CONFIG_FILENAME = "GameConfigSocietyDevote";
		protected const string GUILD_LEVEL_CONFIG_FILENAME = "GameConfigSocietyLevel";
		protected const string GUILD_DARKHIT_CONFIG_FILENAME = "GameConfigSocietyDarkInvasion";
		protected const string GUILD_ACTIVE_REWARD_PATH = "GameConfigSocietyDevoteTreasure";
		//保卫据点
		protected const string GUILD_POINT_INFO_FILENAME = "GameConfigSocietyStrongHold";
		//工会战
		protected const string GUILD_BATTLE_REWARD = "GameConfigSocietyBattleReward";
		protected const string GUILD_BATTLE_BUFF = "GameConfigSocietyBattleCommand";
		protected const string GUILD_BATTLE_SPACE = "GameConfigSocietyBattleSpace";
		

		/// <summary>
		/// Link keyword registered with ChatManager once all managers have finished init, and
		/// removed in Clear.
		/// </summary>
		protected readonly string GUILD_OPEN_LOCKDEMON_KEY = "OpenLockDemonUI";

		protected const string GUILD_WAR_FORT_CONFIG_PATH = "GameConfigSocietyBattleFort";

		/// <summary>
		/// Passed to every GuildNetCommand this class creates.
		/// </summary>
		protected LSharpBehavior mBehavior;
		protected string mGuildId;
		protected GuildInfo mGuildInfo;
		protected GuildConfig mGuildConfig;
		protected GuildDonateInfo[] mGuildDonateInfoes;
		protected GuildLevelConfig[] mGuildLevelConfigs;
		/// <summary>
		/// Same GuildLevelConfig objects as mGuildLevelConfigs, indexed by each config's own level.
		/// </summary>
		protected Dictionary<int, GuildLevelConfig> mGuildLevelConfigsDic = new Dictionary<int, GuildLevelConfig>();
		/// <summary>
		/// Filled as a side effect of GuildLevelConfig.RefreshMinOpenLevle while level configs
		/// load; read through GetMinOpenLevel.
		/// </summary>
		protected System.Collections.Hashtable mOpenSubModuleLevel = new System.Collections.Hashtable();
		/// <summary>
		/// The refresh callback is multicast and stays until removed; the Once callback holds a
		/// single delegate that CallCompleteInfoFunc clears after running it.
		/// </summary>
		protected SystemDelegate.VoidDelegate mRefreshGuildInfCallback = null;
		protected SystemDelegate.VoidDelegate mRefreshGuildInfoOnceFunc = null;
		/// <summary>
		/// One-shot callback for the daily task reply, kept until a reply with task data arrives.
		/// </summary>
		private SystemDelegate.VoidDelegate funOk;

		Dictionary<int, GuildLandOccupyConfig> mAllLandOccupyMap = new Dictionary<int, GuildLandOccupyConfig>();

		Dictionary<int, GuildDonateTreasure> mGuildActiveBoxMap = new Dictionary<int, GuildDonateTreasure>();
		/// <summary>
		/// Used as a set: each received treasure box id maps to itself.
		/// </summary>
		Dictionary<int, int> mReciveGuildActiveBoxMap = new Dictionary<int, int>();

		Dictionary<int, GuildPointInfoConfig> mGuildPointInfoMap = new Dictionary<int, GuildPointInfoConfig>();

		Dictionary<int, GuildTaskConfig> mAllGuildTaskConfig = new Dictionary<int, GuildTaskConfig>();
		Dictionary<int, GuildTaskInfo> mGuildTaskInfo = new Dictionary<int, GuildTaskInfo>();
		/// <summary>
		/// Task ids whose progress reached the target but whose reward is not yet received; rebuilt
		/// by OnCanGetRewardDate.
		/// </summary>
		List<int> mCanGetRewardDate = new List<int>();
		/// <summary>
		/// Task ids whose reward has been received, as sent in societyReceivedInfo.
		/// </summary>
		List<int> mCompleteRewardDate = new List<int>();

		/// <summary>
		/// Keyed by skill id * 1000 + level; for example id 12 at level 5 is stored under 12005.
		/// </summary>
		Dictionary<int, GuildSkillConfig> mAllGuildSkillLevelConfig = new Dictionary<int, GuildSkillConfig>();
		/// <summary>
		/// Number of config rows per skill id, counted while skill level config loads.
		/// </summary>
		Dictionary<int, int> mAllGuildSkillLevelIdCountConfig = new Dictionary<int, int>();
		/// <summary>
		/// Keyed by skill id * 1000 + max level, the same scheme as the level table.
		/// </summary>
		Dictionary<int, GuildSkillUpConfig> mAllGuildSkillUpConfig = new Dictionary<int, GuildSkillUpConfig>();
		Dictionary<int, GuildSkillFiveConfig> mAllGuildSkillFiveConfig = new Dictionary<int, GuildSkillFiveConfig>();
		/// <summary>
		/// Member and society skill states from the last 23349 reply, keyed by skill id.
		/// </summary>
		Dictionary<int, GuildSkillInfo> mGuildSkillMemberInfo = new Dictionary<int, GuildSkillInfo>();
		Dictionary<int, GuildSkillInfo> mGuildSkillSocietyInfo = new Dictionary<int, GuildSkillInfo>();
		private bool isTipSkill ;

		//工会战资料
		List<GuildBattleRewardConfig> mGuildBattleRankReward = new List<GuildBattleRewardConfig>();
		/// <summary>
		/// Type 1 reward rows keyed by targetVal; type 2 rows go into the rank reward list above.
		/// </summary>
		Dictionary<int, GuildBattleRewardConfig> mGuildBattleBoxReward = new Dictionary<int, GuildBattleRewardConfig>();
		/// <summary>
		/// Buff configs grouped first by effectType and then by level.
		/// </summary>
		Dictionary<int, Dictionary<int, GuildBattleBuffConfig>> mGuildBuffConfigs = new Dictionary<int, Dictionary<int, GuildBattleBuffConfig>>();
		List<GuildBattleSpaceConfig> mGuildBattleSpace = new List<GuildBattleSpaceConfig>();
		List<int> mGuildBattleBoxRecived = new List<int>();
		int mGuildBattleActMaterial = 0;
		int mGuildBattleActScore = 0;
		/// <summary>
		/// Largest box targetVal plus 50, computed in LoadGuildBattleConfig.
		/// </summary>
		int mGuildBattleActScoreMax = 0;
		int mGuildActiveScore = 0;
		int mGuildActiveScoreMax = 0;
		int mGuildDonateCount = 0;
		int mInvadeCountMax = 0;
		int mHelpCountMax = 0;
		int mFreeSeekCountMax = 0;
		int mProtectTime = 0;
		/// <summary>
		/// Cost tables from global config; GetIntValueFormArray clamps any index past the end to
		/// the last entry.
		/// </summary>
		int[] mInvadeImmediatelyCosts;
		int[] mRecerveImmediatelyCosts;
		int[] mPaySeekCosts;
		int mRemainInvadeCount;
		int mRemainHelpCount;
		int mInvadeImmediatelyCount;
		int mRecerveImmedaitelyCount;
		int[] mInvadeTeam;
		int mInvadeTeamCombat;
		int mRecoverTeamCombat;
		int mTodayReliveCount;
		int[] mRecoverTeam;
		string mGpId=string.Empty;
		public  int ReliveCount { get; set; }
		public  int ReliveAllCount{get;set;}
		/// <summary>
		/// Created on first access through the playerHpRemain property.
		/// </summary>
		Dictionary<int, float> mPlayerHpRemain;
		JsonValue mInvadeHp;
		JsonValue mPointBattleRecordJsons;
		bool mIsToEnterPoint = false;
		List<int> mPointGarrisonList=new List<int>();
		int mOccupyResult;
		int mOccupyBattleIndex;
		JsonValue mOccupyBattleJsons;

		int mGuildApplyLimitType;
		int mGuildApplyLimitPower;

		public SocietyBattleParam battleParm;

		Dictionary<int, GuildWarFortInfo> guildWarFortDic_ = new Dictionary<int, GuildWarFortInfo>();
		/// <summary>
		/// Ratio of current hp to max hp per character id, refilled by SetTeams.
		/// </summary>
		public Dictionary<int, float> GuildWarPlayerHpRemain = new Dictionary<int, float> ();
        // 据点队伍只有首都会有，相对坐标
        public List<GuildBattleFortTeamInfo> mBattleForts = new List<GuildBattleFortTeamInfo> ();
		public Dictionary<int, WarSocietyInfo> societys_ = new Dictionary<int, WarSocietyInfo> ();

		public Dictionary<int,  int> buffLevel = new Dictionary<int, int>();

		protected static GuildManager sInstance = null;

		/// <summary>
		/// The previous instance's listeners are removed before this one adds its own, so events
		/// registered in AddListener reach only the newest instance.
		/// </summary>
		public  GuildManager(LSharpBehavior behavior) {
			mBehavior = behavior;
			if (sInstance != null) {
				sInstance.RemoveListener ();
			}
			sInstance = this;
			AddListener ();
		}

		public static GuildManager GetInstance() {
			return sInstance;
		}

		/// <summary>
		/// Reloads all stored logs from storage on every call, so it reflects the latest
		/// SaveOccupyLogs; returns null when no record exists for the chapter.
		/// </summary>
		public LandOccupyInfo GetOccupyLogs(int chapterId)
		{
			LoadOccupyLogs();
			if (!logs.ContainsKey(chapterId)) {
				return null;
			}
			return logs[chapterId];
		}

		/// <summary>
		/// Rebuilt from storage by each LoadOccupyLogs call.
		/// </summary>
		Dictionary<int, LandOccupyInfo> logs;
		//依据chapterId获取对应的战斗记录
		public void LoadOccupyLogs() {
			// The dictionary is replaced before the null check, so a missing stored log leaves it
			// empty rather than holding older entries.
			logs = new Dictionary<int, LandOccupyInfo>();
			string key = OCCUPY_LOGS + PlayerInfo.GetInstance().GetGpId();
			JsonValue json = BJUtility.LoadBattleLog(key);
			if (JsonUtility.IsNull(json)) {
				return;
			}
			for (int i = 0; i < json.Get(LOGS_ROOT).GetLength(); i++) {
				int id = json.Get(LOGS_ROOT).Get(i).Get("chapterId").GetInt();
				LandOccupyInfo info = new LandOccupyInfo(json.Get(LOGS_ROOT).Get(i), id, false);
				// A later record with the same chapterId overwrites an earlier one.
				logs[id] = info;
			}
		}

		public string GetGuildId() {
			return mGuildId;
		}


		/// <summary>
		/// Name of the root array in the stored occupy-log JSON; each element holds tc, chapterId
		/// and the report array.
		/// </summary>
		private const string LOGS_ROOT = "Rot";
		/// <summary>
		/// Merges new reports for one chapter into the stored log. For a matching chapter, every
		/// new report goes first, then old ones are appended until the array holds 20, and tc
		/// becomes lastTime. Other chapters keep up to 20 old reports and their own tc. If the
		/// chapter is missing, a record with at most 20 new reports is added. Example: 15 stored
		/// reports plus 8 new gives 8 new followed by 12 old. With 25 new reports, all 25 are kept
		/// and no old ones are.
		/// </summary>
		public void SaveOccupyLogs(JsonValue logsJson, long lastTime, int chapterId)
		{
			string key = OCCUPY_LOGS + PlayerInfo.GetInstance().GetGpId();
			JsonValue logJson = BJUtility.LoadBattleLog(key);
			BJUtility.RemoveBattleLog(key);
			JsonValue newJson, summay;
			JsonValue newLogReport = new JsonValue();
			newJson = new JsonValue();
			summay = JsonValue.Array();
			// When nothing is stored yet, the new reports become the only record, with no cap on
			// their count.
			if (logJson != null) {
				bool isFind = false;
				for (int i = 0; i < logJson.Get(LOGS_ROOT).GetLength(); i++) {
					newLogReport = new JsonValue();
					JsonValue curReportArray = JsonValue.Array();
					JsonValue report = logJson.Get(LOGS_ROOT).Get(i);

					if (report.Get("chapterId").GetInt() == chapterId) {
						isFind = true;

						for (int j = 0; j < logsJson.GetLength(); j++) {
							JsonValue curReport = logsJson.Get(j);
							curReportArray.Add(curReport);
						}
					}
					for (int j = 0; j < report.Get(OCCUPY_LOGS).GetLength(); j++) {
						if (curReportArray.GetLength() >= 20) {
							break;
						}
						JsonValue curReport = report.Get(OCCUPY_LOGS).Get(j);
						curReportArray.Add(curReport);
					}
					if (report.Get("chapterId").GetInt() == chapterId)
					{
						newLogReport.Add("tc", lastTime);
					}
					else
					{
						newLogReport.Add("tc", report.Get("tc").GetLong());
					}
					
					newLogReport.Add("chapterId", report.Get("chapterId").GetInt());
					newLogReport.Add(OCCUPY_LOGS, curReportArray);
					summay.Add(newLogReport);
				}
				//若沒有战斗記錄
				if (!isFind) {
					newLogReport = new JsonValue();
					JsonValue curReportArray = JsonValue.Array();
					for (int i = 0; i < logsJson.GetLength(); i++) {
						if (curReportArray.GetLength() >= 20) {
							break;
						}
						JsonValue curReport = logsJson.Get(i);
						curReportArray.Add(curReport);
					}
					newLogReport.Add("tc", lastTime);
					newLogReport.Add("chapterId", chapterId);
					newLogReport.Add(OCCUPY_LOGS, curReportArray);
					summay.Add(newLogReport);
				}
				newJson.Add(LOGS_ROOT, summay);
			}
			else
			{
				newLogReport = new JsonValue();
				JsonValue curReportArray = JsonValue.Array();

				for (int j = 0; j < logsJson.GetLength(); j++) {
					JsonValue curReport = logsJson.Get(j);
					curReportArray.Add(curReport);
				}
				newLogReport.Add("tc", lastTime);
				newLogReport.Add("chapterId", chapterId);
				newLogReport.Add(OCCUPY_LOGS, curReportArray);
				summay.Add(newLogReport);

				newJson.Add(LOGS_ROOT, summay);
			}

			// Keeps the save time of the latest occupy log in memory.
			mLastTime = lastTime;

			BJUtility.RemoveBattleLog(key);
			// The key is removed before the merged result is written, so the stored value is
			// replaced rather than combined.
			BJUtility.SaveBattleLog(key, newJson);
		}

		/// <summary>
		/// Requests guild info only when the hero level reaches baseLevelOfEnterGuild and returns
		/// whether it sent the request. GetGuildConfig must already be loaded by LoadGuildConfig.
		/// </summary>
		public bool LoadGuidInfo() {
			if (HeroManager.GetInstance().GetHeroInfo().GetLevel() >= GetGuildConfig().baseLevelOfEnterGuild) {
				GetGuildInfoFromServer (false);
				return true;
			}
			return false;
		}

		public long mLastTime;

		/// <summary>
		/// Turns seconds since last online into label text and style. minute = sc / 60: up to 2
		/// minutes shows the online text in green with an outline; 3 to 60 minutes shows the hour
		/// text with 0; above 60 it uses hours, above 24 hours days, and above 30 days months.
		/// Example: sc = 90000 gives 1500 minutes, 25 hours, so the day text with 1. Exactly 1440
		/// minutes stays at 24 hours. A negative sc clears the label.
		/// </summary>
		public void GetLastUpTime(int sc, UILabel label, bool sizeChange = false) {
			if (sc < 0) {
				label.text = string.Empty;
				return;
			}
			int minute = sc / 60;
			int hour = 0;
			int day = 0;
		
			if (minute <= 2) {
				label.text = LanguageManager.GetInstance ().GetText ("guild_member_online");
				label.bitmapFont = AssetBundleLoad.Instance.LoadObject<UIFont>("numberFont", ".prefab");
				label.color = new Color32 (42, 192, 116, 255);
				label.effectStyle = UILabel.Effect.Outline;
				label.effectColor = Color.black;
				// Font size is set only when requested: 28 for online and 25 otherwise.
				if (sizeChange) {
					label.fontSize = 28;
				}
				return;
			}
			else if (minute > 60) {
				hour = minute / 60;
				if (hour > 24) {
					day = hour / 24;
					if (day > 30) {
						int month = day / 30;
						label.text = string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_month"), month);
					}
					else {
						label.text = string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_day"), day);
					}
				}
				else {
					label.text = string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_hour"), hour);
				}
			}
			else {
				label.text = string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_hour"), 0);
			}
			label.color = new Color32 (132, 130, 149, 255);
			label.effectStyle = UILabel.Effect.None;
			label.bitmapFont = AssetBundleLoad.Instance.LoadObject<UIFont>("normalFont", ".prefab");
			if (sizeChange) {
				label.fontSize = 25;
			}
		}

		/// <summary>
		/// Same thresholds as the label overload, but it returns a string; the online text is
		/// wrapped in an NGUI color tag instead of restyling a label.
		/// </summary>
		public string GetLastUpTime(int sc) {
			if (sc < 0) {
				return string.Empty;
			}
			int minute = sc / 60;
			int hour = 0;
			int day = 0;

			if (minute <= 2) {
				return "[20E990]" + LanguageManager.GetInstance ().GetText ("guild_member_online") + "[-]";
			}
			else if (minute > 60) {
				hour = minute / 60;
				if (hour > 24) {
					day = hour / 24;
					if (day > 30) {
						int month = day / 30;
						return string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_month"), month);
					}
					else {
						return string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_day"), day);
					}
				}
				else {
					return string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_hour"), hour);
				}
			}
			else {
				return string.Format (LanguageManager.GetInstance ().GetText ("from_last_update_time_hour"), 0);
			}
		}

		protected void OnAllManagerInitComplete() {
			ChatManager.GetInstance().RegisterLinkWordMapHandler(GUILD_OPEN_LOCKDEMON_KEY, OpenLockDemonUi);
		}

		/// <summary>
		/// Coroutine run by the manager start-up; it registers for player info and yields once so
		/// the caller can step through it.
		/// </summary>
		public IEnumerator Init() {
			MonitorManager.GetInstance().Add (this);
			EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", LoadNetInfo);
			
			yield return 0;
		}

		/// <summary>
		/// Reverses Init and the chat link registration, drops the persistent refresh callbacks,
		/// then clears cached data before config. ClearAllData zeroes mGuildBattleActScoreMax,
		/// which lets a later LoadGuildBattleConfig recompute it from scratch.
		/// </summary>
		public void Clear() {
			MonitorManager.GetInstance().Remove (this);
			EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", LoadNetInfo);
			mRefreshGuildInfCallback = null;
			ChatManager.GetInstance().RemoveLinkWordMapHandler(GUILD_OPEN_LOCKDEMON_KEY);
			ClearAllData();
			ClearAllConfig ();
		}
			
		/// <summary>
		/// Runs on each player info fetch. Config loads first because LoadGuidInfo reads
		/// GuildConfig. Guild info is requested only when a society id is present and none is
		/// loaded yet.
		/// </summary>
		protected void LoadNetInfo(JsonValue json) {
			LoadGuildConfig();

			mGuildId = JsonUtility.GetString(json, "societyId", string.Empty);
			if (!string.IsNullOrEmpty(mGuildId) && !HasLoadGuild()) {
				LoadGuidInfo();
			}

			// Donation count and received treasure box ids come from player info, not from the
			// guild info reply.
			mGuildDonateCount=json.Get("societyDevoteAvailableCount").GetInt();
			mReciveGuildActiveBoxMap.Clear();

			JsonValue treasureId = json.Get("societyTreasureFetchInfo");
			// Rebuilt from scratch after the Clear above; repeated ids are ignored.
			for(int i=0;i<treasureId.GetLength();++i){
				if(!mReciveGuildActiveBoxMap.ContainsKey(treasureId.Get(i).GetInt())){
					mReciveGuildActiveBoxMap[treasureId.Get(i).GetInt()]=treasureId.Get(i).GetInt();
				}
			}
		}

		protected void AddListener() {
			EventNotificationCenter.GetInstance().AddListener("Manager_All_Init_Complete", OnAllManagerInitComplete);
			EventNotificationCenter.GetInstance().AddListener<JsonValue>("GUILD_TASK_INIT", OnGetGuildTaskInfoSuccess);
		}

		protected void RemoveListener() {
			EventNotificationCenter.GetInstance().RemoveListener("Manager_All_Init_Complete", OnAllManagerInitComplete);
			EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("GUILD_TASK_INIT", OnGetGuildTaskInfoSuccess);
		}

		/// <summary>
		/// With isOnce, the callback replaces any Once callback still waiting; otherwise it is
		/// added to the multicast delegate until RemoveUpdateInfoFunc removes it.
		/// </summary>
		public void AddUpdateInfoFunc(SystemDelegate.VoidDelegate callback, bool isOnce = false) {
			if (isOnce) {
				mRefreshGuildInfoOnceFunc = callback;
			} else {
				mRefreshGuildInfCallback += callback;
			}
		}

		public void RemoveUpdateInfoFunc(SystemDelegate.VoidDelegate callback) {
			mRefreshGuildInfCallback -= callback;
		}

		/// <summary>
		/// Persistent callbacks run before the Once callback, and the Once callback is cleared
		/// after one call.
		/// </summary>
		protected void CallCompleteInfoFunc() {
			if (mRefreshGuildInfCallback != null) {
				mRefreshGuildInfCallback();
			}
			if (mRefreshGuildInfoOnceFunc != null) {
				mRefreshGuildInfoOnceFunc();
				mRefreshGuildInfoOnceFunc = null;
			}
		}

	

		/// <summary>
		/// Drops the guild identity, then the guild-war caches and counters, including both relive
		/// counts.
		/// </summary>
		protected void ClearAllData() {
			ClearGuildData();

			if (mGuildCityDefMemOrderByFightCapacity != null) {
				mGuildCityDefMemOrderByFightCapacity.Clear();
				mGuildCityDefMemOrderByFightCapacity = null;
			}
			if (mMemberMappedCity != null) {
				mMemberMappedCity.Clear();
				mMemberMappedCity = null;
			}
			this.GuildWarPlayerHpRemain.Clear ();
			mBattleForts.Clear ();
			this.mGuildFightCanAttackCounts = 0;
			this.mGuildFightTotalBadgeNums = 0;
			this.mGuildBattleActScore = 0;
			this.mGuildBattleActMaterial = 0;
            this.mGuildBattleActScoreMax = 0;


			ReliveCount = 0;
			ReliveAllCount = 0;
		}

		/// <summary>
		/// Broadcasts an empty guild name so listeners clear their display, and resets the
		/// session's guild name and duty.
		/// </summary>
		protected void ClearGuildData() {
			mGuildInfo = null;
			mGuildId = string.Empty;
			EventNotificationCenter.GetInstance().Broadcast<string>("guild_name", string.Empty);
			SessionManager.GetInstance ().GuildName = string.Empty;
			SessionManager.GetInstance ().GuildDuty = 0;
		}
		/// <summary>
		/// Reloads every guild table in a fixed order. Point info also reads stronghold global
		/// values; guild battle config returns early once box rewards exist; war fort loading
		/// creates a new battleParm each time. Loaders that only add missing keys keep entries from
		/// earlier loads until ClearAllConfig clears their map.
		/// </summary>
		protected void LoadGuildConfig() {
			mGuildConfig = new GuildConfig();
			LoadGuildDonateData();
			LoadGuildLevelConfig();
            //任务
            LoadGuildTaskConfig();
            //技能
            LoadGuildSkillLevelConfig();
            LoadGuildSkillUpConfig();
            //遗迹
            LoadGuildLandOccupyConfig();
			LoadGuildSkillFiveConfig();
			//保卫据点
			LoadGuildPointInfoConfig();
			//工会战
			LoadGuildBattleConfig ();
			LoadGuildWarFortInfoConfig ();
		}

		/// <summary>
		/// Builds the level array in file order and a dictionary by level. GetGuildLevelConfigByExp
		/// treats array index i as level i + 1, ordered by rising exp.
		/// </summary>
		protected void LoadGuildLevelConfig() {
			JsonValue config = BJUtility.LoadJsonConfig(GUILD_LEVEL_CONFIG_FILENAME);
			JsonValue rootJson = config.Get("root");
			
			int length = rootJson.GetLength();
			mGuildLevelConfigs = new GuildLevelConfig[length];
			mGuildLevelConfigsDic = new Dictionary<int, GuildLevelConfig>();
			for (int i = 0; i < length; ++i) {
				mGuildLevelConfigs[i] = new GuildLevelConfig(rootJson.Get(i));
				mGuildLevelConfigs[i].RefreshMinOpenLevle(mOpenSubModuleLevel);
				mGuildLevelConfigsDic[mGuildLevelConfigs[i].GetLevel()] = mGuildLevelConfigs[i];
			}
		}

		/// <summary>
		/// The first row for each task id wins; later rows with the same id, including those from a
		/// reload, are ignored.
		/// </summary>
		public void LoadGuildTaskConfig()
		{
			JsonValue config = BJUtility.LoadJsonConfig(GUILD_TASK_CONFIG_PATH);
			JsonValue rootValue = config.Get("root");

			for (int i = 0; i < rootValue.GetLength(); ++i)
			{
				GuildTaskConfig mData = new GuildTaskConfig(rootValue.Get(i));
				if (!mAllGuildTaskConfig.ContainsKey(mData.GetTaskId()))
				{
					mAllGuildTaskConfig[mData.GetTaskId()] = mData;
				}
			}
		}

		public Dictionary<int, GuildTaskConfig> GetGuildTaskConfig()
		{
			return mAllGuildTaskConfig;
		}

		/// <summary>
		/// Dictionary indexer: an unknown task id throws KeyNotFoundException.
		/// </summary>
		public GuildTaskConfig GetGuildTaskConfigById(int taskId)
		{
			return mAllGuildTaskConfig[taskId];
		}

		/// <summary>
		/// Rebuilds the per-id row count on each load, counting every row even when its
		/// id*1000+level key already exists. Level entries are added only for keys not yet present.
		/// </summary>
		public void LoadGuildSkillLevelConfig()
		{
			RootEntity<List<GuildSkillConfig>> skillUpData = DorberioDataManager.GetInstance()
                .LoadConfig<RootEntity<List<GuildSkillConfig>>>(GUILD_SKILL_LEVEL_CONFIG_PATH);
			var skillUp = skillUpData.root;
			if (skillUp != null)
			{
				mAllGuildSkillLevelIdCountConfig.Clear();
				for (int i = 0; i < skillUp.Count; i++)
				{
					GuildSkillConfig tempSkillUpLevelConfig = skillUp[i];
					// Init runs before GetId and GetLevel are read to build the key.
					tempSkillUpLevelConfig.Init();
					if (!mAllGuildSkillLevelConfig.ContainsKey(tempSkillUpLevelConfig.GetId() * 1000 + tempSkillUpLevelConfig.GetLevel()))
					{
						mAllGuildSkillLevelConfig[tempSkillUpLevelConfig.GetId() * 1000 + tempSkillUpLevelConfig.GetLevel()] = tempSkillUpLevelConfig;
					}
					//统计技能等级种类数
					if (!mAllGuildSkillLevelIdCountConfig.ContainsKey(tempSkillUpLevelConfig.GetId()))
					{
						mAllGuildSkillLevelIdCountConfig[tempSkillUpLevelConfig.GetId()] = 1;
					}
					else
					{
						mAllGuildSkillLevelIdCountConfig[tempSkillUpLevelConfig.GetId()]++;
					}
				}
			}
		}

		public Dictionary<int, GuildSkillConfig> GetGuildSkillLevelConfig()
		{
			return mAllGuildSkillLevelConfig;
		}
		/// <summary>
		/// Throws KeyNotFoundException when the id and level pair is missing, unlike
		/// GetGuildSkillUpConfigByIdAndLevel, which returns null.
		/// </summary>
		public GuildSkillConfig GetGuildSkillLevelConfigByIdLevel(int id ,int level)
		{
			return mAllGuildSkillLevelConfig[id * 1000 + level];
		}

		/// <summary>
		/// Throws for an id that had no rows in the skill level table.
		/// </summary>
		public int GetGuildSkillLevelConfigByIdLevelCount(int id)
		{
			return mAllGuildSkillLevelIdCountConfig[id];
		}
		/// <summary>
		/// Keyed by id * 1000 + max level; the first row for a key wins.
		/// </summary>
		public void LoadGuildSkillUpConfig()
		{
			RootEntity<List<GuildSkillUpConfig>> skillUpData = DorberioDataManager.GetInstance()
				.LoadConfig<RootEntity<List<GuildSkillUpConfig>>>(GUILD_SKILL_UPPER_CONFIG_PATH);
			var skillUp = skillUpData.root;
			if (skillUp != null)
			{
				for (int i = 0; i < skillUp.Count; i++)
				{
					GuildSkillUpConfig tempLevelatk = skillUp[i];
					
					if (!mAllGuildSkillUpConfig.ContainsKey(tempLevelatk.GetId() * 1000 + tempLevelatk.GetMaxLevel()))
					{
						mAllGuildSkillUpConfig[tempLevelatk.GetId() * 1000 + tempLevelatk.GetMaxLevel()] = tempLevelatk;
					}
				}
			}
		}

		public Dictionary<int, GuildSkillUpConfig> GetGuildSkillUpConfig()
		{
			return mAllGuildSkillUpConfig;
		}

		/// <summary>
		/// Returns null when no row exists for that id and max level.
		/// </summary>
		public GuildSkillUpConfig GetGuildSkillUpConfigByIdAndLevel(int id, int maxLevel) {
			
			if (mAllGuildSkillUpConfig.ContainsKey(id * 1000 + maxLevel))
			{
				return mAllGuildSkillUpConfig[id * 1000 + maxLevel];
			}
			return null;
		}

		/// <summary>
		/// Keyed by chapter id; the first row per chapter wins.
		/// </summary>
		public void LoadGuildLandOccupyConfig()
		{
			JsonValue config = BJUtility.LoadJsonConfig(GUILD_LAND_OCCUPY_CONFIG_PATH);
			JsonValue rootValue = config.Get("root");

			for (int i = 0; i < rootValue.GetLength(); ++i)
			{
				GuildLandOccupyConfig mData = new GuildLandOccupyConfig(rootValue.Get(i));
				if (!mAllLandOccupyMap.ContainsKey(mData.GetChapterId()))
				{
					mAllLandOccupyMap[mData.GetChapterId()] = mData;
				}
			}
		}

		public GuildLandOccupyConfig GetGuildLandOccupyConfig(int id)
		{
			if (mAllLandOccupyMap.ContainsKey(id))
			{
				return mAllLandOccupyMap[id];
			}
			return null;
		}

		/// <summary>
		/// Keyed by skill id; this map is not cleared by ClearAllConfig.
		/// </summary>
		public void LoadGuildSkillFiveConfig()
		{
				JsonValue config = BJUtility.LoadJsonConfig(GUILD_SKILL_FIVE_CONFIG_PATH);
				JsonValue rootValue = config.Get("root");
				
				for (int i = 0; i < rootValue.GetLength(); ++i)
				{
					GuildSkillFiveConfig mData = new GuildSkillFiveConfig(rootValue.Get(i));
					if (!mAllGuildSkillFiveConfig.ContainsKey(mData.GetId()))
					{
						mAllGuildSkillFiveConfig[mData.GetId()] = mData;
					}
				}
		}

		public Dictionary<int, GuildSkillFiveConfig> GetGuildSkillFiveConfig()
		{
			return mAllGuildSkillFiveConfig;
		}

		public GuildSkillFiveConfig GetGuildSkillFiveConfigById(int id)
		{
			return mAllGuildSkillFiveConfig[id];
		}

		/// <summary>
		/// 保卫据点
		/// </summary>
		public void LoadGuildPointInfoConfig()
		{
			JsonValue config = BJUtility.LoadJsonConfig(GUILD_POINT_INFO_FILENAME);
			JsonValue rootValue = config.Get("root");

			for (int i = 0; i < rootValue.GetLength(); ++i)
			{
				GuildPointInfoConfig mData = new GuildPointInfoConfig(rootValue.Get(i));

				if (!mGuildPointInfoMap.ContainsKey(mData.GetId()))
				{
					mGuildPointInfoMap[mData.GetId()] = mData;
				}
			}
			// Stronghold global limits and costs are read with the point table, so both are ready
			// together.
			ReadGuildPointData ();
		}

		/// <summary>
		/// A null config leaves the fort dictionary as it was, but battleParm is still replaced.
		/// </summary>
		public void LoadGuildWarFortInfoConfig ()
		{
			battleParm = new SocietyBattleParam ();
			JsonValue config = BJUtility.LoadJsonConfig (GUILD_WAR_FORT_CONFIG_PATH);

			if(config != null)
			{   
				JsonValue rootValue = config.Get ("root");
				for (int i = 0; i < rootValue.GetLength (); ++i)
				{
					GuildWarFortInfo mData = new GuildWarFortInfo ();

					mData.Load (rootValue.Get (i));
					if (!guildWarFortDic_.ContainsKey (mData.id_))
					{
						guildWarFortDic_[mData.id_] = mData;
					}
				}
			}
		}

		public Dictionary<int, GuildPointInfoConfig> GetGuildPointInfoMap()
		{
			return mGuildPointInfoMap;
		}

		public GuildPointInfoConfig GetGuildPointInfo(int id)
		{
			if (mGuildPointInfoMap.ContainsKey(id))
			{
				return mGuildPointInfoMap[id];
			}
			return null;
		}

		public bool getIsTipSkill()
		{
			return isTipSkill;
		}

		public void setIsTipSkill(bool isTipS)
		{
			isTipSkill = isTipS;
		}

		public System.Collections.Hashtable GetMinOpenLevel() {
			return mOpenSubModuleLevel;
		}

		/// <summary>
		/// A submodule id never recorded makes the unboxing cast throw.
		/// </summary>
		public int GetMinOpenLevel(int submoduleId) {
			return (int)mOpenSubModuleLevel[submoduleId];
		}

		/// <summary>
		/// Queues the callback as the Once callback and refreshes guild info; it runs after the
		/// reply whether or not the player is in a guild.
		/// </summary>
		public void HasGuildStore(SystemDelegate.VoidDelegate callback) {
			AddUpdateInfoFunc(callback, true);
			GetGuildInfoFromServer(true);
		}

		public bool HasOpenSubModule(int submoduleId) {
			if (mGuildInfo != null) {
				return mGuildInfo.HasOpenSubModule(submoduleId);
			}
			return false;
		}
		
		/// <summary>
		/// Each donation entry starts with 0 as its second argument; counts come from later
		/// updates.
		/// </summary>
		protected void LoadGuildDonateData() {
			JsonValue config = BJUtility.LoadJsonConfig(GUILD_DONATE_CONFIG_FILENAME);
			JsonValue rootJson = config.Get("root");
			
			int length = rootJson.GetLength();
			mGuildDonateInfoes = new GuildDonateInfo[length];
			GuildDonateConfig config1 = null;
			for (int i = 0; i < length; ++i) {
				config1 = new GuildDonateConfig(rootJson.Get(i));
				mGuildDonateInfoes[i] = new GuildDonateInfo(config1, 0);
			}
		}

		/// <summary>
		/// Optionally uses up one donation, then adds the configured wealth to the cached guild
		/// info; it needs mGuildInfo to be loaded.
		/// </summary>
		public void HanlderDonate(GuildDonateInfo info, bool shouldSubCount) {
			if (shouldSubCount) {
				info.SubCanDonateCount();
			}
			GetGuildInfo().AddWealth(info.GetDonateConfig().GetAddGuildWeath());
		}

		/// <summary>
		/// Task, skill level and skill up maps are replaced with new ones, and other maps are
		/// emptied. Clearing mGuildBattleBoxReward lets the next LoadGuildBattleConfig pass its
		/// early-return guard and reload. The skill-five, point-info, war-fort and active-box maps
		/// are not cleared here.
		/// </summary>
		protected void ClearAllConfig() {
			mGuildConfig = null;
			mGuildLevelConfigsDic.Clear ();
			mGuildDonateInfoes = null;
			if (mGuildLevelConfigs != null) {
				mGuildLevelConfigs = null;
			}

			if (mAllGuildTaskConfig != null)
			{
				mAllGuildTaskConfig.Clear();
				mAllGuildTaskConfig = new Dictionary<int, GuildTaskConfig>();
			}

			if (mAllGuildSkillLevelConfig != null)
			{
				mAllGuildSkillLevelConfig.Clear();
				mAllGuildSkillLevelConfig = new Dictionary<int, GuildSkillConfig>();
			}

			if (mAllGuildSkillUpConfig != null)
			{
				mAllGuildSkillUpConfig.Clear();
				mAllGuildSkillUpConfig = new Dictionary<int, GuildSkillUpConfig>();
			}

			
			mAllLandOccupyMap.Clear();
			this.mGuildBattleRankReward.Clear();
			this.mGuildBattleBoxReward.Clear();
			this.mGuildBuffConfigs.Clear();
			this.mGuildBattleBoxRecived.Clear();
			this.mGuildBattleSpace.Clear();
		}
		public GuildInfo GetGuildInfo() {
			return mGuildInfo;
		}

		public GuildConfig GetGuildConfig() {
			return mGuildConfig;
		}

		/// <summary>
		/// Returns GUILD_DUTY_NONE when guild info or the player's member entry is missing.
		/// </summary>
		public GuildDuty GetPlayerGuildDuty() {
			GuildMemberInfo info = GetPlayerGuildInfo();
			if (info != null) {
				return info.GetDuty();
			}
			return GuildDuty.GUILD_DUTY_NONE;
		}

		public GuildMemberInfo GetPlayerGuildInfo() {
			if (mGuildInfo == null) {
				return null;
			}
			return mGuildInfo.GetPlayerGuildInfo();
		}

		/// <summary>
		/// Needs loaded guild info; unlike the count getters, it has no null check.
		/// </summary>
		public List<GuildMemberInfo> GetGuildMemberList() {
			return mGuildInfo.GetGuildMemberList();
		}

		public int GetGuildMemberCount() {
			if (mGuildInfo == null) {
				return 0;
			}
			return mGuildInfo.GetGuildCurMemberCount();
		}

		public int GetGuildMaxMemberCount() {
			if (mGuildInfo == null) {
				return 0;
			}
			return mGuildInfo.GetGuildMaxMemberCount();
		}
		
		public GuildDonateInfo[] GetAllDonateInfoes() {
			return mGuildDonateInfoes;
		}
		
		/// <summary>
		/// Loads level config on first use when LoadGuildConfig has not run.
		/// </summary>
		public GuildLevelConfig[] GetGuildLevelConfig() {
			if (mGuildLevelConfigs == null) {
				LoadGuildLevelConfig();
			}
			return mGuildLevelConfigs;
		}
		
		public int GetLevelByExp(int guildExp, int startLevel = 1) {
			return GetGuildLevelConfigByExp(guildExp, startLevel).GetLevel();
		}

		public GuildLevelConfig GetGuildLevelByLevel(int level) {
			if (mGuildLevelConfigsDic.ContainsKey (level)) {
				return mGuildLevelConfigsDic [level];
			}

			return null;
		}

		/// <summary>
		/// Starts at level startLevel (or the last level if startLevel is at least the array
		/// length) and moves up while the next level's needed exp is at or below guildExp. Example:
		/// needs 0, 100, 300 with exp 150 and startLevel 1: 100 &lt;= 150 moves to level 2, 300
		/// &gt; 150 stops, so level 2.
		/// </summary>
		public GuildLevelConfig GetGuildLevelConfigByExp(int guildExp, int startLevel = 1) {
			int length = mGuildLevelConfigs.Length;
			//level 必须大于等于1
			GuildLevelConfig config = (length <= startLevel) ? mGuildLevelConfigs[length-1] : mGuildLevelConfigs[startLevel-1];
			for (; startLevel < length; ++startLevel) {
				if (mGuildLevelConfigs[startLevel].GetNeedExp() > guildExp) {
					break;
				}
				config = mGuildLevelConfigs[startLevel];
			}
			return config;
		}

		/// <summary>
		/// Returns null for a missing guild or an index outside the current member count.
		/// </summary>
		public GuildMemberInfo GetMyGuildMemberInfoByIndex(int index)
		{
			if (mGuildInfo == null)
			{
				return null;
			}
			if (index < 0 || index >= GetGuildMemberCount())
			{
				return null;
			}
			return mGuildInfo.GetGuildMemberList()[index];
		}
		/// <summary>
		/// Public reset of the same identity fields that ClearGuildData resets.
		/// </summary>
		public void ClearInfo() {
			mGuildInfo = null;
			mGuildId = string.Empty;
			EventNotificationCenter.GetInstance().Broadcast<string>("guild_name", string.Empty);
			SessionManager.GetInstance ().GuildName = string.Empty;
			SessionManager.GetInstance ().GuildDuty = 0;
		}
		/// <summary>
		/// Edits only the cached guild info; no server command is sent here.
		/// </summary>
		public void KickOutGuild(GuildMemberInfo memberInfo) {
			mGuildInfo.RemoveGuildMember(memberInfo);
		}

		public void AssignPresident(GuildMemberInfo memberInfo) {
			mGuildInfo.SetGuildPresident(memberInfo);
		}

		public void SetMemberDuty(GuildMemberInfo memberInfo, GuildDuty guildDuty) {
			memberInfo.SetDuty(guildDuty);
		}

		/// <summary>
		/// The callback runs once after the next guild info reply.
		/// </summary>
		public void RefreshGuildInfo(SystemDelegate.VoidDelegate callback) {
			AddUpdateInfoFunc(callback, true);
			GetGuildInfoFromServer();
		}

		protected void OpenLockDemonUi(string param)
		{
			GuildLockDemonController.Create();
		}
		
		/// <summary>
		/// Command 23304; both the success and fail handlers update state, and only success runs
		/// the refresh callbacks.
		/// </summary>
		public void GetGuildInfoFromServer(bool isMask = true) {
			GuildNetCommand command = new GuildNetCommand(mBehavior, 23304, OnGetGuildInfoSuccess, OnGetGuildInfoFail);
			command.GetCommand ().SetBlockType ( BlockType.no_mask);
			command.SendCommand();
		}

		/// <summary>
		/// Based on mGuildId, which player info can set before guild info is loaded; HasLoadGuild
		/// checks that the details have arrived.
		/// </summary>
		public bool HasGuild() {
			return !string.IsNullOrEmpty(mGuildId);
		}

		public bool HasLoadGuild() {
			return mGuildInfo != null;
		}

		/// <summary>
		/// A reply with societyDetailInfo means membership: guild info is rebuilt before active-box
		/// data and duty lookups, because both read it. Applicants are requested only when the
		/// player's duty is 0 or vice president. Without societyDetailInfo, all guild identity is
		/// cleared, all UI closes and the 3D camera is enabled. The refresh callbacks run in both
		/// cases.
		/// </summary>
		public void OnGetGuildInfoSuccess(JsonValue data) {
			if (!data.Get("societyDetailInfo").IsNull ()) {
				this.mGuildApplyLimitType = data.Get ("societyDetailInfo").Get ("applyLimitType").GetInt ();
				this.mGuildApplyLimitPower = data.Get ("societyDetailInfo").Get ("applyLimitCombat").GetInt ();
				isInGuild = true;
			
				mGuildInfo = new GuildInfo (data);
			
				mGuildId = mGuildInfo.GetGuildId ();
				StatManager.GetInstance ().getguildinfo = GetGuildInfo ().GetGuildJson;
				GuildActiveMapInit (data);
				EventNotificationCenter.GetInstance().Broadcast("update_guild_members");
				if (GetPlayerGuildDuty() == 0 || GetPlayerGuildDuty() == GuildDuty.GUILD_DUTY_VICEPRESIDENT) {
					GetGuildApplicantListFromServer ();
				}
				GetGuildTaskInfo ();
				OnSetGuildRequestTip ();
				SessionManager.GetInstance ().GuildName = mGuildInfo.GetGuildName ();
				SessionManager.GetInstance ().GuildDuty = (int)GetPlayerGuildDuty ();
				// The broadcast name combines the guild name with the text key "guildDuty_" plus
				// the numeric duty.
				EventNotificationCenter.GetInstance ().Broadcast<string> ("guild_name", mGuildInfo.GetGuildName () + LanguageManager.GetInstance ().GetText ("guildDuty_" + (int)GetPlayerGuildDuty ()));
			} else {
				EventNotificationCenter.GetInstance().Broadcast<string>("guild_name", string.Empty);
				SessionManager.GetInstance().GuildName = string.Empty;
				SessionManager.GetInstance().GuildDuty = 0;
				isInGuild = false;
				mGuildInfo = null;
				StatManager.GetInstance().getguildinfo = null;
				mGuildId = string.Empty;
				EventNotificationCenter.GetInstance().Broadcast<string>("leave_guild_recovery_3d_ui", "has_not_in_any_guild");

				UIManager.GetInstance ().CloseAllUI (true, true);

				UIManager.GetInstance ().camera3D.enabled = true;
			}
			CallCompleteInfoFunc();
		}

		/// <summary>
		/// Sends id 10026 with true when either applicants or claimable task rewards exist.
		/// </summary>
		private void OnSetGuildRequestTip() {
			EventNotificationCenter.GetInstance ().Broadcast<int, bool> ("notif_ui", 10026, this.mGuildApplyTip || this.mGuildTaskTip);
		}

		public bool GetGuildTaskTip() {
			return mGuildTaskTip;
		}

		/// <summary>
		/// Command 23314 is sent without blocking and with no fail handler, so a waiting callback
		/// stays set until a successful reply.
		/// </summary>
		public void GetGuildApplicantListFromServer(SystemDelegate.VoidDelegate fun = null) {
			// The guild info's own request, with no callback, keeps a panel's waiting one.
			if (fun != null) {
				mApplicantsOk = fun;
			}
			GuildNetCommand command = new GuildNetCommand(mBehavior, 23314, OnGetListSuccess, null);
			command.GetCommand().SetIsBlock(false);
			command.SendCommand();
		}

		/// <summary>
		/// The applicant list and tip flag are rebuilt from the reply before listeners and the
		/// waiting callback are told.
		/// </summary>
		void OnGetListSuccess(JsonValue json) {
			JsonValue memberList = json.Get("members");
			int length = memberList.GetLength();
			mApplicants.Clear();
			for (int i = 0; i < length; i++) {
				mApplicants.Add(new GuildApplicantInfo(memberList.Get(i)));
			}

			if (length > 0) {
				this.mGuildApplyTip = true;
			} else {
				mGuildApplyTip = false;
			}
			OnSetGuildRequestTip ();
			EventNotificationCenter.GetInstance ().Broadcast<bool> ("guild_apply_notif", (length > 0));
			if (mApplicantsOk != null) {
				mApplicantsOk();
				mApplicantsOk = null;
			}
		}

		public List<GuildApplicantInfo> GetApplicantList() {
			return mApplicants;
		}

		public void GetGuildTaskInfo(SystemDelegate.VoidDelegate fun = null)
		{
			// The guild info's own request, with no callback, keeps the task panel's waiting one.
			if (fun != null)
			{
				funOk = fun;
			}
			// Command 22605, non-blocking; the reply shares its handler with the GUILD_TASK_INIT
			// event.
			GuildNetCommand command = new GuildNetCommand(mBehavior, 22605, OnGetGuildTaskInfoSuccess, null);
			command.GetCommand().SetIsBlock(false);
			command.SendCommand();
		}

		/// <summary>
		/// Both caches are cleared before the null check, so a reply without societyDailyTaskInfo
		/// leaves them empty, keeps funOk waiting and does not recompute the tip.
		/// </summary>
		void OnGetGuildTaskInfoSuccess(JsonValue json)
		{
			mGuildTaskInfo.Clear();
			if (mCompleteRewardDate != null)
			{
				mCompleteRewardDate.Clear();
            }
    
            if (json.Get("societyDailyTaskInfo").IsNull())
			{
				return;
			}
			{
				JsonValue ModuleList = json.Get("societyDailyTaskInfo");
				for (var i = 0; i < ModuleList.GetLength(); i++)
				{
					GuildTaskInfo data=new GuildTaskInfo();
					data.Init(ModuleList.Get(i));
					// Keyed by task id, so a repeated id keeps the last entry.
					mGuildTaskInfo[data.GetGuildTask()] = data;
				}
			}
			{
				JsonValue ModuleList = json.Get("societyReceivedInfo");
				for (var i = 0; i < ModuleList.GetLength(); i++)
				{
					this.mCompleteRewardDate.Add(ModuleList.Get(i).GetInt());
				}
			}
			// The waiting callback runs before claimable rewards are recomputed, so it sees the
			// new task data but the old tip state.
			if (funOk != null)
			{
				funOk();
				funOk = null;
			}
			OnCanGetRewardDate();
		}

		/// <summary>
		/// A task is claimable when its progress reaches the configured target and its id is not
		/// yet in the received list. Example: target 10, progress 12, not received, so it is added
		/// and the tip is set. A task id missing from the config throws in GetGuildTaskConfigById.
		/// </summary>
		public void OnCanGetRewardDate()
		{
			if (mCanGetRewardDate != null)
			{
				mCanGetRewardDate.Clear();
			}
			
			foreach (var taskInfo in mGuildTaskInfo.Values)
			{
				if (taskInfo.GetDtv() >= GetGuildTaskConfigById(taskInfo.GetGuildTask()).GetTargetValue() && !this.mCompleteRewardDate.Contains(taskInfo.GetGuildTask()))
				{
					this.mCanGetRewardDate.Add(taskInfo.GetGuildTask());
				}
			}
			if (this.mCanGetRewardDate.Count > 0)
			{
				this.mGuildTaskTip = true;
			}
			else
			{
				this.mGuildTaskTip = false;
			}
			EventNotificationCenter.GetInstance().Broadcast<bool>("guild_task_notif", this.mGuildTaskTip);
			OnSetGuildRequestTip();
		}

		public Dictionary<int, GuildTaskInfo> GetGuildTaskInfoNow()
		{
			return mGuildTaskInfo;
		}

		public GuildTaskInfo GetGuildTaskInfoId(int id)
		{
			if (mGuildTaskInfo.ContainsKey(id))
			{
				return mGuildTaskInfo[id];
			}
			return null;
		}

		/// <summary>
		/// Command 23349; a new call replaces any callback still waiting on an earlier one.
		/// </summary>
		public void GetGuildSkillInfo(SystemDelegate.VoidDelegate del=null)
		{
			skillPanelDel = del;

			GuildNetCommand command = new GuildNetCommand(mBehavior, 23349, OnGetGuildSkillInfoSuccess, OnGetGuildSkillInfoFail);
			command.SendCommand();
		}
		private SystemDelegate.VoidDelegate skillPanelDel;

		/// <summary>
		/// Rebuilds member and society skill maps, then clamps each member skill to the society's
		/// max level for that skill. Example: member level 7 with society max 5 is reset to 5. A
		/// member skill the society lacks is reset to level 0. The callback runs once and is
		/// cleared.
		/// </summary>
		public void OnGetGuildSkillInfoSuccess(JsonValue json)
		{
			if (mGuildSkillMemberInfo != null)
			{
				mGuildSkillMemberInfo.Clear();
			}
			if (mGuildSkillSocietyInfo != null)
			{
				mGuildSkillSocietyInfo.Clear();
			}
			
			{
				JsonValue ModuleList = json.Get("memberSkillInfo");
				for (var i = 0; i < ModuleList.GetLength(); i++)
				{
					GuildSkillInfo data = new GuildSkillInfo();
					data.InitMember(ModuleList.Get(i));
					this.mGuildSkillMemberInfo[data.GetMemberSkillId()] = data;
				}
			}
			
			{
				JsonValue ModuleList = json.Get("societySkillInfo");
				for (var i = 0; i < ModuleList.GetLength(); i++)
				{
					GuildSkillInfo data = new GuildSkillInfo();
					data.InitSociety(ModuleList.Get(i));
					this.mGuildSkillSocietyInfo[data.GetSocietySkillId()] = data;
				}
			}
			//处理如果自由度不同的显示问题
			foreach (var sinfo in mGuildSkillMemberInfo.Values)
			{
				if (this.mGuildSkillSocietyInfo.ContainsKey(sinfo.GetMemberSkillId()))
				{
					//技能等级数大于公会最大等级，使用公会等级。
					if (sinfo.GetLevel() > this.mGuildSkillSocietyInfo[sinfo.GetMemberSkillId()].GetMaxLevel())
					{
						sinfo.InitMember(sinfo.GetMemberSkillId(), this.mGuildSkillSocietyInfo[sinfo.GetMemberSkillId()].GetMaxLevel());
					}
				}
				else
				{
					sinfo.InitMember(sinfo.GetMemberSkillId(), 0);
				}
			}
			if (skillPanelDel != null)
			{
				skillPanelDel();
			}
			skillPanelDel = null;
		}

		/// <summary>
		/// A failed request drops the waiting callback, so it never runs.
		/// </summary>
		void OnGetGuildSkillInfoFail(JsonValue json)
		{
			skillPanelDel = null;
		}
		public Dictionary<int, GuildSkillInfo> GetGuildSkillMemberInfoNow()
		{
			return mGuildSkillMemberInfo;
		}
		
		public GuildSkillInfo GetGuildSkillMemberIdInfo(int skillId)
		{
			if (mGuildSkillMemberInfo.ContainsKey(skillId))
			{
				return mGuildSkillMemberInfo[skillId];
			}
			return null;
		}
		/// <summary>
		/// Adds or replaces the entry under the member skill id.
		/// </summary>
		public void AddGuildSkillMemberInfo(GuildSkillInfo info)
		{
			this.mGuildSkillMemberInfo[info.GetMemberSkillId()] = info;
		}
		public Dictionary<int, GuildSkillInfo> GetGuildSkillSocietyInfoNow()
		{
			return mGuildSkillSocietyInfo;
		}

		public GuildSkillInfo GetGuildSkillSocietyIdInfo(int skillId)
		{
			if (mGuildSkillSocietyInfo.ContainsKey(skillId))
			{
				return mGuildSkillSocietyInfo[skillId];
			}
			return null;
		}
		

		
		/// <summary>
		/// Adds or replaces the entry under the society skill id.
		/// </summary>
		public void AddGuildSkillSocietyIdInfo(GuildSkillInfo info)
		{
			this.mGuildSkillSocietyInfo[info.GetSocietySkillId()] = info;
		}
		
		/// <summary>
		/// Linear scan of the received-reward task ids from the last task reply.
		/// </summary>
		public bool DailyTaskIsGetCompleteReward(int taskId) {
			foreach (int taskContent in this.mCompleteRewardDate)
			{
				if (taskId == taskContent)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only the stat hook is cleared; cached guild data stays.
		/// </summary>
		void OnGetGuildInfoFail(JsonValue json) {
			StatManager.GetInstance ().getguildinfo = null;
		}

		public bool GetIsInGuild() {
			return isInGuild;
		}

		/// <summary>
		/// Only error code 3014 shows a tip, formatted with the configured bulletin length limit;
		/// other codes are silent.
		/// </summary>
		protected void OnModifyBulletinFail(JsonValue json) {
			int errorCode = json.Get("sc").GetInt();
			if (errorCode == 3014) {
				string contentTipStr = string.Format(LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().tip_guild_bulletin_too_long), this.GetGuildConfig().guildAnnounceContentMaxCount);
				WeakTipController.Create(contentTipStr, true);
			}
		}

		/// <summary>
		/// Quit and dismiss both send command 23309; they differ only in the failure handler.
		/// </summary>
		public void SendQuitGuildCommand() {
			SendQuitGuildCommand(OnQuitGuild, OnQuitGuildFail);
		}

		public void SendDismissGuildCommand() {
			SendQuitGuildCommand(OnQuitGuild, OnDismissGuildFail);
		}
        	/*
          	 * 发送离开公会命令
          	 */
		public void SendQuitGuildCommand(SystemDelegate.NetDelegate successFunc, SystemDelegate.NetDelegate failFunc) {
			GuildNetCommand command = new GuildNetCommand(mBehavior, 23309, successFunc, failFunc);
							command.SendCommand();
		}

		/// <summary>
		/// Drops guild identity, asks listeners to restore the 3D UI, then closes all UI and
		/// enables the 3D camera.
		/// </summary>
		protected void OnQuitGuild(JsonValue json) {
			ClearInfo();
			EventNotificationCenter.GetInstance().Broadcast<string>("leave_guild_recovery_3d_ui", string.Empty);
			UIManager.GetInstance ().CloseAllUI (true, true);
			UIManager.GetInstance ().camera3D.enabled = true;
		}

		protected void OnQuitGuildFail(JsonValue json) {
		}
		
		/// <summary>
		/// Code 9810 has its own text; any other failure shows the tip about remaining members.
		/// </summary>
		protected void OnDismissGuildFail(JsonValue json) {
			int code =  json.Get("sc").GetInt();
			if (code == 9810) {
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9810"), true);
				return;
			}

			WeakTipController.Create(LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().tip_guild_have_other_member), true);
		}

		public static List<GuildSimpleInfo> ParseGuildSimpleInfoList(JsonValue json) {
			List<GuildSimpleInfo> list = new List<GuildSimpleInfo>();
			for (var i = 0; i < json.GetLength(); i++) {
				GuildSimpleInfo info = new GuildSimpleInfo(json.Get(i));
				list.Add(info);
			}
			return list;
		}

		/// <summary>
		/// Needs loaded guild info, since the guild id is part of the storage key.
		/// </summary>
		public string GetGuildLogLocalDataPath() {
			return "guild_log_local_data_" + this.GetGuildInfo().GetGuildId() + "_" + PlayerInfo.GetInstance().GetGpId();
		}

		/// <summary>
		/// 获取GuildCityDefenceMemberInfo列表
		/// </summary>
		/// <returns>List<GuildCityDefenceMemberInfo></returns>
		public List<GuildCityDefenceMemberInfo> GetGuildCityDefMemOrderByFightCapacity()
		{
			// Filled only when empty, in the member list's order, so changes to the member list
			// show only after a reset.
			if (mGuildCityDefMemOrderByFightCapacity == null) {
				mGuildCityDefMemOrderByFightCapacity = new List<GuildCityDefenceMemberInfo>();
			}

			if (mGuildCityDefMemOrderByFightCapacity.Count == 0) {
				List<GuildMemberInfo> memList = GetGuildMemberList();
				for (int i = 0; i < memList.Count; i++) {
					mGuildCityDefMemOrderByFightCapacity.Add(new GuildCityDefenceMemberInfo(memList[i]));
				}
			}
			return mGuildCityDefMemOrderByFightCapacity;
		}

		/// <summary>
		/// 重设mGuildCityDefMemOrderByFightCapacity
		/// </summary>
		public void ResettGuildCityDefMemOrderByFightCapacity()
		{
			if (mGuildCityDefMemOrderByFightCapacity != null) {
				mGuildCityDefMemOrderByFightCapacity.Clear();
			}
		}

		/// <summary>
		/// 获取 GpId 映射 GuildCityItemController 的 Dictionary
		/// </summary>
		/// <returns>Dictionary<string, GuildCityItemController></returns>
		public Dictionary<string, GuildCityItemController> GetGuildMemberMappedCity()
		{
			if (mMemberMappedCity == null) {
				mMemberMappedCity = new Dictionary<string, GuildCityItemController>();
			}
			return mMemberMappedCity;
		}

		/// <summary>
		/// 重设 mMemberMappedCity
		/// </summary>
		public void ResetGuildMemberMappedCity()
		{
			mMemberMappedCity = null;
		}

		/// <summary>
		/// 获取还能消灭的工会成员
		/// </summary>
		/// <returns>int</returns>
		public int GetGuildFightCanAttackCounts()
		{
			return mGuildFightCanAttackCounts;
		}

		/// <summary>
		/// 改变还能消灭的工会成员
		/// </summary>
		/// <param name="count">Count.</param>
		/// <param name="isReset">If set to <c>true</c> is reset.</param>
		public void ChangeGuildFightCanAttackCounts(int count=-1, bool isReset = false)
		{
			if (isReset) {
				mGuildFightCanAttackCounts = count;
			}
			else {
				mGuildFightCanAttackCounts += count;
			}
		}

		/// <summary>
		/// 获得工会战攻击勋章数量
		/// </summary>
		/// <returns>int</returns>
		public int GetGuildFightTotalBadgeNums()
		{
			return mGuildFightTotalBadgeNums;
		}

		/// <summary>
		/// 改变工会战攻击勋章数量
		/// </summary>
		/// <param name="count">Count.</param>
		/// <param name="isReset">If set to <c>true</c> is reset.</param>
		public void ChangeGuildFightTotalBageNums(int count, bool isReset = false)
		{
			if (isReset) {
				mGuildFightTotalBadgeNums = count;
			}
			else {
				mGuildFightTotalBadgeNums += count;
			}
		}

		protected void SendGetFakeMagicianInfo()
		{
			// Command 28700, sent through SocketManager rather than GuildNetCommand.
			SocketNetCommand command = new SocketNetCommand(mBehavior, 28700, GetFakeMagicianInfo, GetFakeMagicianInfoFail);
			SocketManager.GetInstance().Send(command);
		}

		/// <summary>
		/// Registers a timed prop bonus for the rest of its duration: remainSeconds = propEndTime
		/// minus the current time, and propRate is read in thousandths, so 150 gives 0.15. An
		/// expired bonus or a zero rate is skipped.
		/// </summary>
		protected void GetFakeMagicianInfo(JsonValue jsonValue)
		{
			JsonValue fakeMagicianInfo = jsonValue.Get("fakeMagicialInfo");
			int propEndTime = fakeMagicianInfo.Get("propEndTime").GetInt();
			int remainSeconds = (int)(propEndTime - GameManager.GetInstance().GetCurrentTime());
			if (remainSeconds <= 0) {
				return;
			}
			NatureType natureType = (NatureType)fakeMagicianInfo.Get("nature").GetInt();

			float addRate = fakeMagicianInfo.Get("propRate").GetInt() / 1000.0f;
			if (addRate == 0) {
				return;
			}
			EidolonPropAdditionManager.GetInstance().RegisterPropAddition(natureType, remainSeconds, addRate, true);
		}

		protected void GetFakeMagicianInfoFail(JsonValue jsonValue)
		{
			GuildCommonFunc.CreateWeakTipFromKey(FakeMagicianLanguageString.GetInstance().fakemagician_tip_get_info_fail);
		}

		/// <summary>
		/// Command 23306 with the current player, guild and applicant ids; it needs loaded guild
		/// info.
		/// </summary>
		public void SendAgreeJoinGuildCommand(GuildApplicantInfo applicantInfo, SystemDelegate.NetDelegate successFunc, SystemDelegate.NetDelegate failFunc)
		{
			SocketNetCommand command = new SocketNetCommand(mBehavior, 23306, successFunc,failFunc);
			command.AddField("gpld", PlayerInfo.GetInstance().GetGpId());
			command.AddField("societyId", this.GetGuildInfo().GetGuildId().ToString());
			command.AddField("applyGpId", applicantInfo.GetId());
			SocketManager.GetInstance().Send(command);
		}

		/// <summary>
		/// Command 23307; same fields as the agree command.
		/// </summary>
		public void SendRefuseJoinGuildCommand(GuildApplicantInfo applicantInfo, SystemDelegate.NetDelegate successFunc, SystemDelegate.NetDelegate failFunc)
		{
			SocketNetCommand command = new SocketNetCommand(mBehavior, 23307, successFunc,failFunc);
			command.AddField("gpld", PlayerInfo.GetInstance().GetGpId());
			command.AddField("societyId", this.GetGuildInfo().GetGuildId().ToString());
			command.AddField("applyGpId", applicantInfo.GetId());
			SocketManager.GetInstance().Send(command);
		}

		public int GetGuildActive()
		{
			return mGuildActiveScore;
		}

		public int GetGuildActiveMax()
		{
			return mGuildActiveScoreMax;
		}

		public int GetDonateCount()
		{
			return mGuildDonateCount;
		}

		/// <summary>
		/// Reloads the treasure table on each guild info reply; the maximum score is the score of
		/// the last row in file order, and the current score comes from
		/// societyDetailInfo.treasureScore.
		/// </summary>
		public void GuildActiveMapInit(JsonValue Json)
		{
			mGuildActiveScore = 0;
			mGuildActiveScoreMax = 0;
			this.mGuildActiveBoxMap.Clear();
			JsonValue config = BJUtility.LoadJsonConfig(GUILD_ACTIVE_REWARD_PATH);
			JsonValue rootValue = config.Get("root");

			for (int i = 0; i < rootValue.GetLength(); ++i)
			{
				GuildDonateTreasure info = new GuildDonateTreasure(rootValue.Get(i));
				if (!this.mGuildActiveBoxMap.ContainsKey(info.GetId()))
				{
					this.mGuildActiveBoxMap[info.GetId()] = info;
				}

				if (i == rootValue.GetLength() - 1)
				{
					mGuildActiveScoreMax = info.GetScore();
				}
			}
			mGuildActiveScore = Json.Get("societyDetailInfo").Get("treasureScore").GetInt();
		}

		public void SetGuildActive(int score)
		{
			mGuildActiveScore = score;
		}

		/// <summary>
		/// Decrements with no lower bound; callers must check the count first.
		/// </summary>
		public void ReduceDonateCount()
		{
			mGuildDonateCount--;
		}

		public Dictionary<int, GuildDonateTreasure> GetGuildActiveBox()
		{
			return mGuildActiveBoxMap;
		}

		public Dictionary<int, int> GetReciveActiveBox()
		{
			return mReciveGuildActiveBoxMap;
		}

		/// <summary>
		/// Repeated ids are ignored.
		/// </summary>
		public void AddReciveActiveBoxMap(int id)
		{
			if (!mReciveGuildActiveBoxMap.ContainsKey(id))
			{
				mReciveGuildActiveBoxMap[id] = id;
			}
		}

		public GuildDonateTreasure GetGuildActiveBoxById(int id)
		{
			if (mGuildActiveBoxMap.ContainsKey(id))
			{
				return mGuildActiveBoxMap[id];
			}
			return null;
		}
        /// <summary>
        /// Combines stored logs with new ones: it keeps as many of the newest stored entries as fit
        /// beside the new ones, then appends the new logs last-to-first. Example: limit 50, 10 new,
        /// 45 stored: stored[5..44] plus the 10 new gives 50. When more new logs arrive than the
        /// limit, count is negative and no stored entry is kept.
        /// </summary>
        public List<GuildLogInfo> GetGuildLog(JsonValue json, int mLastGetGuildLogUnixTime)
        {
            //如果存在，则直接读取本地数据
            List<GuildLogInfo> allGuildLogInfo = ReadGuildLog();
            JsonValue logsJson = json.Get("logs");
            int curLength = logsJson.GetLength();
            int maxLength = GetInstance().GetGuildConfig().guildLogContentMaxCount;
            List<GuildLogInfo> guildLog = new List<GuildLogInfo>();
            int count = maxLength - curLength;
            count = allGuildLogInfo.Count >= count ? count : allGuildLogInfo.Count;
            for (int i = allGuildLogInfo.Count - count; i < allGuildLogInfo.Count; i++)
            {
                guildLog.Add(allGuildLogInfo[i]);
            }

            for (int i = curLength - 1; i >= 0; --i)
            {
                guildLog.Add(new GuildLogInfo(logsJson.Get(i)));
            }
            allGuildLogInfo = guildLog;
            //保存log
            SaveGuildLog(allGuildLogInfo, mLastGetGuildLogUnixTime);
            return allGuildLogInfo;
        }
        /// <summary>
        /// Reads at most the configured maximum entries and reverses them, undoing the reversal in
        /// SaveGuildLog.
        /// </summary>
        private List<GuildLogInfo> ReadGuildLog()
        {
            List<GuildLogInfo> allGuildLogInfo = new List<GuildLogInfo>();
            JsonValue jsonValue = BJUtility.ReadJsonFromFile(GetInstance().GetGuildLogLocalDataPath());
            if (jsonValue == null || jsonValue.IsNull())
            {
                return allGuildLogInfo;
            }
            JsonValue logsJson = jsonValue.Get("logs");
            int maxCount = Mathf.Min(GetInstance().GetGuildConfig().guildLogContentMaxCount, logsJson.GetLength());
            for (int i = maxCount - 1; i >= 0; --i)
            {
                GuildLogInfo info = new GuildLogInfo(logsJson.Get(i));
                allGuildLogInfo.Add(info);
            }
            return allGuildLogInfo;
        }
        /// <summary>
        /// Writes the first maxCount list entries in reverse order, with the update time, under the
        /// guild and player key.
        /// </summary>
        private void SaveGuildLog(List<GuildLogInfo> mMyGuildLogInfo, int mLastGetGuildLogUnixTime)
        {
            JsonValue newJsonValue = new JsonValue();
            newJsonValue.Add("updateLogTime", mLastGetGuildLogUnixTime);
            JsonValue logsJson = JsonValue.Array();
            newJsonValue.Add("logs", logsJson);
            if (mMyGuildLogInfo != null)
            {
                int maxCount = Mathf.Min(GetInstance().GetGuildConfig().guildLogContentMaxCount, mMyGuildLogInfo.Count);
                for (int i = maxCount - 1; i >= 0; --i)
                {
                    logsJson.Add(mMyGuildLogInfo[i].ToJson());

                }
            }
            BJUtility.WriteJsonToFile(newJsonValue, GetInstance().GetGuildLogLocalDataPath());
        }
        /// <summary>
        /// int.Parse throws if any of these global values is not a whole number.
        /// </summary>
        private void ReadGuildPointData()
        {
            mInvadeCountMax = int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("playerStrongholdDailyInvadeCount"));
            mHelpCountMax = int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("societyStrongholdHelpRecoverDailyCount"));
            mFreeSeekCountMax = int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("playerStrongholdDailyFreeSearchCount"));
            mProtectTime = int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("societyStrongholdRecoverGuardTime"));
            mInvadeImmediatelyCosts = GlobalConfig.GetInstance().GetGameIntArrayByKey("playerStrongholdInvadeCostMoney");
            mRecerveImmediatelyCosts = GlobalConfig.GetInstance().GetGameIntArrayByKey("playerStrongholdRecoverCostMoney");
            mPaySeekCosts = GlobalConfig.GetInstance().GetGameIntArrayByKey("playerStrongholdDailySearchCostMoney");
        }
        public void SetGuildPointInvadeCount(int count)
        {
            mRemainInvadeCount = count;
        }

        public void SetGuildPointHelpCount(int count)
        {
            mRemainHelpCount = count;
        }

        public void SetGuildPointInvadeImediatelyCount(int count)
        {
            mInvadeImmediatelyCount = count;
        }

        public void SetGuildPointRecerveImmediatelyCount(int count)
        {
            mRecerveImmedaitelyCount = count;
        }

        /// <summary>
        /// Clamps an index past the end to the last element: with [10, 20, 50], index 5 gives 50. A
        /// negative index or an empty array throws.
        /// </summary>
        int GetIntValueFormArray(int[] array, int index)
        {
            int value = 0;
            if (index >= array.Length)
            {
                value = array[array.Length - 1];
            }
            else
            {
                value = array[index];
            }
            return value;
        }
        public int GetGuildPointInvadeImmediatelyCost(int index)
        {
            return GetIntValueFormArray(mInvadeImmediatelyCosts, index);
        }
        public int GetGuildPointRecerveImmediatelyCost(int index)
        {
            return GetIntValueFormArray(mRecerveImmediatelyCosts, index);
        }
        public int GetGuildPointPaySeekCost(int index)
        {
            return GetIntValueFormArray(mPaySeekCosts, index);
        }
        public int GetGuildPointInvadeCountMax()
        {
            return mInvadeCountMax;
        }
        public int GetGuildPointHelpCountMax()
        {
            return mHelpCountMax;
        }
        public int GetGuildPointFreeSeekCountMax()
        {
            return mFreeSeekCountMax;
        }
        public int GetGuildPointProtectTime()
        {
            return mProtectTime;
        }
        public int GetGuildPointInvadeCount()
        {
            return mRemainInvadeCount;
        }
        public int GetGuildPointHelpCount()
        {
            return mRemainHelpCount;
        }
        public int GetGuildPointInvadeImmediatelyCount()
        {
            return mInvadeImmediatelyCount;
        }
        public int GetGuildPointRecerveImmediatelyCount()
        {
            return mRecerveImmedaitelyCount;
        }
        /// <summary>
        /// Ids not in the point table are ignored.
        /// </summary>
        public void SetPointBattleAndTeam(int id, int battleCount, int[] team)
        {
            if (mGuildPointInfoMap.ContainsKey(id))
            {
                mGuildPointInfoMap[id].SetTeamAndBattleCount(battleCount, team);
            }
        }
        public void SetPointInvadeTeam(JsonValue json)
        {
            int[] team = new int[json.GetLength()];
            for (int i = 0; i < team.Length; ++i)
            {
                team[i] = json.Get(i).GetInt();
            }
            mInvadeTeam = team;
        }
        public void SetPointInvadeTeamCombat(int val)
        {
            mInvadeTeamCombat = val;
        }
        public void SetPointRecoverTeamCombat(int val)
        {
            mRecoverTeamCombat = val;
        }
        public void SetTodayReliveCount(int val)
        {
            mTodayReliveCount = val;
        }
        public void SetPointTeam(int[] team, int combat, bool isInvade)
        {
            if (isInvade)
            {
                mInvadeTeam = team;
                mInvadeTeamCombat = combat;
            }
            else
            {
                mRecoverTeam = team;
                mRecoverTeamCombat = combat;
            }
        }
        public void SetPointRecoverTeam(JsonValue json)
        {
            int[] team = new int[json.GetLength()];
            for (int i = 0; i < team.Length; ++i)
            {
                team[i] = json.Get(i).GetInt();
            }
            mRecoverTeam = team;
        }
        public void SetPointInvadeAgentHp(JsonValue json)
        {
            this.mInvadeHp = json;
        }
        /// <summary>
        /// Resets each stored agent's hp to its maxHp in place; SetPointInvadeAgentHp(JsonValue)
        /// must have run first.
        /// </summary>
        public void SetPointInvadeAgentHp()
        {
            for (int i = 0; i < this.mInvadeHp.GetLength(); i++)
            {
                this.mInvadeHp.Get(i).Remove("hp");
                this.mInvadeHp.Get(i).Add("hp", this.mInvadeHp.Get(i).Get("maxHp").GetInt());
            }
        }
        public int[] GetPointInvadeTeam()
        {
            return mInvadeTeam;
        }
        public int GetPointInvadeTeamCombat()
        {
            return mInvadeTeamCombat;
        }
        public int GetPointRecoverTeamCombat()
        {
            return mRecoverTeamCombat;
        }
        public int GetTodayReliveCount()
        {
            return mTodayReliveCount;
        }
        public int[] GetPointRecoverTeam()
        {
            return mRecoverTeam;
        }
        public JsonValue GetInvadeAgentHp()
        {
            return mInvadeHp;
        }
        public Dictionary<int, float> playerHpRemain
        {
            get
            {
                if(mPlayerHpRemain == null)
                {
                    mPlayerHpRemain = new Dictionary<int, float>();
                }
                return mPlayerHpRemain;
            }
        }
        /// <summary>
        /// Reads the field directly, so the dictionary must first be created through
        /// playerHpRemain; an eidolon without an entry counts as full hp.
        /// </summary>
        public float GetRemainHpPercent(int eidolonId)
        {
            if (mPlayerHpRemain.ContainsKey(eidolonId))
            {
                return mPlayerHpRemain[eidolonId];
            }

            return 1.0f;
        }
        public void SetGuildPointOfGpId(string GpId)
        {
            mGpId = GpId;
        }
        public string GetGuildPointOfGpId()
        {
            return mGpId;
        }
        public void SetGuildPointBattleRecord(JsonValue json)
        {
            mPointBattleRecordJsons = json;
        }

        /// <summary>
        /// Appends to the JSON set by SetGuildPointBattleRecord, which must run first.
        /// </summary>
        public void AddGuildPointBattleRecord(JsonValue json)
        {
            mPointBattleRecordJsons.Add(json);
        }
        public JsonValue GetGuildPointBattleRecord()
        {
            return mPointBattleRecordJsons;
        }
        /// <summary>
        /// Id 0 never counts as garrisoned.
        /// </summary>
        public bool IsAlreadyGarrison(int eidolonId)
        {
            if (eidolonId == 0)
            {
                return false;
            }
            if (mPointGarrisonList.Contains(eidolonId))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Ignores id 0 and ids already in the list.
        /// </summary>
        public void AddGarrisonId(int eidolonId)
        {
            if ((!mPointGarrisonList.Contains(eidolonId)) && eidolonId != 0)
            {
                mPointGarrisonList.Add(eidolonId);
            }
        }
        public List<int> GetGarrisonList()
        {
            return mPointGarrisonList;
        }
        public void ClearPointGarrisonList()
        {
            mPointGarrisonList.Clear();
        }
        public void DeleteGarrisonId(int eidolonId)
        {
            if (eidolonId == 0)
            {
                return;
            }
            if (mPointGarrisonList.Contains(eidolonId))
            {
                mPointGarrisonList.Remove(eidolonId);
            }
        }
        
        /// <summary>
        /// Remembers which kind of refresh the pending 23401 request asked for.
        /// </summary>
        bool isOnlyRefreshHp;
        /// <summary>
        /// Sends the updateLogTime from the stored invade record, or 0 when no record exists, so
        /// the server can tell which invade logs are new. The file name needs loaded guild info.
        /// </summary>
        public void SendPointRequence(bool onlyRefrehHp = false)
        {
            isOnlyRefreshHp = onlyRefrehHp;
            long reportTime = 0;
            JsonValue reportJson = BJUtility.ReadJsonFromFile(GetInstance().GetGuildPointInvadeFileName());
            if ((reportJson != null) && (!reportJson.IsNull()))
            {
                reportTime = reportJson.Get("updateLogTime").GetInt();
            }
            SocketNetCommand command = new SocketNetCommand(23401, PointRequenceSuccess);
            command.AddField("lastBeInvadeLogTime", reportTime);
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// An hp-only refresh stores the agent hp array and stops there. A full refresh rebuilds
        /// every point from the reply and sets remaining invades to max minus today's count: max 5
        /// with 2 used gives 3.
        /// </summary>
        void PointRequenceSuccess(JsonValue json)
        {
            if (isOnlyRefreshHp)
            {
                SetPointInvadeAgentHp(json.Get("invadeAgentHpJa"));
                isOnlyRefreshHp = false;
                return;
            }
           
            foreach (GuildPointInfoConfig data in GetGuildPointInfoMap().Values)
            {
                data.ClearPointInfo();
                data.RefreshPointConfig(json);
            }
            SetGuildPointInvadeCount(mInvadeCountMax - json.Get("todayInvadeCount").GetInt());
            SetGuildPointTipInGuildPanel();
        }

        /// <summary>
        /// The tip is on when any unlocked point is a monster with fights left or is in gain
        /// status, or when no invade has been used today.
        /// </summary>
        public void SetGuildPointTipInGuildPanel()
        {
            bool hasTip = false;
            foreach (GuildPointInfoConfig config in GetGuildPointInfoMap().Values)
            {
                if (!config.IsUnClocked())
                {
                    continue;
                }
                if (config.IsMonster() && config.GetMonsterFightRemainCount() > 0)
                {
                    hasTip = true;
                    break;
                }
                if (config.IsGainStatus())
                {
                    hasTip = true;
                    break;
                }
            }
            if (GetGuildPointInvadeCount() == GetGuildPointInvadeCountMax())
            {
                hasTip = true;
            }

            EventNotificationCenter.GetInstance().Broadcast<bool>("guild_point_tip", hasTip);
        }

        public string GetGuildPointInvadeFileName()
        {
            return "guild_point_invade_record_" + GetInstance().GetGuildInfo().GetGuildId() + "_" + PlayerInfo.GetInstance().GetGpId();
        }

        /// <summary>
        /// Keeps only the first maxLogCount entries: with a limit of 30 and 45 entries, entries 0
        /// to 29 are saved. A shorter array is saved whole.
        /// </summary>
        public void SaveGuildPointInvadeRecord(JsonValue invadeJson, long lastTime)
        {
            if (invadeJson == null)
            {
                return;
            }
            JsonValue newJson = new JsonValue();
            newJson.Add("updateLogTime", lastTime);
            int maxLogCount = int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("guildPointBeinvadeRecordCount"));
            if (invadeJson.GetLength() < maxLogCount)
            {
                newJson.Add("logs", invadeJson);
            }
            else
            {
                JsonValue newLogs = JsonValue.Array();
                for (int i = 0; i < maxLogCount; ++i)
                {
                    newLogs.Add(invadeJson.Get(i));
                }
                newJson.Add("logs", newLogs);
            }
            BJUtility.WriteJsonToFile(newJson, GetInstance().GetGuildPointInvadeFileName());
        }

        public void SetToEnterPoint()
        {
            mIsToEnterPoint = true;
        }

        public int GetGuildApplyLimitType(){
            return mGuildApplyLimitType;
        }
        public int GetGuildApplyLimitPower(){
            return mGuildApplyLimitPower;
        }

        public void SetGuildApplyLimitType(int type){
            mGuildApplyLimitType = type;
        }

        public void SetGuildApplyLimitPower(int power){
            mGuildApplyLimitPower = power;
        }

        public void SetOccupyBattleResult(int result){
            mOccupyResult = result;
        }
        public int GetOccupyBattleResult(){
            return mOccupyResult;
        }
        public void SetOccupyBattleIndex(int index){
            mOccupyBattleIndex = index;
        }
        public int GetOccupyBattleIndex(){
            return mOccupyBattleIndex;
        }
        public void SetOccupyBattleParms(JsonValue battleJson){
            mOccupyBattleJsons = battleJson;
        }
        public JsonValue GetOccupyBattleParms(){
            return mOccupyBattleJsons;
        }

		/// <summary>
		/// Returns early once box rewards exist. Type 2 rows are rank rewards and type 1 rows are
		/// box rewards keyed by targetVal; Dictionary.Add throws on a repeated targetVal or a
		/// repeated buff level. The score max is the largest targetVal plus 50: targets 100, 300,
		/// 600 give 650.
		/// </summary>
		public void LoadGuildBattleConfig()
		{
			if (mGuildBattleBoxReward.Count > 0) {
				return;
			}
			var broot = DorberioDataManager.GetInstance ().LoadConfig<RootEntity<List<GuildBattleRewardConfig>>> (GuildManager.GUILD_BATTLE_REWARD);
			if (broot != null) {
				var list = broot.root;
				if (list != null) {
					for (int i = 0; i < list.Count; i++) {
						GuildBattleRewardConfig data = list [i];
						data.Init ();
						if (data.type == 2) {
							this.mGuildBattleRankReward.Add (data);
						} else if (data.type == 1) {
							this.mGuildBattleBoxReward.Add (data.targetVal, data);
							if (data.targetVal > mGuildBattleActScoreMax)
								mGuildBattleActScoreMax = data.targetVal;
						}
					}
					mGuildBattleActScoreMax += 50;
				}
			}
			var buroot = DorberioDataManager.GetInstance ().LoadConfig<RootEntity<List<GuildBattleBuffConfig>>> (GuildManager.GUILD_BATTLE_BUFF);
			if (buroot != null) {
				var list = buroot.root;
				if (list != null) {
					for (int i = 0; i < list.Count; i++) {
						GuildBattleBuffConfig data = list [i];
						if (!mGuildBuffConfigs.ContainsKey(data.effectType)) {
							mGuildBuffConfigs.Add (data.effectType, new Dictionary<int, GuildBattleBuffConfig>());
						}
						mGuildBuffConfigs[data.effectType].Add (data.level, data);
					}
				}
			}
			var sjson = BJUtility.LoadJsonConfig (GUILD_BATTLE_SPACE);
			if (sjson != null) {
				var rjson = sjson.Get ("root");
				for (int i = 0; i < rjson.GetLength (); i++) {
					var data = new GuildBattleSpaceConfig (rjson.Get (i));
					this.mGuildBattleSpace.Add (data);
				}
			}
		}

		public Dictionary<int, Dictionary<int, GuildBattleBuffConfig>> GetGuildBattleBuffs()
		{
			return this.mGuildBuffConfigs;
		}

		public GuildBattleBuffConfig GetGuildBuff(int effectType, int level)
		{
			if (mGuildBuffConfigs.ContainsKey (effectType) && mGuildBuffConfigs [effectType].ContainsKey (level)) {
				return mGuildBuffConfigs [effectType] [level];
			}
			return null;
		}

		public List<GuildBattleRewardConfig> GetGuildRankRewards()
		{
			return this.mGuildBattleRankReward;
		}

		public void SetGuildBattleBoxRecived(int target)
		{
			if (!this.mGuildBattleBoxRecived.Contains (target)) {
				this.mGuildBattleBoxRecived.Add (target);
			}
		}

		public List<int> GetGuildBattleBoxRecived()
		{
			return this.mGuildBattleBoxRecived;
		}

		public int GetGuildBattleBoxScore()
		{
			return mGuildBattleActScore;
		}

		public void SetGuildBattleBoxScore(int v)
		{
			mGuildBattleActScore = v;
		}

		public int GetGuildBattleActMaterial()
		{
			return mGuildBattleActMaterial;
		}

		public void SetGuildBattleActMaterial(int v)
		{
			mGuildBattleActMaterial = v;
		}

		public Dictionary<int, GuildBattleRewardConfig> GetGuildBattleBoxReward()
		{
			return mGuildBattleBoxReward;
		}

		public int GetActMaxInt()
		{
			return this.mGuildBattleActScoreMax;
		}


		public GuildWarFortInfo GetGuildWarFortInfoById(int id)
		{
			if (guildWarFortDic_.ContainsKey(id))
			{
				return guildWarFortDic_[id];
			}
			return null;
		}

		public List<GuildWarFortInfo> GetGuildWarFortInfos()
		{
			return new List<GuildWarFortInfo>(guildWarFortDic_.Values);
		}

		/// <summary>
		/// Returns the list's default value when no space has that id.
		/// </summary>
		public GuildBattleSpaceConfig GetGuildBattleSpace(int id)
		{
			return this.mGuildBattleSpace.Find(c => c.id == id);
		}

		/// <summary>
		/// Returns the name of the first space whose rank range contains rank, or the fallback
		/// string when none does.
		/// </summary>
		public string GetGuildBattleSpaceName(int rank)
		{
			string name = "g_b_space_none";
			for (int i = 0; i < this.mGuildBattleSpace.Count; i++) {
				var n = this.mGuildBattleSpace [i];
				if (n.rankBegin <= rank && rank <= n.rankEnd) {
					name = n.name;
					break;
				}
			}
			return name;
		}


		/// <summary>
		/// Codes 9805 to 9820 each show the text key "g_b_error_" plus the code; any other code
		/// shows nothing.
		/// </summary>
		public void GuildBattleErrorCode(JsonValue json)
		{
			int errorCode = json.Get("sc").GetInt();
			if (errorCode == 9805)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9805"), true);
			else if (errorCode == 9806)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9806"), true);
			else if (errorCode == 9807)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9807"), true);
			else if (errorCode == 9808)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9808"), true);
			else if (errorCode == 9809)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9809"), true);
			else if (errorCode == 9810)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9810"), true);
			else if (errorCode == 9811)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9811"), true);
			else if (errorCode == 9812)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9812"), true);
			else if (errorCode == 9813)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9813"), true);
			else if (errorCode == 9814)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9814"), true);
			else if (errorCode == 9815)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9815"), true);
			else if (errorCode == 9816)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9816"), true);
			else if (errorCode == 9817)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9817"), true);
			else if (errorCode == 9818)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9818"), true);
			else if (errorCode == 9819)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9819"), true);
			else if (errorCode == 9820)
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9820"), true);
		}

		public List<GuildBattleFortTeamInfo> GetBattleFort()
		{
			return mBattleForts;
		}

		bool isNeedBroadcast_;
		/// <summary>
		/// Command 30212 for the current player; the flag decides whether SetTeams broadcasts
		/// "LoadTeam".
		/// </summary>
		public void GetTeams(bool isNeedBroadcast = false)
		{
			this.isNeedBroadcast_ = isNeedBroadcast;
			var command = new SocketNetCommand (30212, this.SetTeams, this.GuildBattleErrorCode);
			command.AddField ("gpId", PlayerInfo.GetInstance().GetGpId());
			SocketManager.GetInstance ().Send (command);
		}

		/// <summary>
		/// Stores each character's hp as a ratio of max hp, so hp 750 of 1000 becomes 0.75, then
		/// rebuilds the fort list. Only defence slots belonging to the current player are kept.
		/// </summary>
		void SetTeams(JsonValue json)
		{
			var hps = json.Get ("playerHpInfo");
			this.GuildWarPlayerHpRemain.Clear ();
			for (int i = 0; i < hps.GetLength (); i++) {
				int id = hps.Get (i).Get ("charactorId").GetInt();
				float v = hps.Get (i).Get ("hp").GetFloat();
				int vm = hps.Get (i).Get ("maxHp").GetInt();
				GuildWarPlayerHpRemain [id] = v / vm;
			}
			this.ReliveCount = json.Get ("reliveCount").GetInt ();
			var ds = json.Get ("defendForts");
			// After clearing, the list grows to one new entry per fort in the reply.
			this.mBattleForts.Clear ();
			if (ds.GetLength () > this.mBattleForts.Count) {
				while (ds.GetLength () > this.mBattleForts.Count) {
					this.mBattleForts.Add (new GuildBattleFortTeamInfo ());
				}
			} else {
				while(ds.GetLength () < this.mBattleForts.Count) {
					this.mBattleForts.RemoveAt (0);
				}
			}
			for (int i = 0; i < ds.GetLength (); i++) {
				var d = ds.Get (i);
				this.mBattleForts [i].X = d.Get ("x").GetInt ();
				this.mBattleForts [i].Y = d.Get ("y").GetInt ();
				this.mBattleForts [i].FortId = d.Get ("fi").GetInt ();
				this.mBattleForts [i].OccupyTime = d.Get ("ot").GetInt ();
				this.mBattleForts [i].LordSocietyId = d.Get ("ls").GetString ();
				this.mBattleForts [i].Defends.Clear ();
				// Defence slots are keyed "1" to "5"; each slot held by the current player is
				// stored under its number, with its team ids from "t".
				for (int j = 1; j <= 5; j++) {
					if (!d.Get ("ds").Get (j.ToString ()).IsNull()) {
						var dd = d.Get ("ds").Get (j.ToString ());
						if (dd.Get ("gpId").GetString () == PlayerInfo.GetInstance ().GetGpId ()) {
							this.mBattleForts [i].Defends.Add (j, new List<int>());
							for (int k = 0; k < dd.Get ("t").GetLength (); k++) {
								this.mBattleForts [i].Defends [j].Add (dd.Get ("t").Get (k).GetInt ());
							}
						}
					}
				}
			}
			if (isNeedBroadcast_) {
				EventNotificationCenter.GetInstance ().Broadcast ("LoadTeam");
			}
		}
	}
}
