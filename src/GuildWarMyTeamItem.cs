/*
 * One row of the my-team list. Create clones a prefab under the list parent, and Init shows the
 * fort name and the nonzero defender ids of one defence slot. OnLeave asks the server to withdraw
 * that slot. On success, LeaveOver drops the slot from the guild manager's cached forts, tells the
 * panel to lay out again and destroys the row.
 */
using UnityEngine;

public class GuildWarMyTeamItem : MonoBehaviour
{
	public UILabel guildName;
	public UILabel strongHoldName;
	public GameObject button;
	public UILabel btnLab;
	/// <summary>
	/// Defender icon slots, filled in order by Init through a packed counter.
	/// </summary>
	public GameObject[] pos = new GameObject[6];
	public GameObject arenaItem;

	int index_;
	GuildBattleFortTeamInfo info_;

	public static GuildWarMyTeamItem Create (GameObject prefab, GameObject parent, GuildBattleFortTeamInfo info, int index)
	{
		GameObject go = GameObject.Instantiate (prefab);
		go.SetActive (true);
		NGUIUtility.SetParent (go, parent);
		GuildWarMyTeamItem ctrl = go.GetComponent<GuildWarMyTeamItem> ();
		ctrl.Init (info, index);

		return ctrl;
	}

	void Init (GuildBattleFortTeamInfo info, int index)
	{
		info_ = info;
		index_ = index;

		btnLab.text = LanguageManager.GetInstance ().GetText ("guild_war_leave");
		guildName.text = LanguageManager.GetInstance ().GetText ("stronghold_name");

		strongHoldName.text = LanguageManager.GetInstance ().GetText (Base.GuildManager.GetInstance ().GetGuildWarFortInfoById (info.FortId).name_);

		int count = 0;
		// Zero entries are skipped and the rest are packed into consecutive slots, so defenders
		// [5, 0, 7] land in pos[0] and pos[1].
		for (int i = 0; i < info.Defends [index].Count; i++) {
			if (info.Defends [index] [i] != 0) {
				Base.ArenaEidolonItem item = Base.ArenaEidolonItem.Create (arenaItem, pos [count]);
				item.Init (info.Defends [index] [i]);
				count++;
            }
        }
	}

	public void OnLeave ()
	{
		SocketNetCommand commad = new SocketNetCommand (30207, LeaveOver, Base.GuildManager.GetInstance ().GuildBattleErrorCode);
		commad.AddField ("gpId", PlayerInfo.GetInstance ().GetGpId ());
		commad.AddField ("x", info_.X);
		commad.AddField ("y", info_.Y);
		// x and y pick the fort, and index picks the defence slot within it, the same Defends key
		// this row was built for.
		commad.AddField ("index", index_);
		SocketManager.GetInstance ().Send (commad);
	}

	void LeaveOver (JsonValue json)
	{
		// The panel repositions two frames later, after the Destroy below has taken effect at the
		// end of this frame.
		EventNotificationCenter.GetInstance ().Broadcast ("guild_war_my_team_reposition");

		for (int i = 0; i < Base.GuildManager.GetInstance ().GetBattleFort().Count; i++) {
			GuildBattleFortTeamInfo fortInfo = Base.GuildManager.GetInstance ().GetBattleFort () [i];
			// Forts are matched by coordinates; only the first fort holding this slot key is
			// changed.
			if (fortInfo.X == info_.X && fortInfo.Y == info_.Y) {
				if (fortInfo.Defends.ContainsKey (index_)) {
					fortInfo.Defends.Remove (index_);
					break;
                }
            }
        }
		Destroy (gameObject);
    }
}
