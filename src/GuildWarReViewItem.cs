/*
 * Row for one guild war battle record. It shows win or loss, attack or defence, the enemy level,
 * guild and player, and a replay button. Init fills the row from the record JSON and subscribes to
 * battle_finish_enter. OnReview requests the battle data with command 30216, and OnBattle builds
 * and loads a replay scene. isClick blocks repeated requests until the battle-finish event or a
 * failure clears it, and OnDestroy removes the subscription.
 */
using UnityEngine;
using System.Collections.Generic;
using SystemDelegate;
using Base;

public class GuildWarReViewItem : MonoBehaviour {
	public UISprite resultSpr;// 结果－胜or负
	public UISprite attackOrDefendSpr; //攻or守
	public UILabel levelLab; //等级
	public UILabel guildName; //公会名
	public UILabel playerName; //玩家
	public UILabel reviewBtnLab; //回看
	private long id;
	private bool resultIsWin = true;
	private bool attackOrDefend = true;
	private bool isClick;
	
	public void Init(JsonValue json, Dictionary<string, string> names){	
		EventNotificationCenter.GetInstance().AddListener("battle_finish_enter", ResetC);
		id = json.Get("id").GetLong();
		// In the record, a == 1 means attack and w == 1 means win.
		attackOrDefend = json.Get("a").GetInt() == 1;
		resultIsWin = json.Get("w").GetInt() == 1;
		levelLab.text = "LV." + json.Get("el").GetString();
		// The esid value must be a key in names, or the dictionary lookup throws.
		guildName.text = "【" + LanguageManager.GetInstance().GetText("guild_title_label") + "】 " + names[json.Get("esid").GetString()];
		playerName.text = json.Get("en").GetString();
		reviewBtnLab.text = LanguageManager.GetInstance().GetText("g_b_r_r");
		if (resultIsWin){
			NGUIUtility.SetSprite("icon_win_record", this.resultSpr.transform);
		}
		else{
			NGUIUtility.SetSprite("icon_lose_record", this.resultSpr.transform);
		}
		if (attackOrDefend){
			NGUIUtility.SetSprite("attack_icon", this.attackOrDefendSpr.transform);
		}
		else{
			NGUIUtility.SetSprite("defend_icon", this.attackOrDefendSpr.transform);
		}
	}
	
	private void ResetC(){
		isClick = false;
	}
	
	public void OnReview(){
		// Ignored while a request or replay is already running.
		if (isClick){
			return;
		}
		isClick = true;
		this.GetBattleData ();
	}
	
	private void GetBattleData(){
		SocketNetCommand command = new SocketNetCommand(this, 30216, new SystemDelegate.NetDelegate(this.OnBattle), new SystemDelegate.NetDelegate(this.Fail));
		command.AddField("id", id);
		SocketManager.GetInstance().Send(command);
	}
	
	private void Fail(JsonValue json){
		GuildManager.GetInstance ().GuildBattleErrorCode (json);
		// Clearing the flag lets the player try again after an error.
		this.isClick = false;
	}
	
	private void OnBattle(JsonValue json) {
		JsonValue battleParam = json.Get("battleParam");
		// Marks the battle as a replay and forces battleType to 26; the Remove before the Add
		// replaces any existing value.
		battleParam.Add("isVideo", 1);
		int win = (this.resultIsWin) ? 1 : 0;
		battleParam.Remove("battleType");
		battleParam.Add("battleType", 26);
		// Passes 1 for a recorded win and 0 for a loss.
		PlayerBattlePlaySceneHandler.Wrap(battleParam, win);
		string sceneName2 = BattleSceneFactory.GetSceneName(TBBattleType.battleOfHonor, battleParam);
        BattlePlayerScene playerScene2 = new BattlePlayerScene(battleParam, sceneName2);
		playerScene2.Init();
		// The replay scene records the current scene as the one to return to.
		playerScene2.SetBackUIState(SceneBackUIState.storeContent);
		playerScene2.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
		HTSceneManager.GetInstance().LoadScene(playerScene2);
	}
	
	public void OnDestroy(){
		EventNotificationCenter.GetInstance().RemoveListener("battle_finish_enter", ResetC);
	}
}
