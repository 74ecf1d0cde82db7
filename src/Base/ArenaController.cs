/*
 * The constructor hides the two row templates and asks ArenaManager to load the arena. Refresh
 * runs as the load callback and builds the screen from what ArenaManager then holds. Award rows
 * and log rows are copies of the hidden templates, added under their grids and laid out at once.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The arena screen: the player's rank with the reward that rank earns (award rows), and the
    /// battle logs, newest first, as the server last gave them.
    /// </summary>
    public class ArenaController
    {
        private LSharpBehavior mBehavior;

        public ArenaController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            mBehavior.GetCtrl("award_item").SetActive(false);
            mBehavior.GetCtrl("log_item").SetActive(false);
            ArenaManager.GetInstance().SendLoadArenaCommand(Refresh);
        }

        private void Refresh()
        {
            ArenaManager arena = ArenaManager.GetInstance();
            // The arena_my_rank text is a format string that takes the rank as its first argument.
            mBehavior.GetLabel("rank_lab").text = string.Format(LanguageManager.GetInstance().GetText("arena_my_rank"), arena.GetRank());
            GameObject awardGrid = mBehavior.GetCtrl("award_grid");
            JsonValue rewards = arena.GetRewardInfo();
            for (int i = 0; i < rewards.GetLength(); i++)
            {
                ArenaAwardItem.Create(mBehavior.GetCtrl("award_item"), awardGrid).AnalyseAwardInfo(rewards.Get(i));
            }
            awardGrid.GetComponent<UIGrid>().Reposition();

            GameObject logGrid = mBehavior.GetCtrl("log_grid");
            foreach (ArenaLogsInfo log in arena.GetLogs())
            {
                GameObject obj = NGUITools.AddChild(logGrid, mBehavior.GetCtrl("log_item"));
                obj.SetActive(true);
                // The player is the attacker when the log's battleGpId equals the player's gpId,
                // and the row then shows the other side's name.
                bool isAttack = log.battleGpId == PlayerInfo.GetInstance().GetGpId();
                obj.transform.Find("name_lab").GetComponent<UILabel>().text = isAttack ? log.targetName : log.battleName;
                // isWin 1 counts as a win for the attacker, so the player won when that matches
                // isAttack. For example, a defender with isWin 0 gives false == false, which picks
                // arena_log_win.
                obj.transform.Find("result_lab").GetComponent<UILabel>().text =
                    LanguageManager.GetInstance().GetText((log.isWin == 1) == isAttack ? "arena_log_win" : "arena_log_lose");
                // The rank shown is the player's own rank, taken from the side the player fought
                // on.
                obj.transform.Find("rank_lab").GetComponent<UILabel>().text =
                    string.Format(LanguageManager.GetInstance().GetText("arena_my_rank"), isAttack ? log.battleRank : log.targetRank);
            }
            logGrid.GetComponent<UIGrid>().Reposition();
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
