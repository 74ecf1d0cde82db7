/*
 * A reward-ranking popup. Create loads the panel prefab, and Awake sets its texts and wires both
 * the close button and the close zone. Awake then reads the reward tiers from GuildManager and
 * starts a coroutine that adds one GuildBattleRewardRankItem row per tier, one row per frame,
 * repositioning the grid after each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Base;
public class GuildBattleRewardRankPanelCtr : MonoBehaviour {

	private const string GUI_PATH = "GuildBattleRewardPanel";

	public GameObject closeBtn;
	public GameObject closeZone;
	public GameObject preItem;
	public UILabel titleLab;
	public UILabel rankLab;
	public UILabel rewardLab;
	public UIGrid uIGrid;
	public UILabel tipLabel;

	public List<GuildBattleRewardConfig> list;

	public static void Create() {
		GameObject gui = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
	}

	public void Awake(){
		UIEventListener.Get (closeBtn).onClick = OnClose;
		UIEventListener.Get (closeZone).onClick = OnClose;
		titleLab.text = LanguageManager.GetInstance ().GetText ("g_b_reward_title");
		rankLab.text = LanguageManager.GetInstance ().GetText ("rank_rank_label");
		rewardLab.text = LanguageManager.GetInstance ().GetText ("luck_rank_reward_title");
		tipLabel.text = LanguageManager.GetInstance ().GetText ("g_b_r_t_t");

		list = GuildManager.GetInstance ().GetGuildRankRewards ();//读配置
		StartCoroutine (CreateItems ());

	}

	//close
	private void OnClose(GameObject go)
	{
		// Closing is delegated to the UIComponent on this object instead of destroying it here.
		gameObject.GetComponent<UIComponent> ().End ();
	}

	//生成item
	/// <summary>
	/// Creates the items.
	/// </summary>
	/// <returns>The items.</returns>
	IEnumerator CreateItems(){
		yield return 0;
		for(int i = 0;i < list.Count;i++){
			GameObject go = NGUITools.AddChild (uIGrid.gameObject, preItem);
			GuildBattleRewardRankItem item = go.GetComponent<GuildBattleRewardRankItem> ();
			item.Init (list [i]);
			uIGrid.repositionNow = true;
			yield return 0;
		}
		// preItem is the template for every AddChild clone, so it is hidden only after the loop;
		// hiding it earlier would make later clones start inactive.
		preItem.SetActive (false);
		uIGrid.repositionNow = true;
	}
}
