using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The hero story panel (the Trials card of path 10002): a row per story menu of the player's
    /// state, with its tries left, the stories cleared and a button that fights the menu's next
    /// story in the hero dungeon battle.
    /// </summary>
    public class HeroStoryController
    {
        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private GameObject mGrid;
        private GameObject mPreItem;

        public HeroStoryController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mGrid = mBehavior.GetCtrl("hero_story_grid");
            mPreItem = mBehavior.GetCtrl("hero_story_item");
            mPreItem.SetActive(false);
            mBehavior.GetLabel("hero_story_title_label").text = LanguageManager.GetInstance().GetText("nav_page_10002");
            UIEventListener.Get(mBehavior.GetCtrl("hero_story_close_btn")).onClick = OnClose;
            EventNotificationCenter.GetInstance().AddListener(SceneEvent.START_NEW_SCENE2, Refresh);
            Refresh();
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener(SceneEvent.START_NEW_SCENE2, Refresh);
        }

        /// <summary>
        /// Also when the main scene is current again (back from a battle).
        /// </summary>
        private void Refresh()
        {
            if (mBehavior == null)
            {
                return;
            }
            mGrid.PurgeChildren(true);
            LanguageManager language = LanguageManager.GetInstance();
            foreach (int menuId in HeroStoryManager.GetInstance().GetMenuIds())
            {
                GameObject go = NGUITools.AddChild(mGrid, mPreItem);
                go.SetActive(true);
                go.name = menuId.ToString();
                SetText(go, "hero_story_name_label", language.GetText("hero_story_menu_" + menuId));
                SetText(go, "hero_story_count_label", string.Format(language.GetText("hero_story_count_label"), HeroStoryManager.GetInstance().GetHeroStoryCount(menuId)));
                SetText(go, "hero_story_clear_label", string.Format(language.GetText("hero_story_clear_label"), HeroStoryManager.GetInstance().GetClearStory(menuId).Count));
                int id = menuId;
                UIEventListener.Get(FindObjBJUtility.FindChild(go, "hero_story_fight_btn")).onClick = delegate (GameObject btn) { OnFight(id); };
            }
            mGrid.GetComponent<UIGrid>().Reposition();
        }

        private static void SetText(GameObject row, string name, string text)
        {
            FindObjBJUtility.FindChild(row, name).GetComponent<UILabel>().text = text;
        }

        /// <summary>
        /// The panel reopened after a battle (path "HeroStoryPanel/guideObj(menu,index)") keeps the
        /// menu and story chosen before it.
        /// </summary>
        public void guideObj(string menuId, string storyIndex)
        {
            HeroStoryManager.GetInstance().curChoseMenuId = int.Parse(menuId);
            HeroStoryManager.GetInstance().curChooseIndex = int.Parse(storyIndex);
        }

        /// <summary>
        /// The next story of a menu is the first one not cleared.
        /// </summary>
        private void OnFight(int menuId)
        {
            List<int> cleared = HeroStoryManager.GetInstance().GetClearStory(menuId);
            int storyIndex = 0;
            while (cleared.Contains(storyIndex))
            {
                storyIndex++;
            }
            HeroStoryManager.GetInstance().curChoseMenuId = menuId;
            HeroStoryManager.GetInstance().curChooseIndex = storyIndex;
            StartBattle(menuId, storyIndex);
        }

        /// <summary>
        /// The server computes the battle (21211); it is played over this panel, which shows again
        /// when the battle is left.
        /// </summary>
        private void StartBattle(int menuId, int storyIndex)
        {
            SocketNetCommand command = new SocketNetCommand(21211, delegate (JsonValue json)
            {
                JsonValue battleParam = json.Get("battleParam");
                HeroDungeonBattleSceneHandler.Wrap(battleParam, storyIndex, menuId);
                BaseBattleSceneHandler.EnterOverScreens(battleParam, TBBattleType.heroStoryBattle);
            });
            command.AddField("id", menuId);
            command.AddField("storyIndex", storyIndex);
            SocketManager.GetInstance().Send(command);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
