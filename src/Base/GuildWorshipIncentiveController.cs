/*
 * Shows the guild member list with a worship or incentive button on each row and tracks how many
 * uses are left today. The constructor sets up the window and the endless list, copies the guild
 * member list, and then requests base info with command 23324. That reply sets the remaining count
 * and the ids of members already used, then calls Refresh, which rebuilds the list through
 * OnInitItem. A button click picks worship (23325) or incentive (23326) by comparing levels. A
 * success reply records the member, lowers the count and refreshes again. mUsedMember and
 * mIsHideAllBtn are passed to every row so each row can decide whether to show its button.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using SystemDelegate;
using NGUITable;

namespace Base
{
    public class GuildWorshipIncentiveController
	{
	 	#region static
	 	/// <summary>
	 	/// Asset name given to AssetBundleLoad in Create to build the panel.
	 	/// </summary>
	 	private const string GUI_PATH = "GuildWorshipIncentivePanel";
	 	#endregion
	 	
		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		
		// 基类UIController
		private BaseStandWindowUiController uiController;
		
		// 利用EndlessList的UIController
		private GuildStandEndlessListController endlessListController;
		
		#region Item
		/// <summary>
		/// Template row: it is hidden at construction and passed to the endless list as the item
		/// prefab.
		/// </summary>
		GameObject mPreItem;
		#endregion
		
		List<GuildMemberInfo> mGuildMemberInfo;
		
		#region 可以使用信息
		UILabel mTodayCanUseCount;
		/// <summary>
		/// Uses left today: set from the server's availableCount and lowered by one after each
		/// successful worship or incentive.
		/// </summary>
		int mTodayUseCounts;
		/// <summary>
		/// Ids of members already worshipped or encouraged today; a row hides its button for any id
		/// in this list.
		/// </summary>
		List<string> mUsedMember;
		#endregion
		
		// 临时保存当前点击的member
		string mTempGpid;
		
		// 表现要隐藏
		bool mIsHideAllBtn = false;
	 	
	 	public GuildWorshipIncentiveController(LSharpBehavior behavior){
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			uiController = new BaseStandWindowUiController(mBehavior, GuildLanguageString.GetInstance().guild_title_worshipincentive);
			uiController.actOnClose = OnClose;
			endlessListController = new GuildStandEndlessListController(mBehavior);
			mPreItem = mBehavior.GetCtrl("guild_worshipincentiveitem_go");
			mPreItem.SetActive(false);
			
			mTodayCanUseCount = mBehavior.GetLabel("guild_todayusecount_label");
			
			Init();
		}
	 	
	 	// 创建入口
	 	public static GuildWorshipIncentiveController Create(){
	 		GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			return BaseBehavior.GetControllerObj<GuildWorshipIncentiveController>(go);
	 	}
	 	
	 	public void Start(){
			
		}
		
		private void Init(){
	 		mIsHideAllBtn = false;
			mUsedMember = new List<string>();
			mGuildMemberInfo = new List<GuildMemberInfo>();
			
			List<GuildMemberInfo> guildMembers = GuildManager.GetInstance().GetGuildMemberList();
			// Copies members 1 to Count-1 and then puts member 0 back at the front, so the copy
			// keeps the manager's order. GetRange needs at least one member, because an empty list
			// makes the count argument -1 and the call throws.
			mGuildMemberInfo.AddRange(guildMembers.GetRange(1, guildMembers.Count - 1));
			mGuildMemberInfo.Insert(0, guildMembers[0]);
			
			SendGetBaseInfo();
		}
		
		/// <summary>
		/// Each call rebuilds the whole list. Once the count reaches 0 the hide flag is set and
		/// stays set, so every row hides its button.
		/// </summary>
		public void Refresh(){
			mTodayCanUseCount.text = GuildCommonFunc.GetTextFromKeyArgs(GuildLanguageString.GetInstance().guild_title_today_can_worshipincentivecounts, mTodayUseCounts.ToString());
			if(mTodayUseCounts == 0){
				mIsHideAllBtn = true;
			}
			endlessListController.endlessList.Init(OnInitItem, mGuildMemberInfo.Count, mPreItem);
		}
	 	
	 	/// <summary>
	 	/// The endless list calls this for each row it shows; realIndex is the position in
	 	/// mGuildMemberInfo.
	 	/// </summary>
	 	private void OnInitItem(GameObject go, int realIndex) {
			GuildWorshipIncentiveItemController controller = BaseBehavior.GetControllerObj<GuildWorshipIncentiveItemController>(go);
			
			controller.Refresh(mGuildMemberInfo[realIndex], mUsedMember, mIsHideAllBtn);
			controller.actOnClick = OnClick;
		}
		
		#region GetBaseInfo
		private void SendGetBaseInfo(){
			SocketNetCommand command = new SocketNetCommand(mBehavior, 23324, GetBaseInfo, GetBaseInfoFail);
			SocketManager.GetInstance().Send(command);			
		} 
		
		/// <summary>
		/// Both id arrays go into the same list, because either action uses up that member for the
		/// day.
		/// </summary>
		private void GetBaseInfo(JsonValue jsonValue){
			mTodayUseCounts = jsonValue.Get("availableCount").GetInt();
			GetUsedMember(jsonValue.Get("worshippedGpIds"));
			GetUsedMember(jsonValue.Get("encouragedGpIds"));
			
			Refresh();
		}
		
		public void GetBaseInfoFail(JsonValue jsonValue){
			WeakTipController.Create(LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().tip_get_worshipincentiveinfo_fail), true);
		}
		
		/// <summary>
		/// A missing or non-array field adds nothing.
		/// </summary>
		private void GetUsedMember(JsonValue jsonValue){
			if(!jsonValue.IsArray()){
				return;
			}
			
			for(int i = 0; i < jsonValue.GetLength(); ++ i){
				mUsedMember.Add(jsonValue.Get(i).GetString());
			}
		}
		#endregion
		
		/// <summary>
		/// Members at or below the hero's level get an incentive and higher members get a worship.
		/// For example, member level 30 with hero level 40 sends 23326. This is the same split each
		/// row uses to choose its button title.
		/// </summary>
		private void OnClick(GuildMemberInfo memberInfo){
			// Stored so the shared success handler knows which member to mark as used.
			mTempGpid = memberInfo.GetId();
			if(memberInfo.GetLevel() <= HeroManager.GetInstance().GetHeroInfo().GetLevel()){
				SendIncentive(mTempGpid);
			}
			else{
				SendWorship(mTempGpid);
			}
		}
		
		#region worshipincentive
		private void SendIncentive(string targetGpid){
			SocketNetCommand command = new SocketNetCommand(mBehavior, 23326, WorshipOrIncentive, IncentiveFail);
			command.AddField("targetGpId", targetGpid);
			SocketManager.GetInstance().Send(command);
		}
		
		private void IncentiveFail(JsonValue jsonValue){
			WeakTipController.Create(
				GuildCommonFunc.GetLanguageString(GuildLanguageString.GetInstance().guild_title_incentive) 
			    + GuildCommonFunc.GetLanguageString(GuildLanguageString.GetInstance().guild_title_fail),
			    true
			);
		}
		
		private void SendWorship(string targetGpid){
			SocketNetCommand command = new SocketNetCommand(mBehavior, 23325, WorshipOrIncentive, WorshipFail);
			command.AddField("targetGpId", targetGpid);
			SocketManager.GetInstance().Send(command);
		}
		
		private void WorshipFail(JsonValue jsonValue){
			WeakTipController.Create(
				GuildCommonFunc.GetLanguageString(GuildLanguageString.GetInstance().guild_title_worship) 
			    + GuildCommonFunc.GetLanguageString(GuildLanguageString.GetInstance().guild_title_fail),
			    true
			);
		}
		
		/// <summary>
		/// Success handler for both commands: the reply's currency goes to RewardManager, then the
		/// stored member is marked as used and the list is redrawn.
		/// </summary>
		private void WorshipOrIncentive(JsonValue jsonValue){
			RewardManager.GetInstance().ProcessCurrency(jsonValue);
			mUsedMember.Add(mTempGpid);
			-- mTodayUseCounts;
			Refresh();
		}
		#endregion
		
		/// <summary>
		/// Runs from the window's close action.
		/// </summary>
		private void OnClose(){
			mRoot.End();
		}
	}
	
}
