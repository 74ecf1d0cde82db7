/*
 * Asks the server for the tournament as soon as the screen is built, then fills four grids from
 * the single reply: bets, ranks, records, then rewards. Each row is copied from a template control
 * into its grid. Every grid is repositioned once, after all of its rows exist. This session's
 * records and the previous session's records share one grid and are told apart by a flag.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The battle of honour screen, from the server's state of the tournament: the matches to bet
    /// on, the top fighters, the player's fights of this session and the last one, and the rewards
    /// of the bets and of the final ranks.
    /// </summary>
    public class BattleOfHonorController
    {
        // The command that loads the tournament as the player sees it.
        private const short CMD_LOAD_HONOR = 30001;

        private LSharpBehavior mBehavior;

        public BattleOfHonorController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            // The load is sent from the constructor, so each opened screen asks once. OnLoad does
            // all of the filling when the reply arrives.
            SocketManager.GetInstance().Send(new SocketNetCommand(CMD_LOAD_HONOR, OnLoad));
        }

        private void OnLoad(JsonValue json)
        {
            GameObject betGrid = mBehavior.GetCtrl("bet_grid");
            JsonValue bets = json.Get("bets");
            for (int i = 0; i < bets.GetLength(); i++)
            {
                BetInfo betInfo = new BetInfo();
                betInfo.Load(bets.Get(i));
                // Each bet row gets its index in the list, the last-session flag and the cost of a
                // bet. The last two are read from the top level of the reply for every row.
                BattleOfHonorItem.Create(mBehavior.GetCtrl("bet_item"), betGrid, betInfo, i, null,
                    json.Get("isLastSession").GetBoolean(), json.Get("betCost").GetInt());
            }
            JsonValue ranks = json.Get("ranks");
            for (int i = 0; i < ranks.GetLength(); i++)
            {
                GameObject row = NGUITools.AddChild(mBehavior.GetCtrl("rank_grid"), mBehavior.GetCtrl("rank_item"));
                BaseBehavior.GetControllerObj<BattleOfHonorRankItem>(row).Init(ranks.Get(i));
            }
            // This session's records are created before the previous session's, so they are added
            // to the shared grid first.
            CreateRecords(json.Get("records"), false);
            CreateRecords(json.Get("preRecords"), true);
            GameObject rewardGrid = mBehavior.GetCtrl("reward_grid");
            JsonValue betRewards = json.Get("betRewards");
            for (int i = 0; i < betRewards.GetLength(); i++)
            {
                BattleOfHonorRewardItem.Create(mBehavior.GetCtrl("reward_item"), rewardGrid, betRewards.Get(i), true);
            }
            JsonValue rankRewards = json.Get("rankRewards");
            for (int i = 0; i < rankRewards.GetLength(); i++)
            {
                // Rank rewards wrap the reward under "rewardInfo" and carry a title, which
                // replaces the row's type label. Bet rewards are passed as they are, with the flag
                // true.
                BattleOfHonorRewardItem.Create(mBehavior.GetCtrl("reward_item"), rewardGrid, rankRewards.Get(i).Get("rewardInfo"), false)
                    .SetTypeLab(rankRewards.Get(i).Get("title").GetString());
            }
            // The grids are laid out only after every row has been added, so each layout sees the
            // full set.
            foreach (string grid in new string[] { "bet_grid", "rank_grid", "record_grid", "reward_grid" })
            {
                mBehavior.GetGrid(grid).Reposition();
            }
        }

        private void CreateRecords(JsonValue records, bool isPre)
        {
            for (int i = 0; i < records.GetLength(); i++)
            {
                BattleOfHonorRecordItem.Create(mBehavior.GetCtrl("record_item"), mBehavior.GetCtrl("record_grid"), records.Get(i), isPre);
            }
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
