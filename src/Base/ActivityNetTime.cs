/*
 * Shows a running server clock. It sets a localized caption, takes the starting time from
 * ActivityDataManager once, and then a timer on the behavior's GameObject adds each tick's elapsed
 * seconds and writes the time as HH:mm:ss.
 */
using Basefunc;
using System;

namespace Base
{
    public class ActivityNetTime
    {

        public UILabel actNetTemeLab;
        public UILabel actNetTimeValue;

        System.DateTime netTime;
        Timer mTimer;

        public ActivityNetTime(LSharpBehavior behavior)
        {
            actNetTemeLab = behavior.GetLabel("netTime");
            actNetTemeLab.text = LanguageManager.GetInstance().GetText("netTime");
            actNetTimeValue = behavior.GetLabel("netTimeValue");
            netTime = ActivityDataManager.instance.GetNetTimeDate();
            if (mTimer == null)
            {
                mTimer = Timer.Create(behavior.gameObject, RefreshTime);
                mTimer.StartTimer();
            }
        }

        void RefreshTime(float time)
        {
            // The clock moves forward locally by the timer's elapsed value and is not read again
            // from ActivityDataManager.
            netTime = netTime.AddSeconds(time);
            actNetTimeValue.text = netTime.ToString("HH:mm:ss");
        }
    }
}
