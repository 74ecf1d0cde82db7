using UnityEngine;
using SGK;

namespace Base
{
	/// <summary>
	/// The fishing panel: the plays left today (free, then bought with diamonds), the rank rewards of
	/// the coin and the material fishing, and their start buttons. A start continues the scene's
	/// unfinished session, or has the server start a new one, and enters the fishing scene.
	/// </summary>
	public class FishMainPanelController
	{
		private const short CMD_FISH_START = 235;

		private LSharpBehavior mBehavior;
		private UILabel mCountLab;

		public FishMainPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mCountLab = mBehavior.GetLabel("fish_count_lab");
			foreach (string label in new string[] { "fish_title_lab", "fish_rank_title_lab", "fish_coin_btn_lab", "fish_material_btn_lab" })
			{
				mBehavior.GetTextPair(label).Refresh();
			}
			UIEventListener.Get(mBehavior.GetCtrl("fish_coin_btn")).onClick = delegate { OnStart((int)FishSceneType.Coin); };
			UIEventListener.Get(mBehavior.GetCtrl("fish_material_btn")).onClick = delegate { OnStart((int)FishSceneType.Material); };
			RefreshCount();
			CreateRankRewards((int)FishSceneType.Coin);
			CreateRankRewards((int)FishSceneType.Material);
		}

		private void RefreshCount()
		{
			FishLSManager fish = FishLSManager.GetInstance();
			if (fish.CheckHasFreeCount())
			{
				mCountLab.text = string.Format(LanguageManager.GetInstance().GetText("fish_free_count"), fish.GetFreeCountRemain());
			}
			else if (fish.CheckHasBuyChance())
			{
				// The price table is the first scene's, the coin scene's.
				mCountLab.text = string.Format(LanguageManager.GetInstance().GetText("fish_buy_count"),
					fish.GetCurrentBuyCountCost((int)FishSceneType.Coin), fish.GetBuyCountRemain());
			}
			else
			{
				mCountLab.text = LanguageManager.GetInstance().GetText("fish_game_count_not_enough");
			}
		}

		private void CreateRankRewards(int type)
		{
			GameObject grid = mBehavior.GetCtrl("fish_rank_grid_" + type);
			foreach (CatchFishRankRewardInfo info in FishLSManager.GetInstance().GetRankRewardList(type))
			{
				FishRankItemRewardController.Create(info.rank, grid, mBehavior.GetCtrl("fish_rank_item"), info.rewards);
			}
			grid.GetComponent<UIGrid>().Reposition();
		}

		private void OnStart(int sceneId)
		{
			if (FishScene.GetUnfinishedLog(sceneId) != null)
			{
				HTSceneManager.GetInstance().LoadScene(new FishScene(sceneId, null));
				return;
			}
			FishLSManager fish = FishLSManager.GetInstance();
			if (!fish.CheckHasFreeCount() && !fish.CheckHasBuyChance())
			{
				BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("fish_game_count_not_enough"), true);
				return;
			}
			SocketNetCommand cmd = new SocketNetCommand(CMD_FISH_START, delegate(JsonValue json) { OnStartSuccess(sceneId, json); }, FishManager.ErrorCodeOperate);
			cmd.AddField("sceneId", sceneId);
			SocketManager.GetInstance().Send(cmd);
		}

		private void OnStartSuccess(int sceneId, JsonValue json)
		{
			FishLSManager.GetInstance().RefreshCount(json);
			RewardManager.GetInstance().ProcessCurrency(json, false, false);
			HTSceneManager.GetInstance().LoadScene(new FishScene(sceneId, json));
		}
	}
}
