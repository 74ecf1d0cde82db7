/*
 * Keyed timers for measuring the gaps between points in code. StopwatchManager maps each key to a
 * StopwatchInfo and creates it on first use. The first Record starts the stopwatch and stores a 0
 * marker, and each later Record stores the milliseconds since the previous one. Print logs the
 * gaps as errors and by default stops and clears the info, so the next Record starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

namespace Base
{
	public class StopwatchInfo
	{
		private Stopwatch mStopwatch;
		private List<long> mTimeDatas;
		private bool mIsStart;
		private long mLastTime;
		public StopwatchInfo()
		{
			mStopwatch = new Stopwatch();
			mTimeDatas = new List<long>();
		}
		
		public void Record()
		{
			if(!mIsStart)
			{
				mIsStart = true;
				mStopwatch.Start();
				mLastTime = 0;
				mTimeDatas.Add(0);//尝试为了记录起始录制的时间点
				return;
			}  
			
			long elapsed = mStopwatch.ElapsedMilliseconds;
			// Records at 0, 30 and 75 ms store 0, 30 and 45.
			mTimeDatas.Add(elapsed - mLastTime);
			mLastTime = elapsed;
		} 
		
		public void Print(string desc, bool isReset = true)
		{
			// Starting at 1 skips the 0 start marker, so gap i is the time between record i-1 and
			// record i.
			for(int i = 1; i < mTimeDatas.Count; i++)
			{
				UnityEngine.Debug.LogError(desc + "--时间间隔" + i + "：" +mTimeDatas[i]);
			}
			if(isReset)
			{
				mIsStart = false;
				mStopwatch.Stop();
				Reset();
			}
		}
		
		private void Reset()
		{
			mStopwatch.Reset();
			mTimeDatas.Clear();
			mLastTime = 0;
		}
	}
	
	public class StopwatchManager
	{
		private static StopwatchManager instance = null;
		private Dictionary<string, StopwatchInfo> mStopwatchDatas;
		private StopwatchManager()
		{
			mStopwatchDatas = new Dictionary<string, StopwatchInfo>();
		}  
		
		public static StopwatchManager GetInstance()
		{
			if(null == instance)
			{
				instance = new StopwatchManager();
			}
			return instance;
		}
		
		public void Record(string key = "")
		{
			StopwatchInfo info = null;
			if(mStopwatchDatas.ContainsKey(key))
			{
				info = mStopwatchDatas[key];
			}
			if(null == info)
			{
				StopwatchInfo temp = new StopwatchInfo();
				mStopwatchDatas[key] = temp;
				
				temp.Record();
			}
			else
			{
				info.Record();
			}
		}
		
		public void Print(string key = "", bool isReset = true)
		{
			StopwatchInfo info = null;
			if(mStopwatchDatas.ContainsKey(key))
			{
				info = mStopwatchDatas[key];
			}
			if(null == info)
			{
				// Printing an unknown key creates an empty info, so nothing is logged for it.
				StopwatchInfo temp = new StopwatchInfo();
				mStopwatchDatas[key] = temp;
				temp.Print(key, isReset);
			}
			else
			{
				info.Print(key, isReset);
			}
		}
	} 
}
