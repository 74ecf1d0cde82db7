/*
 * The constructor sets the captions and builds twelve checkpoint rows, in a fixed order, from one
 * hidden template. It then asks ShadowIslandManager to load the island and calls Refresh when the
 * load returns. Refresh marks each row opened or closed against the manager's checkpoint and shows
 * the remaining resets. Fight sends the battle command, loads its reply into the manager, redraws
 * and enters the battle with the same reply. Reset is refused locally when no resets are left;
 * otherwise its reply is loaded and the rows redrawn.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The shadow island trial (the trials card 10018): its twelve checkpoints, open up to the one
    /// to fight next; the fight button fights that one, the reset button opens the island again
    /// from the first while resets are left.
    /// </summary>
    public class ShadowIslandMainController
    {
        // The commands that fight the next checkpoint and reset the island.
        private const short CMD_SHADOW_ISLAND_BATTLE = 29602;
        private const short CMD_SHADOW_ISLAND_RESET = 29603;

        private LSharpBehavior mBehavior;
        /// <summary>
        /// Holds the text keys used for every caption and tip on this panel.
        /// </summary>
        private ShadowIslandLanguageString mText = ShadowIslandLanguageString.GetInstance();

        public ShadowIslandMainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("fight_btn")).onClick = OnFight;
            UIEventListener.Get(mBehavior.GetCtrl("reset_btn")).onClick = OnReset;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            mBehavior.GetLabel("title_lab").text = LanguageManager.GetInstance().GetText("nav_page_" + TrialsItemController.SHADOW_PATH_ID);
            mBehavior.GetLabel("fight_btn_lab").text = LanguageManager.GetInstance().GetText(mText.go_fight);
            mBehavior.GetLabel("reset_btn_lab").text = LanguageManager.GetInstance().GetText(mText.shadowisland_reset_title);
            // The array order is the checkpoint order, and Refresh relies on each row's position
            // to find its checkpoint.
            string[] names = { mText.checkpoint_spookytown, mText.checkpoint_forestmist, mText.checkpoint_creepycave,
                mText.checkpoint_cursedcemetery, mText.checkpoint_brokenangel, mText.checkpoint_desertedtemple,
                mText.checkpoint_bloodaltar, mText.checkpoint_blackpatientvolcano, mText.checkpoint_darkcastle,
                mText.checkpoint_shadowsprings, mText.checkpoint_dragonstatue, mText.checkpoint_darkcity };
            GameObject item = mBehavior.GetCtrl("checkpoint_item");
            item.SetActive(false);
            foreach (string name in names)
            {
                GameObject obj = NGUITools.AddChild(mBehavior.GetCtrl("checkpoint_grid"), item);
                obj.SetActive(true);
                // Each row is named after its checkpoint's text key.
                obj.name = name;
                obj.transform.Find("name_lab").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(name);
            }
            mBehavior.GetGrid("checkpoint_grid").Reposition();
            // Until this load returns, the rows show no opened or closed state and the reset label
            // is not filled.
            ShadowIslandManager.GetInstance().SendLoadCommand(Refresh);
        }

        private void Refresh()
        {
            int checkpoint = ShadowIslandManager.GetInstance().GetCheckpoint();
            Transform grid = mBehavior.GetCtrl("checkpoint_grid").transform;
            // The grid's first child is the hidden template.
            for (int i = 1; i < grid.childCount; i++)
            {
                // Row i stands for checkpoint i - 1. E.g. a checkpoint of 2 marks rows 1 to 3 as
                // opened and the rest as closed.
                grid.GetChild(i).Find("state_lab").GetComponent<UILabel>().text =
                    LanguageManager.GetInstance().GetText(i - 1 <= checkpoint ? mText.shadowisland_cp_opened : mText.shadowisland_cp_close);
            }
            // The reset template takes one value, the number of resets left.
            mBehavior.GetLabel("reset_lab").text = string.Format(LanguageManager.GetInstance().GetText(mText.shadowisland_reset_nums),
                ShadowIslandManager.GetInstance().GetResetNums());
        }

        private void OnFight(GameObject go)
        {
            // A failed reply shows the fixed begin-fight-fail text and changes nothing else.
            SocketManager.GetInstance().Send(new SocketNetCommand(CMD_SHADOW_ISLAND_BATTLE, OnBattle, delegate (JsonValue json)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText(mText.begin_fight_fail), true);
            }));
        }

        private void OnBattle(JsonValue json)
        {
            // The reply is loaded before Refresh so the rows show the new checkpoint, and the same
            // reply then starts the battle.
            ShadowIslandManager.GetInstance().Load(json);
            Refresh();
            PlayerBattlePlaySceneHandler.EnterBattle(TBBattleType.shadowIslandBattle, json);
        }

        private void OnReset(GameObject go)
        {
            // With 0 or fewer resets left, no command is sent.
            if (ShadowIslandManager.GetInstance().GetResetNums() <= 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText(mText.shadowisland_tip_not_reset_times), true);
                return;
            }
            SocketManager.GetInstance().Send(new SocketNetCommand(CMD_SHADOW_ISLAND_RESET, delegate (JsonValue json)
            {
                // The reset reply replaces the manager's state, so Refresh shows the checkpoints
                // opened again and one fewer reset.
                ShadowIslandManager.GetInstance().Load(json);
                Refresh();
            }, delegate (JsonValue json)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText(mText.shadowisland_tip_reset_fail), true);
            }));
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
