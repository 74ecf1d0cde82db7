using System.Collections.Generic;

namespace Other
{
	/// <summary>
	/// Steps run one after another: each begins on the tick the one before it ends.
	/// </summary>
	public class TimerLine
	{
		private Queue<TimerLineFrame> mFrames = new Queue<TimerLineFrame>();
		private bool mTicking;

		public TimerLine AddFrame(TimerLineFrame frame)
		{
			mFrames.Enqueue(frame);
			return this;
		}

		public bool IsFinish()
		{
			return mFrames.Count == 0;
		}

		/// <summary>
		/// Advances the current step; when it ends, the next begins in the same tick.
		/// </summary>
		public void Tick()
		{
			// A step's action that ticks the lines again (a new tip starting its own) does not tick
			// this line inside its own tick.
			if (mTicking)
			{
				return;
			}
			mTicking = true;
			try
			{
				while (mFrames.Count > 0 && mFrames.Peek().Tick())
				{
					mFrames.Dequeue();
				}
			}
			finally
			{
				mTicking = false;
			}
		}
	}
}
