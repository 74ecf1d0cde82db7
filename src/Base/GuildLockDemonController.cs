/*
 * Drives the lock-demon panel: it sets three button captions, lays out one stand position per
 * required player from the guild config, and keeps the role models in step with the server. A
 * timer set up in Init requests the info, and both that reply and a successful join feed
 * RefreshRole. RefreshRole places a model per listed member and clears the rest. Each model is
 * renamed to its member's gpId, which is what the join check reads, and call-member sends go
 * through GuildOperatorLimit.
 */
using System;
using Base;
using Holoville.HOTween;
using UnityEngine;

namespace Base
{
	public class GuildLockDemonController {
		private const string GUI_PATH = "GuildLockDemonPanel";
		
		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private BaseStandWindowUiController mUiController;
		private GameObject mCallMemberBtn;
		private GameObject mJoinBtn;
		private GameObject mRuleBtn;
		private BJLanguageTextPair mCallMemberTitle;
		private BJLanguageTextPair mJoinTitle;
		private BJLanguageTextPair mRuleTitle;
		/// <summary>
		/// Both arrays have one slot per required player. mPos holds the fixed stand points, and
		/// mRoleObj holds the model standing on each point, or null.
		/// </summary>
		private GameObject[] mPos;
		private GameObject[] mRoleObj;
		
		/// <summary>
		/// Seconds between info requests, passed as the last argument to Timer.Create in Init.
		/// </summary>
		private readonly float guild_refresh_lockdemoninfo_seconds = 10.0f;
		
		public GuildLockDemonController(LSharpBehavior behavior) {
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent> ();
			mUiController = new BaseStandWindowUiController(mBehavior, string.Empty, null);
			mUiController.actOnClose = OnClose;
			mCallMemberBtn = mBehavior.GetCtrl("guild_callmember_btn");
			mJoinBtn = mBehavior.GetCtrl("guild_join_btn");
			mRuleBtn = mBehavior.GetCtrl("guild_rule_btn");
			
			mCallMemberTitle = mBehavior.GetTextPair("guild_callmembertitle_label");
			mCallMemberTitle.key = GuildLanguageString.GetInstance().guild_title_call_member;
			mJoinTitle = mBehavior.GetTextPair("guild_jointitle_label");
			mJoinTitle.key = GuildLanguageString.GetInstance().guild_title_join_lock;
			mRuleTitle = mBehavior.GetTextPair("guild_ruletitle_label");
			mRuleTitle.key = GuildLanguageString.GetInstance().guild_title_rule;
			
			int num = GuildManager.GetInstance().GetGuildConfig().guildLockDemonNeedPlayerNum;
			mRoleObj = new GameObject[num];
			mPos = new GameObject[num];
			for(int i=0; i<num; ++i) {
				// Position controls are numbered from 1, so slot i reads guild_playerpos(i+1)_go.
				// With a config of 3, that is pos1 to pos3.
				mPos[i] = mBehavior.GetCtrl("guild_playerpos" + (i+1) + "_go");
			}
			
			UIEventListener.Get(mJoinBtn).onClick = OnJoin;
			UIEventListener.Get(mCallMemberBtn).onClick = OnCallMember;
			UIEventListener.Get(mRuleBtn).onClick = OnRule;
			
			Init();
		}
		
		public static GuildLockDemonController Create() {
			GameObject source = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			return BaseBehavior.GetControllerObj<GuildLockDemonController>(source);
		}
		
		private void Init() {
			// This only re-resolves the captions. No models appear until an info reply or a join
			// reply arrives.
			Refresh();
			
			Timer timer = Timer.Create(mBehavior.gameObject, OnTimer, 0.0f, guild_refresh_lockdemoninfo_seconds);
			timer.StartTimer();
		}
		
		private void OnTimer(float time) {
			SendGetLickDemonInfo();
		}
		
		public void Refresh() {
			mCallMemberTitle.Refresh();
			mRuleTitle.Refresh();
			mJoinTitle.Refresh();
		}
		
		private void OnClose() {
			// Withdraws this panel's send method from the limiter before the panel ends.
			GuildOperatorLimit.GetInstance().Remove(SendCallMemberCommand);
			
			mRoot.End();
		}
		
		private void OnRule(GameObject go) {
			GuildLockDemonRuleController.Create();
		}
		
