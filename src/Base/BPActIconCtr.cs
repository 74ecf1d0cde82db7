/*
 * Counts down to BPActEndT on the countDownLab label. If the end has already passed when the
 * object is built, it shows zeros and starts no timer. Otherwise a timer on the behavior's
 * GameObject reformats the remaining time on each tick.
 */
using Basefunc;
using UnityEngine;

namespace Base
{
    public class BPActIconCtr
    {
        protected UILabel mTimeLab;
        protected Timer mTimer;
        protected long mEndTime;

        public BPActIconCtr(LSharpBehavior behavior)
        {
            mTimeLab = behavior.GetLabel("countDownLab");
            mEndTime = ActivityDataManager.instance.BPActEndT - GameManager.GetInstance().GetCurrentTime();
            if (mEndTime <= 0)
            {
               mTimeLab.text = "00:00:00";
            }
            else if (mTimer == null)
            {
                mTimer = Timer.Create(behavior.gameObject,  RefreshCountDownView);
                mTimer.StartTimer();
            }
        }

        private void RefreshCountDownView(float time)
        {
            // The remaining time is worked out again from the game clock on every tick, so a
            // change to BPActEndT shows up on the next tick. Once the end passes, the label stays
            // at zeros.
            mEndTime = ActivityDataManager.instance.BPActEndT - GameManager.GetInstance().GetCurrentTime();
            if (mEndTime > 0)
            {
                mTimeLab.text = Timer.GetFormatTime(mEndTime,false);
            }
            else
            {
                mTimeLab.text = "00:00:00";
            }
        }
    }
}
