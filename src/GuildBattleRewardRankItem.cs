/*
 * Holds one reward tier's settings and draws its row. Init formats the rank text, keyed by
 * spaceId, with targetVal. It then starts a coroutine that clones preItem once for each reward in
 * rewardInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Base;


public class GuildBattleRewardConfig
{
	public int targetVal{ get; set; }

	public int type{ get; set; }

	public int spaceId{ get; set; }

	public List<KnapsackItem> rewardInfo{ get; set; }

	/// <summary>
	/// Only guarantees rewardInfo is non-null so its Count can be read when no rewards were
	/// assigned.
	/// </summary>
	public void Init ()
	{
		if (rewardInfo == null) {
			rewardInfo = new List<KnapsackItem> ();
		}
	}
}

public class GuildBattleRewardRankItem : MonoBehaviour {
	public UILabel rankLab;
	public UIGrid uiGrid;
	public GameObject preItem;

	public GuildBattleRewardConfig config_;

	public void Init(GuildBattleRewardConfig config)
	{
		rankLab.text = string.Format(LanguageManager.GetInstance().GetText("g_b_reward_rank_"+config.spaceId), config.targetVal);
		config_ = config;
		StartCoroutine (RefreshRewards ());
	}

	private IEnumerator RefreshRewards()
	{
		// Waits one frame before the first item and one after each, spreading item creation over
		// frames; the template is hidden only after every copy exists.
		yield return 0;
		for (int i = 0; i < config_.rewardInfo.Count; i++) {
			GameObject go = KnapsackItemController.Create (this.preItem, uiGrid.gameObject,config_.rewardInfo [i],false,false);
			yield return 0;
		}
		preItem.SetActive (false);
		uiGrid.repositionNow = true;
	}
}
