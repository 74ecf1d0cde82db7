/*
 * One defence slot of a guild war stronghold. It shows the team placed there and a button whose
 * label and action depend on the panel's StrongHoldEnterType and on who owns the team. The panel
 * creates one slot per position with a 1-based index and refreshes it with the slot's JSON, or
 * null for an empty slot. The button opens the embattle screen, or sends a leave request with
 * command 30207 for the player's own team in their own guild's stronghold. The leave reply removes
 * the team from the cached fort data, lowers the panel's teamCount, updates the score and empties
 * the slot.
 */
using Base;
using UnityEngine;
using System.Collections.Generic;

public class GuildWarStationItemController : MonoBehaviour {

	public GameObject button;
	
	public UILabel buttonLab; 
	
	public UILabel guildNameLab;
	public UILabel playerNameLab;
	
	public GameObject preItem;
	
	/// <summary>
	/// Unit icon anchors; a team's t array must not have more entries than this array.
	/// </summary>
	public GameObject[] pos = new GameObject[6];
	
	private string id_;
	
	private string gpId_;
	
	/// <summary>
	/// 1-based slot number, sent to the server and used as the key in the fort's Defends.
	/// </summary>
	private int index_;
	
	
	private GuildWarStationPanelController parentCtr_;
	
	public static GuildWarStationItemController Create(int index, GuildWarStationPanelController parentCtr, GameObject parent, GameObject preItem, JsonValue json){
		GameObject go = NGUITools.AddChild(parent, preItem);
		go.SetActive(true);
		GuildWarStationItemController controller = go.GetComponent<GuildWarStationItemController>();
		controller.parentCtr_ = parentCtr;
		controller.index_ = index;
		controller.RefreshTeam(json);
		return controller;
	}
	
	public void Init(){
		
	}
	
	public void SetGuildName(string d){
		guildNameLab.text = d;
	}
	
	public void RefreshTeam(JsonValue json){
		
		// The button starts visible on each refresh; the branches below may hide it again.
		button.SetActive(true);
		
		UIEventListener.Get(button).onClick = this.OnClickButton;
		for (int i = 0; i < pos.Length; i ++){
			// Old unit icons are removed before the new team is drawn.
			BJUtility.PurgeChildren(pos[i]);
		}
		if (json != null){
			id_ = json.Get("d").GetString();
			gpId_ = json.Get("gpId").GetString();
			playerNameLab.text = json.Get("name").GetString();
			JsonValue js = json.Get("t");
			for (int i = 0; i < js.GetLength(); i ++){
				GuildBattleIcomCtr.Create(preItem, pos[i], js.Get(i).Get("id").GetInt(), js.Get(i).Get("l").GetInt(), js.Get(i).Get("rl").GetInt(), js.Get(i).Get("s").GetInt(), js.Get(i).Get("hp").GetFloat());
			}
		}
		else{
			
			id_ = string.Empty;
			gpId_ = string.Empty;
			guildNameLab.text = string.Empty;
			playerNameLab.text = string.Empty;
			
			// An empty slot in another power's stronghold shows no button.
			if (parentCtr_.StrongHoldEnterType == 2){
				button.SetActive(false);
			}
		}
		
		if (parentCtr_.StrongHoldEnterType == 0){
			buttonLab.text = LanguageManager.GetInstance().GetText("g_b_b_0");
		}
		else if (parentCtr_.StrongHoldEnterType == 1){
			//自己公会的膜拜点
			if (gpId_ == string.Empty){
				buttonLab.text = LanguageManager.GetInstance().GetText("g_b_b_0");
			}
			else if (gpId_ == PlayerInfo.GetInstance().GetGpId()){
				buttonLab.text = LanguageManager.GetInstance().GetText("g_b_b_2");
			}
			else{
				button.SetActive(false);
			}
		}
		else if (parentCtr_.StrongHoldEnterType == 2){
			buttonLab.text = LanguageManager.GetInstance().GetText("g_b_b_1");
		}
	}
	
	private void OnClickButton(GameObject go){
		// The actions match the labels chosen in RefreshTeam; a type 1 slot holding another
		// player's team does nothing.
		if (parentCtr_.StrongHoldEnterType == 0){
			GuildWarEmbattleCtr.Create(parentCtr_.StrongHoldEnterType, parentCtr_.x_, parentCtr_.y_, index_, parentCtr_);
		}
		else if (parentCtr_.StrongHoldEnterType == 1){
			if (gpId_ == string.Empty){
				GuildWarEmbattleCtr.Create(parentCtr_.StrongHoldEnterType, parentCtr_.x_, parentCtr_.y_, index_, parentCtr_);
			}
			else if (gpId_ == PlayerInfo.GetInstance().GetGpId()){
				LoadLeaveTeam();
			}
		}
		else if (parentCtr_.StrongHoldEnterType == 2){
			GuildWarEmbattleCtr.Create(parentCtr_.StrongHoldEnterType, parentCtr_.x_, parentCtr_.y_, index_, parentCtr_);
		}
	}
	
	private void LoadLeaveTeam(){
		SocketNetCommand command = new SocketNetCommand(this, 30207, LoadOver, GuildManager.GetInstance().GuildBattleErrorCode);
		command.AddField("index", index_);
		command.AddField("x", parentCtr_.x_);
		command.AddField("y", parentCtr_.y_);
		SocketManager.GetInstance().Send(command);
	}
	
	public void HideBtn(){
		button.SetActive(false);
	}
	
	private void LoadOver(JsonValue json){
		for (int i = 0; i < GuildManager.GetInstance().GetBattleFort().Count; i ++){
			GuildBattleFortTeamInfo info =GuildManager.GetInstance().GetBattleFort()[i];
			// Finds the cached fort at this panel's coordinates; break ends the search once the
			// team is removed.
			if (info.X == parentCtr_.x_ && 
			   info.Y == parentCtr_.y_){
				if (info.Defends.ContainsKey(index_)){
					info.Defends.Remove(index_);
					break;
				}
			}

		}
		// teamCount is shared with the panel; lowering it before RefreshScore keeps the shown
		// output in step.
		this.parentCtr_.teamCount --;
		this.parentCtr_.RefreshScore();
		// Redraws the slot as empty.
		RefreshTeam(null);
	}
	
	public void ShowBtn(){
		button.SetActive(true);
	}
}
