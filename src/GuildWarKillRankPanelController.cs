/*
 * Shows the guild war kill ranking. Create instantiates the panel prefab, and Init at once sends a
 * ranking request. LoadOver turns the reply into one grid row per entry, plus an empty-state
 * marker. RefreshMyRank then fills the player's own row with a medal sprite, a numeric rank or a
 * no-rank text. The panel only reacts to that single reply and never asks again; OnClose ends its
 * UIComponent.
 */
using UnityEngine;

public class GuildWarKillRankPanelController : MonoBehaviour
{
	public UILabel title;
	public UIGrid grid;
	public GameObject preItem;
	public UILabel noneRank;
	public UILabel rankNum1;
	public UILabel RankNum;
	public UISprite rankSprite;
	public UILabel PlayerName;
	public UILabel PlayerGuildName;
	public UILabel PlayerLevel;
	public UILabel KillCountLab;
	public UILabel KillCountValue;
	public KnapsackIconView iconView;

	public GameObject noContent;
	public UILabel noContentLab;

	public static GuildWarKillRankPanelController Create ()
	{
		GameObject obj = AssetBundleLoad.Instance.CreateGameObject ("GuildWarKillRankPanel");
		GuildWarKillRankPanelController controller = obj.GetComponent<GuildWarKillRankPanelController> ();
		controller.Init ();
		return controller;	
	}

	void Init ()
	{
		LoadKillRank ();
	}

	void LoadKillRank ()
	{
		// The reply goes to LoadOver; failures go to the guild manager's shared battle error
		// handler.
		SocketNetCommand commad = new SocketNetCommand (30213, LoadOver, Base.GuildManager.GetInstance ().GuildBattleErrorCode);
		commad.AddField ("gpId", PlayerInfo.GetInstance ().GetGpId ());
		SocketManager.GetInstance ().Send (commad);
	}

	void LoadOver (JsonValue json)
	{
		noContentLab.text = LanguageManager.GetInstance ().GetText ("none_tip_lab");
		JsonValue array = json.Get ("killRanks");
		Debug.Log ("---------killRanksJson:" + array.GetLength ());
		// Rows are created in the order of the killRanks array, so the server's order is the
		// display order.
		for (int i = 0; i < array.GetLength (); i++) {
			GuildWarKillRankItemController.Create (grid.gameObject, preItem, array.Get (i));
		}

		// An empty list shows the noContent node; any entry hides it.
		if (array.GetLength () <= 0) {
			noContent.SetActive (true);
		} else {
			noContent.SetActive (false);
		}

		// Flags the grid to lay out the newly added rows on its next update instead of
		// repositioning at once.
		grid.repositionNow = true;
		RefreshMyRank (json.Get ("myRank").GetInt (), json.Get ("myKillNum").GetInt ());
	}

	void RefreshMyRank (int myRank, int myKillNum)
	{
		int rank = myRank;
		// A rank of 9999 hides every rank widget and puts the none-rank text in noneRank instead.
		if (rank == 9999) {
			rankSprite.gameObject.SetActive (false);
			RankNum.gameObject.SetActive (false);
			rankNum1.gameObject.SetActive (false);
			noneRank.text = LanguageManager.GetInstance ().GetText ("g_b_none_rank");
		} else {
			// Ranks 1 to 3 use the matching top sprite and hide the numeric labels, e.g. rank 2
			// shows j_jiangli_top02.
			if (rank == 1) {
				rankSprite.gameObject.SetActive (true);
				rankSprite.spriteName = "j_jiangli_top01";
				RankNum.gameObject.SetActive (false);
				rankNum1.gameObject.SetActive (false);
				noneRank.text = string.Empty;
			} else if (rank == 2) {
				rankSprite.gameObject.SetActive (true);
				rankSprite.spriteName = "j_jiangli_top02";
				RankNum.gameObject.SetActive (false);
				rankNum1.gameObject.SetActive (false);
				noneRank.text = string.Empty;
			} else if (rank == 3) {
				rankSprite.gameObject.SetActive (true);
				rankSprite.spriteName = "j_jiangli_top03";
				RankNum.gameObject.SetActive (false);
				rankNum1.gameObject.SetActive (false);
				noneRank.text = string.Empty;
			} else {
				rankSprite.gameObject.SetActive (false);
				rankSprite.spriteName = "j_jaingli_top01";
				// Any other rank, such as 15, is written as text into both RankNum and rankNum1.
				RankNum.gameObject.SetActive (true);
				rankNum1.gameObject.SetActive (true);
				RankNum.text = rank.ToString ();
				rankNum1.text = rank.ToString ();
				noneRank.text = string.Empty;
			}
		}
			
		// Level, name and guild name come from the local player's managers, not from the reply;
		// only the kill count and rank come from the server.
		PlayerLevel.text = "LV." + HeroManager.GetInstance ().GetLevel ();
		PlayerName.text = PlayerInfo.GetInstance ().GetName ();
		PlayerGuildName.text = Base.GuildManager.GetInstance ().GetGuildInfo ().GetGuildName ();
		KillCountLab.text = LanguageManager.GetInstance ().GetText ("g_b_kill_lab");
		KillCountValue.text = myKillNum.ToString ();
	}

	public void OnClose ()
	{
		GetComponent<UIComponent> ().End ();
	}
}
