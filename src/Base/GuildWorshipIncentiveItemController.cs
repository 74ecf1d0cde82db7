/*
 * Fills one row of the worship/incentive list with the member's icon, level, name and duty, plus a
 * confirm button whose title and visibility depend on the member and the viewer. The owning list
 * calls Refresh with its shared state and assigns actOnClick. Pressing the button sends the stored
 * member back through that callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SystemDelegate;
using NGUITable;

namespace Base
{
    public class GuildWorshipIncentiveItemController
	{
		private LSharpBehavior mBehavior;
		
		#region 玩家信息
		private UISprite mPlayerIcon;
		private UILabel mPlayerLvLabel;
		private UILabel mPlayerNameLabel;
		private UILabel mJobLabel;
		#endregion
		
		GuildStandConfirmBtnController confirmController;
		public Action<GuildMemberInfo> actOnClick;
		GuildMemberInfo mGuildMemberInfo;
	 	
	 	public GuildWorshipIncentiveItemController(LSharpBehavior behavior){
			mBehavior = behavior;
			mPlayerIcon = mBehavior.GetSprite("guild_itemplayer_sprite");
			mPlayerLvLabel = mBehavior.GetLabel("guild_playerlv_label");
			mPlayerNameLabel = mBehavior.GetLabel("guild_playername_label");
			mJobLabel = mBehavior.GetLabel("guild_job_label");
			
			// The title starts empty; Refresh sets it to worship or incentive.
			confirmController = new GuildStandConfirmBtnController(mBehavior, string.Empty);
			confirmController.actConfirmDown = OnConfirm;
			Init();
		}
	 	
		// 创建入口
	 	public static GuildWorshipIncentiveItemController Create(GameObject parent, GameObject preItem){
	 		GameObject go = NGUITools.AddChild(parent, preItem);
			go.SetActive(true);
			return BaseBehavior.GetControllerObj<GuildWorshipIncentiveItemController>(go);
	 	}
	 	
	 	public void Start(){
			
		}
		
		private void Init(){
			
		}
		
		public void Refresh(GuildMemberInfo guildMemberInfo, List<string> lUsedMember, bool isHideAllBtn){
			// A null member leaves the row's previous content as it was.
			if(guildMemberInfo == null){
				return;
			}
			mPlayerIcon.spriteName = guildMemberInfo.GetIconId().ToString();
			// Shows the level with a "Lv" prefix, for example "Lv35".
			mPlayerLvLabel.text = "Lv" + guildMemberInfo.GetLevel().ToString();
			mPlayerNameLabel.text = guildMemberInfo.GetName();			
			mJobLabel.text = "(" + GuildCommonFunc.GetDutyStringFromDuty(guildMemberInfo.GetDuty()) + ")";
			// 如果使用过的或自己或使用次数为0，则隐藏按钮
			if(guildMemberInfo.GetId().Equals(PlayerInfo.GetInstance().GetGpId()) 
			   || lUsedMember.Contains(guildMemberInfo.GetId())
			   || isHideAllBtn){
				confirmController.btnObj.SetActive(false);
				return;
			}
			
			confirmController.btnObj.SetActive(true);
			// 根据自己等级判断是膜拜还是奖励
			int myLv = HeroManager.GetInstance().GetHeroInfo().GetLevel();
			// A strictly higher level shows worship; an equal or lower level shows incentive. The
			// list controller uses the same split to choose which command to send.
			if(guildMemberInfo.GetLevel() > myLv){
				confirmController.RefreshTitle(GuildLanguageString.GetInstance().guild_title_worship);
			}
			else{
				confirmController.RefreshTitle(GuildLanguageString.GetInstance().guild_title_incentive);
			}
			
			// Set only when the button is visible, so OnConfirm reports the member whose button
			// was shown last.
			mGuildMemberInfo = guildMemberInfo;
		}
		
		private void OnConfirm(){
			// Does nothing until the owner assigns actOnClick.
			if(actOnClick != null){
				actOnClick(mGuildMemberInfo);
			}
		}
	}
}
