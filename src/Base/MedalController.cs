/*
 * Fills the medal trial panel from MedalManager's medals and opens the enemy chooser on challenge.
 * The constructor wires both buttons and titles the panel with the trials nav-page text. It then
 * clones the hidden template once per owned medal, with its icon and its level-and-star text.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The medal trial (the trials card 10095): the medals the player owns, and the challenge
    /// button that opens the enemies to win medals from.
    /// </summary>
    public class MedalController
    {
        private LSharpBehavior mBehavior;

        public MedalController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("challenge_btn")).onClick = OnChallenge;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            mBehavior.GetLabel("title_lab").text = LanguageManager.GetInstance().GetText("nav_page_" + TrialsItemController.MEDAL_PATH_ID);
            GameObject grid = mBehavior.GetCtrl("medal_grid");
            GameObject item = mBehavior.GetCtrl("medal_item");
            item.SetActive(false);
            // The list is built once, in the constructor, so medals won later show only when the
            // panel is opened again.
            foreach (MedalInfo info in MedalManager.GetInstance().GetAllMedalIndos().Values)
            {
                GameObject obj = NGUITools.AddChild(grid, item);
                obj.SetActive(true);
                obj.GetComponentInChildren<KnapsackIconView>().Refresh(info.GetItemId(), false);
                obj.GetComponentInChildren<UILabel>().text = string.Format(LanguageManager.GetInstance().GetText("medal_level_star"), info.GetLevel(), info.GetStar());
            }
            grid.GetComponent<UIGrid>().Reposition();
        }

        private void OnChallenge(GameObject go)
        {
            // A new chooser is created on each click, and no reference to it is kept.
            MedalChooseEnemyController.Create();
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
