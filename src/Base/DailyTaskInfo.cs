namespace Base
{
	/// <summary>
	/// The player's progress today on one daily task.
	/// </summary>
	public class DailyTaskInfo
	{
		private int mTaskId;
		private int mDtv;

		public DailyTaskInfo(int taskId, int dtv)
		{
			mTaskId = taskId;
			mDtv = dtv;
		}

		public int GetTaskId()
		{
			return mTaskId;
		}

		/// <summary>
		/// The progress made so far toward the task's target value.
		/// </summary>
		public int GetDtv()
		{
			return mDtv;
		}
	}
}
