using UnityEngine;

namespace Other
{
	/// <summary>
	/// A step of a TimerLine that calls its action once the given seconds have passed since the
	/// step began.
	/// </summary>
	public class TimerLineSec : TimerLineFrame
	{
		private float mSeconds;
		private float mStartTime = -1f;

		public TimerLineSec(float seconds, System.Action action) : base(0, action)
		{
			mSeconds = seconds;
		}

		public override bool Tick()
		{
			if (mStartTime < 0f)
			{
				mStartTime = Time.time;
			}
			if (Time.time - mStartTime < mSeconds)
			{
				return false;
			}
			Fire();
			return true;
		}
	}
}
