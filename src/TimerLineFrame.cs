namespace Other
{
	/// <summary>
	/// A step of a TimerLine: calls its action once the given number of ticks (frames) has passed
	/// since the step began. A count of 0 calls it on the tick the step begins.
	/// </summary>
	public class TimerLineFrame
	{
		private int mFrames;
		private int mPassed;
		protected System.Action mAction;

		public TimerLineFrame(int frames, System.Action action)
		{
			mFrames = frames;
			mAction = action;
		}

		/// <summary>
		/// Advances one tick; true when the step is over (its action called).
		/// </summary>
		public virtual bool Tick()
		{
			if (mPassed < mFrames)
			{
				mPassed++;
			}
			if (mPassed < mFrames)
			{
				return false;
			}
			Fire();
			return true;
		}

		protected void Fire()
		{
			if (mAction != null)
			{
				mAction();
			}
		}
	}
}
