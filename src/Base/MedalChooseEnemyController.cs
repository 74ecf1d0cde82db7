/*
 * Lists the enemies of a medal battle and starts a fight with the one picked. Create builds the
 * panel and sends the load command at once. OnLoadEnemy clones the hidden template once per enemy,
 * with its name, combat power and a fight button. The fight reply goes to OnBattle, which books
 * the rewards, hands the battle data to MedalBattleSceneHandler and enters the battle.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The medal battle's enemy chooser: the enemies the server offers, each with its fight
    /// button; closed by its button, or by the medal battle's end.
    /// </summary>
    public class MedalChooseEnemyController
    {
        private const string PANEL_NAME = "MedalChooseEnemyPanel";
        // The commands that load the enemies and fight one.
        private const short CMD_LOAD_MEDAL_ENEMY = 29801;
        private const short CMD_MEDAL_BATTLE = 29802;

        private LSharpBehavior mBehavior;

        public MedalChooseEnemyController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
        }

        public static MedalChooseEnemyController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            MedalChooseEnemyController ctrl = go.GetControllerObj<MedalChooseEnemyController>();
            SocketManager.GetInstance().Send(new SocketNetCommand(CMD_LOAD_MEDAL_ENEMY, ctrl.OnLoadEnemy));
            return ctrl;
        }

        private void OnLoadEnemy(JsonValue json)
        {
            // The template is hidden before cloning, and each clone is named by its enemy id.
            GameObject grid = mBehavior.GetCtrl("enemy_grid");
            GameObject item = mBehavior.GetCtrl("enemy_item");
            item.SetActive(false);
            JsonValue enemies = json.Get("enemies");
            for (int i = 0; i < enemies.GetLength(); i++)
            {
                JsonValue enemy = enemies.Get(i);
                GameObject obj = NGUITools.AddChild(grid, item);
                obj.SetActive(true);
                obj.name = enemy.Get("id").GetInt().ToString();
                obj.transform.Find("name_lab").GetComponent<UILabel>().text = enemy.Get("name").GetString();
                obj.transform.Find("power_lab").GetComponent<UILabel>().text =
                    string.Format(LanguageManager.GetInstance().GetText("fight_value"), enemy.Get("battleCombat").GetInt());
                // Declared inside the loop, so each fight button's closure keeps its own enemy id.
                int enemyId = enemy.Get("id").GetInt();
                UIEventListener.Get(obj.transform.Find("fight_btn").gameObject).onClick = delegate (GameObject go)
                {
                    SocketNetCommand command = new SocketNetCommand(CMD_MEDAL_BATTLE, OnBattle);
                    command.AddField("enemyId", enemyId);
                    SocketManager.GetInstance().Send(command);
                };
            }
            grid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// The won rewards and medal piece reach the bag before the battle plays.
        /// </summary>
        private void OnBattle(JsonValue json)
        {
            RewardManager.GetInstance().ProcessCurrency(json, false);
            // When present, the piece is booked separately by wrapping it in a one-element array
            // for RewardInfo. A null piece skips this step.
            if (!json.Get("piece").IsNull())
            {
                RewardManager.GetInstance().ProcessCurrency(RewardInfo.CreateRewardInfo(JsonValue.Array().Add(json.Get("piece"))), false);
            }
            JsonValue battleParam = json.Get("battleParam");
            // Wrap receives the raw reply parts, including the piece even when it is null, before
            // the over-screens of the medal battle type are entered.
            MedalBattleSceneHandler.Wrap(battleParam, json.Get("isWin").GetInt(), json.Get("rewardInfo"), json.Get("piece"));
            BaseBattleSceneHandler.EnterOverScreens(battleParam, TBBattleType.medalBattle);
        }

        /// <summary>
        /// Ends the panel through its UIComponent. The argument is not used, so callers may pass
        /// null.
        /// </summary>
        public void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