		private void OnCallMember(GameObject go) {
			GuildOperatorLimit.GetInstance().Call(SendCallMemberCommand, GuildManager.GetInstance().GetGuildConfig().guildChatSpaceTime);
		}
		
		private void OnJoin(GameObject go) {
			
			// The check reads only the models on screen, so before the first reply it reports not
			// joined and the request goes to the server.
			if(!IsAlreadyJoin()) {
				SendJoinLickDemon();
			} else {
				GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().tip_lockdemon_already_join);
			}
		}
		
		private bool IsAlreadyJoin() {
			string gpid = PlayerInfo.GetInstance().GetGpId();
			for(int i=0; i<mRoleObj.Length; ++i) {
				if(mRoleObj[i] == null) {
					continue;
				}
				if(mRoleObj[i].name.Equals(gpid)) {
					return true;
				}
			}
			
			return false;
		}
		
		private void CreateRole(string gpid, int pos) {
			// Indexes beyond the configured slots are ignored, which drops any extra members the
			// server lists.
			if(pos < 0 || pos >= mPos.Length) {
				return;
			}
			if(mRoleObj[pos] != null) {
				// If the same member is already in this slot, the model is kept rather than
				// rebuilt on every reply.
				if(mRoleObj[pos].name.Equals(gpid)) {
					return;
				}
				GameObject.Destroy(mRoleObj[pos]);
				mRoleObj[pos] = null;
			}
			
			// Every slot's model is built from the current player's hero character id. The gpid is
			// used only as the object's name.
			mRoleObj[pos] = CharactorFactory.GetInstance().LoadCharactor(HeroManager.GetInstance().GetHeroInfo().GetCharactorId(), mPos[pos]);
			CharactorFactory.GetInstance().AdaptToUIShow(mRoleObj[pos], false);
			
			if(mRoleObj[pos] == null) {
				return;
			}
			
			mRoleObj[pos].name = gpid;
			mRoleObj[pos].AddComponent<SpinWithMouse>();
		}
		
		private void RefreshRole(JsonValue jsonValue) {
			JsonValue memberInfo = jsonValue.Get("memberInfo");
			for(int i=0; i<memberInfo.GetLength(); ++i) {
				CreateRole(memberInfo.Get(i).Get("gpId").GetString(), i);
			}
			// Slots past the member count are cleared. With 3 slots and 1 member, slot 0 is placed
			// and slots 1 and 2 are destroyed.
			for(int i=memberInfo.GetLength(); i<mRoleObj.Length; ++i) {
				if(mRoleObj[i] != null) {
					GameObject.Destroy(mRoleObj[i]);
					mRoleObj[i] = null;
				}
			}
		}
		
		private void SendGetLickDemonInfo() {
			SocketNetCommand cmd = new SocketNetCommand(mBehavior, SocketCommand.GUILD_GLOBAL_BOSS_GET_INFO, GetLockDemonInfo, GetLockDemonInfoFail);
			SocketManager.GetInstance().Send(cmd);
		}
		
		private void GetLockDemonInfo(JsonValue jsonValue) {
			RefreshRole(jsonValue);
		}
		
		private void GetLockDemonInfoFail(JsonValue jsonValue) {
			GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().tip_get_lockdemon_info_fail);
		}
		
		private void SendJoinLickDemon() {
			SocketNetCommand cmd = new SocketNetCommand(mBehavior, SocketCommand.GUILD_GLOBAL_BOSS_APPLY, JoinLockDemon, JoinLockDemonFail);
			SocketManager.GetInstance().Send(cmd);
		}
		
		private void JoinLockDemon(JsonValue jsonValue) {
			RefreshRole(jsonValue);
		}
		
		private void JoinLockDemonFail(JsonValue jsonValue) {
			GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().tip_join_lockdemon_fali);
		}
		
		private void SendCallMemberCommand() {
			SocketNetCommand cmd = new SocketNetCommand(mBehavior, SocketCommand.GUILD_GLOBAL_BOSS_CALL_MEMBER, CallMember, CallMemberFail);
			SocketManager.GetInstance().Send(cmd);
		}
		
		private void CallMember(JsonValue jsonValue) {
			GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().tip_lockdemon_callmember_success);
		}
		
		private void CallMemberFail(JsonValue jsonValue) {
			GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().tip_lockdemon_callmember_fail);
		}
	}
}
