/*
 * Loads the daily task table and the married task table, and keeps as couple tasks the daily tasks
 * whose ids appear in the married table. It records today's progress per task from the player data
 * event. Init must run before the couple map is read, and it subscribes to that event. Clear
 * unsubscribes and empties the progress. A task with no progress reported reads as 0 and is not
 * stored.
 */
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Module manager for daily tasks.
    /// </summary>
    public class DailyTaskManager : IBaseManager
    {
        private static DailyTaskManager instance_ = null;

        private const string DAILY_TASK_CONFIG_PATH = "GameConfigDailyTask";
        private const string MARRIED_TASK_CONFIG_PATH = "GameConfigMarriedTask";
        /// <summary>
        /// Keyed by the married row's id, which is also the daily task id the row was matched on.
        /// </summary>
        private Dictionary<int, DailyTaskConfig> mMarriageTaskMap = new Dictionary<int, DailyTaskConfig>();
        private Dictionary<int, DailyTaskInfo> mTaskInfoMap = new Dictionary<int, DailyTaskInfo>();

        public static DailyTaskManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new DailyTaskManager();
            }
            return instance_;
        }

        /// <summary>
        /// The couple tasks are the daily tasks named in the married task table, in its order.
        /// </summary>
        public IEnumerator Init()
        {
            mMarriageTaskMap.Clear();
            // Temporary lookup of every daily task by id. If a task id is repeated, the last row
            // wins.
            Dictionary<int, DailyTaskConfig> configs = new Dictionary<int, DailyTaskConfig>();
            JsonValue rows = BJUtility.LoadJsonConfig(DAILY_TASK_CONFIG_PATH).Get("root");
            for (int i = 0; i < rows.GetLength(); i++)
            {
                DailyTaskConfig config = new DailyTaskConfig(rows.Get(i));
                configs[config.GetTaskId()] = config;
            }
            JsonValue marriedRows = BJUtility.LoadJsonConfig(MARRIED_TASK_CONFIG_PATH).Get("root");
            for (int i = 0; i < marriedRows.GetLength(); i++)
            {
                MarriedTaskConfig married = new MarriedTaskConfig();
                married.Init(marriedRows.Get(i));
                DailyTaskConfig config;
                // A married row whose id has no daily task row is skipped, so the couple map holds
                // only ids present in both tables.
                if (configs.TryGetValue(married.id_, out config))
                {
                    mMarriageTaskMap[married.id_] = config;
                }
            }
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            // All of the loading happens before this single yield.
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            // The couple map is not emptied here; Init clears it and rebuilds it.
            mTaskInfoMap.Clear();
        }

        /// <summary>
        /// Today's progress: [{"taskId", "dtv"}].
        /// </summary>
        private void OnLoadNetInfo(JsonValue json)
        {
            JsonValue infos = json.Get("dailyTaskInfo");
            for (int i = 0; i < infos.GetLength(); i++)
            {
                int taskId = infos.Get(i).Get("taskId").GetInt();
                // Progress is not cleared before a load. Tasks missing from this event keep their
                // earlier entries, and a task listed twice keeps its later value.
                mTaskInfoMap[taskId] = new DailyTaskInfo(taskId, infos.Get(i).Get("dtv").GetInt());
            }
        }

        public Dictionary<int, DailyTaskConfig> GetMarriageTaskMap()
        {
            return mMarriageTaskMap;
        }

        /// <summary>
        /// A task without progress yet counts as 0.
        /// </summary>
        public DailyTaskInfo GetDailyTaskInfo(int taskId)
        {
            DailyTaskInfo info;
            if (!mTaskInfoMap.TryGetValue(taskId, out info))
            {
                // The default is a new object on every call and is never put into the map.
                info = new DailyTaskInfo(taskId, 0);
            }
            return info;
        }
    }
}
