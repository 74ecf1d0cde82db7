/*
 * Lists the world bosses and starts a fight with one. The constructor asks BossPVEManager to load
 * boss data, and Refresh draws the list once it arrives. Each row shows the boss's name, open
 * days, current level and that level's battle rewards. Pressing fight checks today against the
 * boss's days and sends CMD_BOSS_BATTLE. On the answer, it loads the result into BossPVEManager
 * before entering the battle scene.
 */
using System;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The world boss trial (the trials card 10055): each boss with the days it fights, the level
    /// it has reached and that level's reward; a boss is fought only on its days.
    /// </summary>
    public class WorldBossController
    {
        // The command that fights a boss at the level it has reached.
        private const short CMD_BOSS_BATTLE = 29502;

        private LSharpBehavior mBehavior;

        public WorldBossController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            mBehavior.GetLabel("title_lab").text = LanguageManager.GetInstance().GetText("nav_page_" + TrialsItemController.WORLDBOSS_PATH_ID);
            // The row template stays hidden; Refresh shows only its copies.
            mBehavior.GetCtrl("boss_item").SetActive(false);
            BossPVEManager.GetInstance().SendLoadCommand(Refresh);
        }

        private void Refresh()
        {
            GameObject grid = mBehavior.GetCtrl("boss_grid");
            foreach (BossPVEConfig boss in BossPVEManager.GetInstance().GetBossConfigs())
            {
                GameObject obj = NGUITools.AddChild(grid, mBehavior.GetCtrl("boss_item"));
                obj.SetActive(true);
                obj.name = boss.GetId().ToString();
                BossLevelConfig level = BossPVEManager.GetInstance().GetCurLevelConfig(boss.GetId());
                obj.transform.Find("name_lab").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("boss_name_" + boss.GetId());
                obj.transform.Find("days_lab").GetComponent<UILabel>().text = boss.GetOpenWeekDay();
                obj.transform.Find("level_lab").GetComponent<UILabel>().text =
                    string.Format(LanguageManager.GetInstance().GetText("boss_level"), level.GetBossLevel(), level.GetBossHpCount());
                JsonValue reward = level.GetBattle_reward();
                GameObject rewardItem = obj.transform.Find("reward_grid/reward_item").gameObject;
                for (int i = 0; i < reward.GetLength(); i++)
                {
                    // Copies go beside the template, under the same reward grid.
                    GameObject rewardObj = NGUITools.AddChild(rewardItem.transform.parent.gameObject, rewardItem);
                    rewardObj.GetComponentInChildren<KnapsackIconView>().Refresh(reward.Get(i).Get("type").GetInt());
                    rewardObj.GetComponentInChildren<UILabel>().text = reward.Get(i).Get("num").GetInt().ToString();
                }
                // The template is hidden after the loop, so the row shows only its copies.
                rewardItem.SetActive(false);
                // The delegate captures this iteration's boss, so each button fights its own boss.
                UIEventListener.Get(obj.transform.Find("fight_btn").gameObject).onClick = delegate (GameObject go) { OnFight(boss); };
            }
            // Reposition lays out the rows at once, after all of them are added.
            grid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Days count from Monday (1) to Sunday (7), as the config writes them.
        /// </summary>
        private void OnFight(BossPVEConfig boss)
        {
            // DayOfWeek gives Sunday as 0, so it is turned into 7: Sunday gives 7, Wednesday 3.
            // The check uses the device's local date.
            int today = (int)DateTime.Now.DayOfWeek == 0 ? 7 : (int)DateTime.Now.DayOfWeek;
            // A day not in the boss's list shows a tip and sends nothing.
            if (Array.IndexOf(boss.GetDays(), today) < 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("boss_not_open"), true);
                return;
            }
            SocketNetCommand command = new SocketNetCommand(CMD_BOSS_BATTLE, OnBattle);
            command.AddField("bossId", boss.GetId());
            SocketManager.GetInstance().Send(command);
        }

        private void OnBattle(JsonValue json)
        {
            // The answer updates BossPVEManager first and is then handed to the battle scene as
            // well.
            BossPVEManager.GetInstance().Load(json);
            PlayerBattlePlaySceneHandler.EnterBattle(TBBattleType.worldBossBattle, json);
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
