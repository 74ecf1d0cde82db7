using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Base
{
    /// <summary>
    /// Module manager for the story chapters.
    /// </summary>
    public class StoryUIManager : IBaseManager
    {
        private static StoryUIManager instance_ = null;

        private const string STORY_UI_CONFIG_PATH = "GameConfigStoryUI";

        private int mMaxPassedStoryId;
        private Dictionary<int, StoryUIConfig> mConfigMap;

        public static StoryUIManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new StoryUIManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            mMaxPassedStoryId = 0;
            mConfigMap = null;
        }

        private void OnLoadNetInfo(JsonValue json)
        {
            if (json.HasKey("maxStoryId"))
            {
                mMaxPassedStoryId = json.Get("maxStoryId").GetInt();
            }
        }

        /// <summary>
        /// Stories are passed in id order, so every id up to the highest passed one is passed.
        /// </summary>
        public bool IsStoryPassed(int storyId)
        {
            return storyId <= mMaxPassedStoryId;
        }

        /// <summary>
        /// The story stage's config row, or null. With isLoad the config table is read on first use.
        /// </summary>
        public StoryUIConfig GetConfig(int storyId, bool isLoad)
        {
            if (mConfigMap == null)
            {
                if (!isLoad)
                {
                    return null;
                }
                mConfigMap = new Dictionary<int, StoryUIConfig>();
                JsonValue rows = BJUtility.LoadJsonConfig(STORY_UI_CONFIG_PATH).Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    StoryUIConfig config = new StoryUIConfig(rows.Get(i));
                    mConfigMap[config.GetId()] = config;
                }
            }
            StoryUIConfig result;
            mConfigMap.TryGetValue(storyId, out result);
            return result;
        }
    }
}
