using System.Collections.Generic;
using UnityEngine;

namespace Other
{
	/// <summary>
	/// Runs the TimerLines added to it, ticking each once a frame until it is over.
	/// </summary>
	public class TimerLineMgr : MonoBehaviour
	{
		private static TimerLineMgr inst_;
		private List<TimerLine> mLines = new List<TimerLine>();

		public static TimerLineMgr Inst
		{
			get
			{
				if (inst_ == null)
				{
					GameObject go = new GameObject("TimerLineMgr");
					Object.DontDestroyOnLoad(go);
					inst_ = go.AddComponent<TimerLineMgr>();
				}
				return inst_;
			}
		}

		public void AddLine(TimerLine line)
		{
			mLines.Add(line);
		}

		private void Update()
		{
			Tick();
		}

		public void Tick()
		{
			// A step's action may add lines; those start on the next tick.
			List<TimerLine> lines = new List<TimerLine>(mLines);
			foreach (TimerLine line in lines)
			{
				line.Tick();
				if (line.IsFinish())
				{
					mLines.Remove(line);
				}
			}
		}

		private void OnDestroy()
		{
			if (inst_ == this)
			{
				inst_ = null;
			}
		}
	}
}
