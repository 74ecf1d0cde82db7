/*
 * On opening, sets the title and asks the dark cave manager to load. When the load finishes, it
 * shows the floor reached and one icon per eidolon in the player's team, each copied from a hidden
 * template. The fight button sends the fight command. Its reply is loaded into the manager, the
 * floor label is redrawn from the manager, and the battle is entered with that same reply.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The dark cave trial (the trials card 10093): the floor the player has reached and the
    /// player's dark cave team; the fight button fights that floor.
    /// </summary>
    public class DarkCaveController
    {
        // The command that fights the floor reached.
        private const short CMD_DARK_CAVE_BATTLE = 29702;

        private LSharpBehavior mBehavior;

        public DarkCaveController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("fight_btn")).onClick = OnFight;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            // The title's language key is "nav_page_" followed by the trials item's path id.
            mBehavior.GetLabel("title_lab").text = LanguageManager.GetInstance().GetText("nav_page_" + TrialsItemController.DARKCAVE_PATH_ID);
            // The template is hidden so that only the copies Refresh adds are shown.
            mBehavior.GetCtrl("team_item").SetActive(false);
            DarkCaveManager.GetInstance().SendLoadCommand(Refresh);
        }

        private void Refresh()
        {
            RefreshFloor();
            GameObject grid = mBehavior.GetCtrl("team_grid");
            foreach (int eidolonId in DarkCaveManager.GetInstance().GetMyTeam())
            {
                GameObject obj = NGUITools.AddChild(grid, mBehavior.GetCtrl("team_item"));
                obj.SetActive(true);
                // Each icon is drawn from the eidolon id, with the second argument false.
                obj.GetComponent<KnapsackIconView>().Refresh(eidolonId, false);
            }
            grid.GetComponent<UIGrid>().Reposition();
        }

        private void RefreshFloor()
        {
            // The language text is a format string whose placeholder takes the floor number. For
            // example, floor 7 fills in 7.
            mBehavior.GetLabel("floor_lab").text = string.Format(LanguageManager.GetInstance().GetText("darkcave_floor"), DarkCaveManager.GetInstance().GetFloor());
        }

        private void OnFight(GameObject go)
        {
            SocketManager.GetInstance().Send(new SocketNetCommand(CMD_DARK_CAVE_BATTLE, OnBattle));
        }

        private void OnBattle(JsonValue json)
        {
            // The manager takes the reply before the label is redrawn, so the floor shown comes
            // from this fight's reply.
            DarkCaveManager.GetInstance().Load(json);
            RefreshFloor();
            PlayerBattlePlaySceneHandler.EnterBattle(TBBattleType.darkCaveBattle, json);
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
