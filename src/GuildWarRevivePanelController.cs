/*
 * Panel that lets the player revive dead units during a guild war, within the guild's revive
 * allowance. Init computes the allowance, listens for LoadTeam and requests the teams. The first
 * LoadTeam builds one GuildWarReviveItem for each unit whose remaining HP is 0 or less. Items
 * report their toggles into selectedEidolons, and OnRevive checks the allowance before sending the
 * ids with command 30208. On success, CallOver removes the revived units from the HP map, adds
 * them to ReliveCount, destroys their items and broadcasts LoadTeam, which updates the remaining
 * count shown.
 */
using System;
using Base;
using UnityEngine;
using System.Collections.Generic;
using SystemDelegate;

public class GuildWarRevivePanelController : MonoBehaviour {
	
	public UILabel title;
	
	public UILabel restReviveLab;
	public UILabel restReviveValue;
	
	public UILabel reviveBtnLab;
	
	public GameObject preItem;
	public UIGrid grid;
	
	//己方所需复活的大魔灵列表
	private List<int> selectedEidolons = new List<int>();
	
	private List<GuildWarReviveItem> items = new List<GuildWarReviveItem>();
	
	/// <summary>
	/// Guards InitEidolon so the items are created only on the first LoadTeam.
	/// </summary>
	private bool isInited;
	
	private List<int> diedEidolons = new List<int>();
	
	public static GuildWarRevivePanelController Create(){
		GameObject go = AssetBundleLoad.Instance.CreateGameObject("GuildWarRevivePanel");
		GuildWarRevivePanelController controller = go.GetComponent<GuildWarRevivePanelController>();
		controller.Init();
		return controller;
	}
	
	private void Init(){
		CountAllCount ();
		title.text = LanguageManager.GetInstance().GetText("guild_war_revieve_title");
		reviveBtnLab.text = LanguageManager.GetInstance().GetText("guild_war_revieve");
		restReviveLab.text = LanguageManager.GetInstance().GetText("guild_war_rest_revive_count");
		restReviveValue.text = (GuildManager.GetInstance().ReliveAllCount - GuildManager.GetInstance().ReliveCount).ToString();
		
		EventNotificationCenter.GetInstance().AddListener("LoadTeam", InitEidolon);
		GuildManager.GetInstance().GetTeams(true);
	}

	//计算可以复活的数量
	public void CountAllCount(){
		//计算时间差
		DateTime now = ActivityDataManager.instance.GetNetTimeDate ();
		// Maps DayOfWeek to 1 (Monday) through 7 (Sunday), so beginDay is counted from Monday.
		int currentWeek = now.DayOfWeek == 0 ? 7 : (int)now.DayOfWeek;
		// Moves to the same week's beginDay; the next line sets the time to beginHour:beginMin.
		DateTime beginDate = now.AddDays (GuildManager.GetInstance ().battleParm.beginDay - currentWeek);
		beginDate = new DateTime(beginDate.Year, beginDate.Month, beginDate.Day, GuildManager.GetInstance().battleParm.beginHour, GuildManager.GetInstance().battleParm.beginMin, 0);
		// The allowance is one batch of guildReliveCount plus one more batch for each full
		// guildReliveCdTime since the start. Example: beginDay 3 at 09:00, now Thursday 10:00, so
		// t = 90000 s. With a 36000 s cooldown the cast gives 2, so the total is 3 ×
		// guildReliveCount. Before the start t is negative, and the cast truncates toward zero.
		double t = (now - beginDate).TotalSeconds;
		//计算可复活量
		GuildManager.GetInstance ().ReliveAllCount = GuildManager.GetInstance ().battleParm.guildReliveCount +
			(int)(t / GuildManager.GetInstance ().battleParm.guildReliveCdTime) * GuildManager.GetInstance ().battleParm.guildReliveCount;
	}

	private void InitEidolon(){
		// Runs on every LoadTeam, including the one CallOver broadcasts, so the remaining count
		// stays current.
		this.restReviveValue.text = (GuildManager.GetInstance().ReliveAllCount - GuildManager.GetInstance().ReliveCount).ToString();
		if (isInited){
			return;
		}
		isInited = true;
		Dictionary<int, float> remainHps = GuildManager.GetInstance().GuildWarPlayerHpRemain;
		foreach(KeyValuePair<int, float> kv in remainHps){	
			if (kv.Value <= 0f){
				diedEidolons.Add(kv.Key);
				GuildWarReviveItem  item = GuildWarReviveItem.Create(this.preItem, this.grid.gameObject, kv.Key, RefreshSelecetItems);
				items.Add(item);
			}
		}
		// Lays out the newly added items.
		grid.repositionNow = true;
	}
		
	public void OnRevive(){
		// With nothing selected, no request is sent.
		if (selectedEidolons.Count == 0){
			return;
		}
		// Recomputed so that cooldowns which ended after the panel opened count toward the check.
		CountAllCount();
		if (GuildManager.GetInstance().ReliveAllCount - GuildManager.GetInstance().ReliveCount < selectedEidolons.Count){
			WeakTipController.Create (LanguageManager.GetInstance().GetText("g_b_error_9812"), true);
			return;
		}
		SocketNetCommand command = new SocketNetCommand(30208, CallOver, GuildManager.GetInstance().GuildBattleErrorCode);
		command.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
		command.AddField("eidolonIds", GetSelectedEidolonsJson());
		SocketManager.GetInstance().Send(command);
	}
	
	private void CallOver(JsonValue json){
		List<GuildWarReviveItem> temps = new List<GuildWarReviveItem>();
		// Matching items are collected first and destroyed afterwards, so items is not changed
		// while it is being scanned.
		for (int i = 0; i < items .Count; i ++){
			if (selectedEidolons.Contains( items[i].GetId())){
				temps.Add(items[i]);
			}
		}
		//剩余血量列表 刷新
		for (int i = 0; i < selectedEidolons.Count; i ++){
			if (GuildManager.GetInstance().GuildWarPlayerHpRemain.ContainsKey(selectedEidolons[i])){
				GuildManager.GetInstance().GuildWarPlayerHpRemain.Remove(selectedEidolons[i]);
			}
		}
		// The server accepted the revive, so these units also use up the allowance locally.
		GuildManager.GetInstance().ReliveCount += selectedEidolons.Count;
		selectedEidolons.Clear();//选择列表刷新 清除
		//物体列表刷新 销毁item
		for (int i = 0; i < temps .Count; i ++){
			items.Remove(temps[i]);
			Destroy(temps[i].gameObject);
		}
		grid.repositionNow = true;
		CountAllCount();
		EventNotificationCenter.GetInstance().Broadcast("LoadTeam");
	}
	

	public void OnClose(){
		// Unsubscribes before End so a later LoadTeam broadcast does not reach this panel.
		EventNotificationCenter.GetInstance().RemoveListener("LoadTeam", InitEidolon);
		this.GetComponent<UIComponent>().End();
	}
	
	/// <summary>
	/// Callback from each item; a deselect removes one copy of the id.
	/// </summary>
	public void RefreshSelecetItems(bool isSelect, int id){
		if (isSelect){
			selectedEidolons.Add(id);
		}
		else{
			selectedEidolons.Remove(id);
		}
	}
	
	private JsonValue GetSelectedEidolonsJson(){
		JsonValue json = JsonValue.Array();
		for (int i = 0; i < selectedEidolons.Count; i ++){
			json.Add(selectedEidolons[i]);
		}
		return json;
	}
}
