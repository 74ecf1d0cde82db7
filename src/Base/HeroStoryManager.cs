/*
 * Keeps the hero story state for each menu id: tries left and cleared story indexes, plus the menu
 * and chapter chosen last. Init subscribes to the player info event and Clear unsubscribes and
 * resets everything, so the two are used in pairs. Each player info event replaces both maps from
 * its heroStory array. Reads never add entries: an unknown menu gives zero tries and a fresh empty
 * list, while DecHeroStoryCount and AddClearStory change the maps in place.
 */
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Hero story module state: the menu and chapter last chosen, the remaining tries per menu from
    /// the player data, and the stories cleared per menu.
    /// </summary>
    public class HeroStoryManager : IBaseManager
    {
        /// <summary>
        /// Created on the first GetInstance call.
        /// </summary>
        private static HeroStoryManager instance_ = null;

        public int curChoseMenuId;
        public int curChooseIndex;

        private Dictionary<int, int> mStoryCountMap = new Dictionary<int, int>();
        private Dictionary<int, List<int>> mClearStoryMap = new Dictionary<int, List<int>>();

        public static HeroStoryManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new HeroStoryManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            // Yields once so that Init can run as a coroutine step.
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            curChoseMenuId = 0;
            curChooseIndex = 0;
            mStoryCountMap.Clear();
            mClearStoryMap.Clear();
        }

        /// <summary>
        /// Reads "heroStory", an array of {"id", "count", "clearStory": [story index, ...]}.
        /// </summary>
        private void OnLoadNetInfo(JsonValue userJson)
        {
            // Both maps are cleared first, so menus missing from the new data disappear.
            mStoryCountMap.Clear();
            mClearStoryMap.Clear();
            JsonValue json = userJson.Get("heroStory");
            for (int i = 0; i < json.GetLength(); i++)
            {
                int menuId = json.Get(i).Get("id").GetInt();
                // A repeated menu id overwrites the earlier count, while its cleared stories merge
                // with those of the earlier entry.
                mStoryCountMap[menuId] = json.Get(i).Get("count").GetInt();
                JsonValue clear = json.Get(i).Get("clearStory");
                for (int j = 0; j < clear.GetLength(); j++)
                {
                    // Goes through AddClearStory so a duplicate index is stored only once.
                    AddClearStory(menuId, clear.Get(j).GetInt());
                }
            }
        }

        public List<int> GetMenuIds()
        {
            // Lists only menus that have a count entry, as a copy the caller can change freely.
            return new List<int>(mStoryCountMap.Keys);
        }

        public int GetHeroStoryCount(int menuId)
        {
            int count;
            // A missing menu leaves count at 0.
            mStoryCountMap.TryGetValue(menuId, out count);
            return count;
        }

        public List<int> GetClearStory(int menuId)
        {
            List<int> stories;
            // An unknown menu gets a new empty list that is not kept in the map, so adding to it
            // changes nothing. A known menu returns the stored list itself.
            return mClearStoryMap.TryGetValue(menuId, out stories) ? stories : new List<int>();
        }

        /// <summary>
        /// Never goes below zero.
        /// </summary>
        public void DecHeroStoryCount(int menuId)
        {
            int count;
            // For example, a count of 1 becomes 0 and a further call leaves it at 0. An unknown
            // menu is not added.
            if (mStoryCountMap.TryGetValue(menuId, out count) && count > 0)
            {
                mStoryCountMap[menuId] = count - 1;
            }
        }

        public void AddClearStory(int menuId, int storyIndex)
        {
            List<int> stories;
            if (!mClearStoryMap.TryGetValue(menuId, out stories))
            {
                stories = new List<int>();
                mClearStoryMap[menuId] = stories;
            }
            // Duplicates are skipped; adding 3 twice keeps a single 3.
            if (!stories.Contains(storyIndex))
            {
                stories.Add(storyIndex);
            }
        }
    }
}
