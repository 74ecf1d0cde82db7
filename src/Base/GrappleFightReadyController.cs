/*
 * Shows the pre-battle screen for one grapple opponent, lets the player reorder or adjust their
 * three attack teams, and starts the battle. Create builds the panel, and Init fills in the
 * opponent data, builds the team slots and starts a 60-second countdown. When the countdown ends,
 * the challenge is sent automatically. Dragging one slot onto another swaps the slot controllers
 * and sends the new order to the server, and the reply reloads the shared GrappleInfo. A
 * successful challenge reply is logged to a per-player local file, stored in EidolonGrappleManager
 * and used to open the battle scene, and then the panel closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

namespace Base
{
	public class GrappleFightReadyController 
	{
		const string DATEFORMATE = "HH:mm:ss";
		/// <summary>
		/// Seconds left on the countdown, recomputed every frame by RefreshTimeShow.
		/// </summary>
		private float mTime;
		private LSharpBehavior mBehavior;

		const string PANEL_NAME = "GrappleFightReady";
		private GameObject mExitBtn;
		private GameObject mAdjustBtn;
		private GameObject mChallegeBtn;
		private GameObject mEnerySpriteParent;
		private GameObject mEnerySpriteItem;
		private UILabel mOppentNameLab;
		private UILabel mOppentLevelLab;
		private UILabel mOppentScoreLab;
		private UILabel mOppentScoreValLab;
		private UILabel mOppentGuildLab;
		private UILabel mOppentPowerLab;
		private UILabel mOppentPowerLab1;
		private UILabel myPowerLab;
		private UILabel myPowerLab1;

		private UIGrid teamGrid;
		/// <summary>
		/// Slot objects team_1 to team_3, filled by RefreshMyTeamInfo.
		/// </summary>
		private GameObject[] teamArray = new GameObject[3];
		/// <summary>
		/// items[i] always holds the controller that currently shows slot i + 1, and OnDragEnd
		/// keeps this true by swapping entries.
		/// </summary>
		private GrappleReadyTeamController[] items = new GrappleReadyTeamController[3];
		private UISprite buffIcon;
		private UILabel buffName;
		private BJLanguageTextPair dragTitleText;
		private BJLanguageTextPair enemyEidolonText;
		private UILabel enemyEidolonText1;
		private UILabel totleCombat;
		private UILabel guildText;
		private UILabel titleText;
		private UILabel myPowerText;
		private BJLanguageTextPair mAdjustBtnText;
		private UILabel vsBtnLab;
		private UIComponent mRoot;
		/// <summary>
		/// Opponent json passed to Create, read again for the challenge key, the opponent score and
		/// the battle target info.
		/// </summary>
		private JsonValue targetJson;
		/// <summary>
		/// Reward part of the battle reply, set in BattleSuccess before ToJson reads it.
		/// </summary>
		private JsonValue rewardJson;
		private UILabel countDownLab;
		private UILabel countDownValLab;
		private KnapsackIconView enemyIconView;

		/// <summary>
		/// Registers the panel object with UIManager as an unclosable panel, then looks up all
		/// widgets; Init writes into those widgets, so it must run after this.
		/// </summary>
		public GrappleFightReadyController (LSharpBehavior behavior)
		{
			mBehavior = behavior;
			UIManager.GetInstance ().AddUnClosePanel(mBehavior.gameObject);

			InitModol ();
		}


		/// <summary>
		/// Instantiates the panel, gets its controller and fills it from the opponent json through
		/// Init.
		/// </summary>
		public static GrappleFightReadyController Create(JsonValue json)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject (PANEL_NAME);
			GrappleFightReadyController ctrl = BaseBehavior.GetControllerObj<GrappleFightReadyController> (go);
			ctrl.Init (json);
			return ctrl;
		}


		/// <summary>
		/// Looks up every widget by name and wires the three buttons. The countdown label starts at
		/// 60 until the coroutine overwrites it.
		/// </summary>
		private void InitModol()
		{
			mExitBtn = mBehavior.GetCtrl ("exit_btn");
			mAdjustBtn = mBehavior.GetCtrl ("adjust_btn");
			mChallegeBtn = mBehavior.GetCtrl ("vs_btn");
			mRoot = mBehavior.GetComponent<UIComponent> ();

			enemyIconView = mBehavior.GetCtrl ("enemyHead_icon").GetComponent<KnapsackIconView>();

			UIEventListener.Get (mExitBtn).onClick = OnExit;
			UIEventListener.Get (mAdjustBtn).onClick = OnAdjust;
			UIEventListener.Get (mChallegeBtn).onClick = OnSendChallege;

			mEnerySpriteParent = mBehavior.GetCtrl ("enemySprite_parent");
			mEnerySpriteItem = mBehavior.GetCtrl ("enemySprite_item");

			mOppentNameLab = mBehavior.GetLabel ("enemyName_lab");
			mOppentLevelLab = mBehavior.GetLabel ("enemyLevel_lab");
			mOppentScoreLab = mBehavior.GetLabel ("enemyScore_lab");
			mOppentScoreValLab = mBehavior.GetLabel ("score_val_lab");
			mOppentGuildLab = mBehavior.GetLabel ("guild_val_lab");
			mOppentPowerLab = mBehavior.GetLabel ("power_val_lab");
			mOppentPowerLab1 = mBehavior.GetLabel ("power_val_lab1");
			myPowerLab = mBehavior.GetLabel ("myPower_val_lab");
			myPowerLab1 = mBehavior.GetLabel ("myPower_val_lab1");

			teamGrid = mBehavior.GetGrid ("team_grid");
			buffIcon = mBehavior.GetSprite ("myBuff_icon");
			buffName = mBehavior.GetLabel ("myBuff_lab");

			dragTitleText = mBehavior.GetTextPair ("adjust_lab");
			enemyEidolonText = mBehavior.GetTextPair ("enemySprits_lab");
			enemyEidolonText1 = mBehavior.GetLabel ("enemySprits_lab1");
			totleCombat = mBehavior.GetLabel ("enemyPower_lab");
			guildText = mBehavior.GetLabel ("enemyGuild_lab");
			titleText = mBehavior.GetLabel ("title_lab");
			myPowerText = mBehavior.GetLabel ("myPower_lab");
			mAdjustBtnText = mBehavior.GetTextPair ("adjust_team_btn_label");
			vsBtnLab = mBehavior.GetLabel ("vs_btn_lab");

			countDownLab = mBehavior.GetLabel ("countDownLab");
			countDownValLab = mBehavior.GetLabel ("countDownValLab");
			countDownLab.text = LanguageManager.GetInstance().GetText("snap_up_act_time");
			countDownValLab.text = "60";

			// The drag listener is removed again in OnDestroy; the NextFrame listener is keyed by
			// this behavior's instance id.
			EventNotificationCenter.GetInstance ().AddListener<int,int> ("grapple_team_drag_event", OnDragEnd);
			mRoot.AddEventListener("NextFrame", NextFrame, mBehavior.GetInstanceID().ToString());
		}

		/// <summary>
		/// Runs on the root's NextFrame event and applies the localized texts.
		/// </summary>
		private void NextFrame(GameObject go)
		{
			RefreshText ();
		}

		private void RefreshText()
		{
			dragTitleText.Refresh ();
			enemyEidolonText.Refresh ();
			// Copied only after enemyEidolonText.Refresh above, so the second label matches the
			// freshly localized one.
			enemyEidolonText1.text = enemyEidolonText.label.text;
			totleCombat.text = LanguageManager.GetInstance ().GetText ("grapple_totle_power_text");
			guildText.text = LanguageManager.GetInstance ().GetText ("player_societyLordLabel");
			titleText.text = LanguageManager.GetInstance ().GetText ("eidolon_grapple_title");
			myPowerText.text = LanguageManager.GetInstance ().GetText ("grapple_my_power_text");
			mAdjustBtnText.Refresh ();
			vsBtnLab.text = LanguageManager.GetInstance ().GetText ("grapple_battle_challege");
		}

		/// <summary>
		/// dragId and touchId are 1-based slot numbers. Example: dragging slot 1 onto slot 3
		/// relabels items[0] as 3 and items[2] as 1, then swaps them, so items[0] now holds the
		/// former third team shown as slot 1. The team arrays are then collected in slot order and
		/// sent with ChangeTeam.
		/// </summary>
		private void OnDragEnd(int dragId, int touchId)
		{
			items[dragId - 1].RefreshItem (touchId);
			items[touchId - 1].RefreshItem (dragId);
			GrappleReadyTeamController team = items [dragId - 1];
			items [dragId - 1] = items [touchId - 1];
			items [touchId - 1] = team;
			teamGrid.repositionNow = true;

			JsonValue attackTeam = JsonValue.Array ();
			foreach(GrappleReadyTeamController controller in items)
			{
				attackTeam.Add (controller.GetAttackTeamJson ());
			}
			ChangeTeam (attackTeam);
		}

		/// <summary>
		/// Sends the reordered teams together with the buff ids and dragon id already held in
		/// GrappleInfo, so only the team order changes; ChangeSucess handles the reply.
		/// </summary>
		private void ChangeTeam(JsonValue jsonArray)
		{
			GrappleInfo info = EidolonGrappleManager.GetInstance ().GetGrappleInfo ();
			SocketNetCommand command = new SocketNetCommand ((short)SocketCommands.CMD_TEAM_ADJUST, ChangeSucess);
			command.AddField ("teams", jsonArray);
			command.AddField ("buffIds", GetBuffIdsJson (info.GetAttackBuffs()));
			command.AddField ("dragonId", info.GetAttackDragonId());
			SocketManager.GetInstance ().Send (command);
		}

		/// <summary>
		/// Copies the ids into a json array in list order; an empty list gives an empty array.
		/// </summary>
		private JsonValue GetBuffIdsJson(List<int> buffs)
		{
			JsonValue json = JsonValue.Array ();
			for (int i = 0; i < buffs.Count; i++) {
				json.Add (buffs [i]);
			}
			return json;
		}

		/// <summary>
		/// Replaces the attack setup in the shared GrappleInfo with the server's
		/// eidolonFightingInfo, so later reads see the new order.
		/// </summary>
		private void ChangeSucess(JsonValue json)
		{
			GrappleInfo info = EidolonGrappleManager.GetInstance ().GetGrappleInfo ();
			info.InitFightingInfo (json.Get ("eidolonFightingInfo"));
		}

		public void OnDestroy()
		{
			EventNotificationCenter.GetInstance ().RemoveListener<int,int> ("grapple_team_drag_event", OnDragEnd);
		}

		/// <summary>
		/// Fills the opponent labels and icon, lists the opponent's members, builds the player's
		/// team slots and starts the countdown.
		/// </summary>
		private void Init(JsonValue json)
		{
			targetJson = json;
			enemyIconView.Refresh (json.Get ("icon").GetInt(), json.Get("runesLevel").GetInt(), false);

			mOppentNameLab.text = json.Get ("name").GetString ();
			mOppentLevelLab.text = json.Get ("level").GetInt ().ToString();
			mOppentScoreLab.text = LanguageManager.GetInstance ().GetText ("GrapplePlayerPointLab");
			int socre = json.Get ("fightingInfo").Get ("score").GetInt ();
			// A negative opponent score is shown as 0.
			socre = socre >= 0 ? socre : 0;
			mOppentScoreValLab.text = socre.ToString();
			mOppentGuildLab.text = json.Get ("societyName").GetString ();
			string str = mOppentPowerLab.text = json.Get ("battleCombat").GetInt ().ToString();
			mOppentPowerLab1.text = str;
			JsonValue team = json.Get ("fightingInfo");
			RefrenceOppentTeam (team);

			RefreshMyTeamInfo ();

			// The deadline is the current game time plus 60, and RefreshTimeShow counts down to
			// it.
			mBehavior.StartCoroutine (RefreshTimeShow (GameManager.GetInstance ().GetCurrentTime () + 60)); 
		}

		/// <summary>
		/// Rebinds team_1 to team_3, initialises each one with its 1-based slot and sums their
		/// powers. For example, 1200 + 900 + 0 shows 2100 in both labels. The adjust panel also
		/// gets this method as its delegate, so it can run again.
		/// </summary>
		private void RefreshMyTeamInfo()
		{
			int myPower = 0;
			for (int i = 0; i < teamArray.Length; i++) {
				teamArray [i] = mBehavior.GetCtrl ("team_" + (i + 1));
				items [i] = BaseBehavior.GetControllerObj<GrappleReadyTeamController> (teamArray [i]);
				items [i].Init (i + 1);
				myPower += items [i].GetTeamPower ();
			}
			myPowerLab.text = myPower.ToString();
			myPowerLab1.text = myPower.ToString();
		}

		/// <summary>
		/// attackTeams is an array of teams, each an array of member ids in which 0 marks an empty
		/// place. Each id is looked up as a string key in memberInfoJo, and members whose icon id
		/// is below 70000 are skipped. The rest are sorted by ascending icon id, so 70012 and 70003
		/// become 70003 and 70012, and each one gets an item cloned from the template.
		/// </summary>
		private void RefrenceOppentTeam(JsonValue json)
		{
			JsonValue team = json.Get ("attackTeams");
			List<MemberInfo> list = new List<MemberInfo> ();
			for (int i = 0; i < team.GetLength (); i++) 
			{
				for(int j = 0; j < team.Get(i).GetLength(); j++)
				{
					int icon = team.Get(i).Get(j).GetInt();
					if(icon == 0) continue;
					int iconId = json.Get ("memberInfoJo").Get (icon.ToString ()).Get ("icon").GetInt ();
					if(iconId < 70000) continue;
					int starId = json.Get ("memberInfoJo").Get (icon.ToString ()).Get ("star").GetInt ();
					int runLv = json.Get ("memberInfoJo").Get (icon.ToString ()).Get ("runesLevel").GetInt ();
					MemberInfo info = new MemberInfo (iconId, starId, runLv);
					list.Add(info);
				}
			}
				
			list.Sort (delegate(MemberInfo a, MemberInfo b) {
				if (a.iconId < b.iconId) { return -1; }   
				else if (a.iconId > b.iconId) { return 1; }   
				else { return 0; }
			});

			foreach (MemberInfo info in list) 
			{
				GrappleFightReadyItemController ctrl = GrappleFightReadyItemController.Create(mEnerySpriteParent, mEnerySpriteItem, info.iconId, info.starId, info.runesLevel);
			}
			// The template is hidden after cloning; each clone is activated in
			// GrappleFightReadyItemController.Create.
			mEnerySpriteItem.SetActive (false);
			mEnerySpriteParent.GetComponent<UIGrid> ().Reposition ();
		}
		/// <summary>
		/// Set on the first send so that clicks and the countdown cannot send the challenge twice;
		/// only OnFail clears it, and a success closes the panel.
		/// </summary>
		bool isSendChallege = false;
		/// <summary>
		/// Sends the battle request, with the server identifying the opponent by the enemyKey from
		/// the json given to Create.
		/// </summary>
		private void OnSendChallege(GameObject go)
		{
			if (!isSendChallege) {
				isSendChallege = true;
				SocketNetCommand command = new SocketNetCommand (mBehavior, (short)SocketCommands.CMD_EIDOLON_BATTLE, BattleSuccess,OnFail);
				command.AddField ("enemyKey", targetJson.Get ("enemyKey").GetString ());
				SocketManager.GetInstance ().Send (command);
			}
		}

		private void OnFail(JsonValue json)
		{
			isSendChallege = false;
		}
		/// <summary>
		/// Handles the battle reply: it logs the reply locally, broadcasts a loss, applies rewards,
		/// stores battle state in the manager and opens the battle scene.
		/// </summary>
		private void BattleSuccess(JsonValue json)
		{
			// Battle replies are kept in one local json file per player id, grouped under a
			// month_day key such as 3_14.
			JsonValue MJson = BJUtility.ReadJsonFromFile ("EidolonGrapple/EidolonGrappleBattleData_"+PlayerInfo.GetInstance().GetGpId());
			if (MJson == null) {
				MJson = new JsonValue ();
			}
			string mKey = DateTime.Now.Month + "_" + DateTime.Now.Day;
			if (!MJson.HasKey (mKey)) {
				MJson.Add (mKey, JsonValue.Array ());
			}
			MJson.Get (mKey).Add (json);

			string filePath = BJUtility.GetWritablePath ("EidolonGrapple");
			if (!Directory.Exists (filePath)) {
				Directory.CreateDirectory (filePath);
			}
			// Only the current day's key is written, so entries under other day keys in the file
			// just read are not kept.
			BJUtility.WriteJsonToFile (new JsonValue ().Add (mKey, MJson.Get (mKey)), "EidolonGrapple/EidolonGrappleBattleData_" + PlayerInfo.GetInstance ().GetGpId ());
			int isWin = json.Get ("isWin").GetInt ();
			// An isWin value of 0 counts as a loss and is broadcast to listeners.
			if (isWin == 0) {
				EventNotificationCenter.GetInstance ().Broadcast ("grapple_battle_lost_event");
			}

			RewardInfo rewardInfo = new RewardInfo (json);
			rewardJson = json.Get ("rewardInfo");
			RewardManager.GetInstance ().ProcessCurrency (rewardInfo, false, false);

			JsonValue battleParams = json.Get ("battleParams");
			int rank = json.Get ("rank").GetInt ();
			int battleCount = json.Get ("battleTimes").GetInt ();
			int streakScore = json.Get ("winAddScoreByStreaking").GetInt ();
			int winAddScore = json.Get ("winAddScore").GetInt ();
			int loseCostScore = json.Get ("loseCostScore").GetInt ();

			// Manager state is filled before Wrap and the scene are created. ToJson reads
			// rewardJson, which was already set above.
			EidolonGrappleManager grappleMagr = EidolonGrappleManager.GetInstance ();
			grappleMagr.GetGrappleInfo ().SetBattleCount (battleCount);
			grappleMagr.SetResultJson (json.Get ("isWinJa"));
			grappleMagr.SetTargetInfo (ToJson ());
			grappleMagr.SetIsRecordMode (false);
			grappleMagr.SetIsRever (false);
			grappleMagr.SetBattleParams (battleParams);
			grappleMagr.SetBattleIndex (0);

			// Passes the first battle, the result, the player's score (negative read as 0), the
			// opponent's stored score and the score changes from the reply.
			GrappleBattleSceneHandler.Wrap (battleParams.Get (0), isWin, false, grappleMagr.GetGrappleInfo ().GetScore(), targetJson.Get("fightingInfo").Get("score").GetInt(), streakScore, winAddScore, loseCostScore, targetJson);

			string sceneName = BattleSceneFactory.GetSceneName (TBBattleType.grappleBattle,battleParams.Get(0));
			BattlePlayerScene scene = new BattlePlayerScene (battleParams.Get (0), sceneName);
			scene.Init (sceneName, true);
			// The scene goes back to the current scene when it ends; the rounds controller is
			// created with it, and then this panel closes.
			scene.SetLastScene (HTSceneManager.GetInstance ().GetCurrentScene ());
			scene.SetBackUIState (SceneBackUIState.storeContent);
			GrappleRoundsController.Create (scene, 1);
			OnExit (null);
		}

		/// <summary>
		/// Bundles three parts into one object that is stored as the manager's target info: the
		/// opponent json, the player's VIP level, name, icon, buffs, members and team, and the
		/// reward info.
		/// </summary>
		private JsonValue ToJson()
		{
			JsonValue json = new JsonValue ();
			json.Add ("attackVip", VipManager.GetInstance ().GetVipLevel ());
			json.Add ("attackName", PlayerInfo.GetInstance().GetName());
			json.Add ("attackIcon", PlayerInfo.GetInstance ().GetIcon ());
			GrappleInfo grappleInfo = EidolonGrappleManager.GetInstance ().GetGrappleInfo ();
			json.Add ("attackBuffId", grappleInfo.GetAttackBuffsJson ());
			json.Add ("attackMemberInfoJ", grappleInfo.GetMemberInfoJson ());
			json.Add ("attackTeam", grappleInfo.GetAttackTeam ());

			JsonValue final = new JsonValue ();
			final.Add ("defendJson", targetJson);
			final.Add ("attackJson", json);
			final.Add ("rewardInfo", rewardJson);
			return final;
		}

		/// <summary>
		/// Opens the adjust panel and passes RefreshMyTeamInfo as its delegate so the slots and
		/// power can be rebuilt.
		/// </summary>
		private void OnAdjust(GameObject go)
		{
			GrappleAdjustController ctrl = GrappleAdjustController.Create ();
			ctrl.SetDelegate (RefreshMyTeamInfo);
		}

		/// <summary>
		/// Ends the root UIComponent; BattleSuccess also calls it with a null argument.
		/// </summary>
		private void OnExit(GameObject go)
		{
			mRoot.End ();
		}


		/// <summary>
		/// Each frame, recomputes the seconds left to the deadline. At zero or below, it waits 0.2
		/// s, sends the challenge and stops. Otherwise it shows only the seconds part of the
		/// remaining time (45 shows 45, 60 shows 0), passes the frame time and remaining seconds to
		/// GlobalConfig.DecTime, and yields until the next frame.
		/// </summary>
		IEnumerator<WaitForSeconds> RefreshTimeShow(long time)
		{
			while (true)
			{
				mTime = float.Parse ((time - GameManager.GetInstance ().GetCurrentTime ()).ToString ());
				if(mTime <= 0)
				{
					yield return new WaitForSeconds(0.2f);
					OnSendChallege(null);
					yield break;
				}
				DateTime dateTime = new DateTime (0);
				dateTime = dateTime.AddSeconds((double)mTime);
				string strTime = string.Empty;
				strTime = dateTime.Second.ToString();

				DateTime dtNow = DateTime.Now;
				countDownValLab.text = strTime;
				GlobalConfig.GetInstance().DecTime(Time.deltaTime,mTime);
				yield return null;
			}
		}

	}
}
