/*
 * Loads the navigation path table from config and answers two events: one opens a function's
 * panels, the other asks whether a function is open. Init reads the rows into a map keyed by id
 * and subscribes both handlers; Clear empties the map and unsubscribes. Each check runs the row's
 * condition config through GuideCondition, and opening goes through NavigationManager with the
 * row's path.
 */
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Module manager for the navigation paths.
    /// </summary>
    public class NavigationDataManager : IBaseManager
    {
        private static NavigationDataManager instance_ = null;

        private const string NAV_PATH_CONFIG_PATH = "GameConfigNavPath";
        private Dictionary<int, NavigationStepData> mNavPathMap = new Dictionary<int, NavigationStepData>();

        public static NavigationDataManager instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = new NavigationDataManager();
                }
                return instance_;
            }
        }

        public IEnumerator Init()
        {
            // The map is cleared first so a second Init starts from the config alone. A missing
            // config leaves the map empty, and a duplicate id keeps the later row.
            mNavPathMap.Clear();
            JsonValue config = BJUtility.LoadJsonConfig(NAV_PATH_CONFIG_PATH);
            if (config != null)
            {
                JsonValue rows = config.Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    NavigationStepData data = new NavigationStepData(rows.Get(i));
                    mNavPathMap[data.id] = data;
                }
            }
            // A building with one function enters it by nav id; units and panels ask whether a
            // function is open yet.
            EventNotificationCenter.GetInstance().AddListener<int>("NavigationDataEvent", OnNavigate);
            EventNotificationCenter.GetInstance().AddListener<int, bool, SystemDelegate.BoolDelegate>("NavigationDataStoryEnoughEvent", OnIsOpen);
            yield return 0;
        }

        public void Clear()
        {
            mNavPathMap.Clear();
            EventNotificationCenter.GetInstance().RemoveListener<int>("NavigationDataEvent", OnNavigate);
            EventNotificationCenter.GetInstance().RemoveListener<int, bool, SystemDelegate.BoolDelegate>("NavigationDataStoryEnoughEvent", OnIsOpen);
        }

        private void OnNavigate(int id)
        {
            NavigationStepData data = GetNavPathConfig(id);
            // An unknown id or an unmet condition opens nothing. The condition is checked with its
            // tip turned on.
            if (data != null && GuideCondition.IsFulfil(data.conditionConfig, true))
            {
                StartNav(data);
            }
        }

        private void OnIsOpen(int id, bool isTip, SystemDelegate.BoolDelegate answer)
        {
            NavigationStepData data = GetNavPathConfig(id);
            // The answer comes back through the callback. An unknown id passes a null condition
            // config, so its answer is whatever GuideCondition gives for null.
            answer(GuideCondition.IsFulfil(data != null ? data.conditionConfig : null, isTip));
        }

        /// <summary>
        /// Opens the panels of the step's path in turn; a null step opens nothing.
        /// </summary>
        public void StartNav(NavigationStepData data)
        {
            // The null guard lets GetNavPathConfig's result be passed in directly.
            if (data != null)
            {
                NavigationManager.Instance.OpenPage(data.path);
            }
        }

        /// <summary>
        /// Null for an id not in the table.
        /// </summary>
        public NavigationStepData GetNavPathConfig(int id)
        {
            NavigationStepData data;
            mNavPathMap.TryGetValue(id, out data);
            return data;
        }
    }
}
