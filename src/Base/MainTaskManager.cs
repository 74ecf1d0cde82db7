using System.Collections;

namespace Base
{
    /// <summary>
    /// The main task, its id and current value: from the profile at login and from each
    /// "main_task_value_update" (a new role's profile, a task mail). A change refreshes the main
    /// screen's tip.
    /// </summary>
    public class MainTaskManager : IBaseManager
    {
        private static MainTaskManager instance_ = null;

        private int mTaskId;
        private int mCurrentValue;

        public static MainTaskManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new MainTaskManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnTaskUpdate);
            EventNotificationCenter.GetInstance().AddListener<JsonValue>(SceneEvent.MAIN_TASK_VALUE_UPDATE, OnTaskUpdate);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnTaskUpdate);
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>(SceneEvent.MAIN_TASK_VALUE_UPDATE, OnTaskUpdate);
            mTaskId = 0;
            mCurrentValue = 0;
        }

        /// <summary>
        /// The profile's "mainTask": {"taskId", "currentValue"}.
        /// </summary>
        private void OnTaskUpdate(JsonValue json)
        {
            JsonValue task = json.Get("mainTask");
            if (task.IsNull())
            {
                return;
            }
            mTaskId = task.Get("taskId").GetInt();
            mCurrentValue = task.Get("currentValue").GetInt();
            EventNotificationCenter.GetInstance().Broadcast(SceneEvent.REFRESH_BASE_PANEL_MAIN_TASK_TIP);
        }

        public int GetTaskId()
        {
            return mTaskId;
        }

        public int GetCurrentValue()
        {
            return mCurrentValue;
        }
    }
}
