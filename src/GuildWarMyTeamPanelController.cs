/*
 * Lists the player's fort defence teams. Init subscribes to the team-loaded and reposition events,
 * then asks the guild manager for teams. InitItem builds one row per Defends entry of each cached
 * fort. The reposition event lays the grid out again after a row leaves. OnClose unsubscribes both
 * listeners before ending the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildWarMyTeamPanelController : MonoBehaviour
{
	public UILabel title;
	public GameObject itemPrefab;
	public GameObject parent;

	public GameObject noContent;
	public UILabel noContentLab;

	List<GuildBattleFortTeamInfo> mBattleForts = new List<GuildBattleFortTeamInfo>();

	public static GuildWarMyTeamPanelController Create ()
	{
		GameObject obj = AssetBundleLoad.Instance.CreateGameObject ("GuildWarMyTeamPanel");
		GuildWarMyTeamPanelController controller = obj.GetComponent<GuildWarMyTeamPanelController> ();
		controller.Init ();
		return controller;	
	}

	void Init ()
	{
		// Listeners are added before the team request, so a LoadTeam broadcast that follows the
		// request reaches InitItem.
		EventNotificationCenter.GetInstance ().AddListener ("guild_war_my_team_reposition", RepositionGrid);
		EventNotificationCenter.GetInstance ().AddListener ("LoadTeam", InitItem);
        
		title.text = LanguageManager.GetInstance ().GetText ("guild_war_my_team");

        Base.GuildManager.GetInstance ().GetTeams (true);
	}

    void InitItem () 
	{
		bool hasItem = false;
		noContentLab.text = LanguageManager.GetInstance ().GetText ("none_tip_lab");
        mBattleForts = Base.GuildManager.GetInstance ().GetBattleFort ();
		for (int i = 0; i < mBattleForts.Count; i++)
        {
			foreach (KeyValuePair<int,List<int>> kvp in mBattleForts [i].Defends) 
			{
				GuildWarMyTeamItem.Create (itemPrefab, parent, mBattleForts [i], kvp.Key);
				hasItem = true;
			}
        }

		parent.GetComponent<UIGrid> ().Reposition ();

		// noContent is only switched on here, never off, when no fort has any defence entry.
		if (!hasItem) {
			noContent.SetActive (true);
		}
    }

	public void OnClose ()
	{
		EventNotificationCenter.GetInstance ().RemoveListener ("guild_war_my_team_reposition", RepositionGrid);
        EventNotificationCenter.GetInstance().RemoveListener("LoadTeam", InitItem);
		GetComponent<UIComponent> ().End ();	
	}


	public void RepositionGrid ()
	{
		StartCoroutine ("DelayRepositionGrid");
	}

	/// <summary>
	/// Waits two frames so that rows destroyed in the frame of the broadcast are gone from the
	/// hierarchy before the grid measures its children.
	/// </summary>
	IEnumerator DelayRepositionGrid ()
	{
		yield return 0;
		yield return 0;
		parent.GetComponent<UIGrid> ().Reposition ();
	}
}
