namespace Base
{
	/// <summary>
	/// The guild's progress on one daily task, from the guild task reply.
	/// </summary>
	public class GuildTaskInfo
	{
		protected int mGuildTask;
		protected int mDtv;

		public void Init(JsonValue json)
		{
			mGuildTask = json.Get("taskId").GetInt();
			mDtv = json.Get("dtv").GetInt();
		}

		public int GetGuildTask()
		{
			return mGuildTask;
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
