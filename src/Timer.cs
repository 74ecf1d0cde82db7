using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A repeating tick on a game object: after the delay it calls the handler every interval seconds,
/// passing the interval, until stopped or until the object is destroyed.
/// </summary>
public class Timer : MonoBehaviour
{
    public delegate void TimeTickDel(float time);

    private TimeTickDel onTick_;
    private float delay_;
    private float interval_;
    // Each start gets its own run number; a run ends at its next step once the number moves on,
    // so stopping or restarting from inside the handler is safe.
    private int run_;
    private bool running_;

    public static Timer Create(GameObject go, TimeTickDel onTick, float delay = 0f, float interval = 1f)
    {
        Timer timer = go.AddComponent<Timer>();
        timer.onTick_ = onTick;
        timer.delay_ = delay;
        timer.interval_ = interval;
        return timer;
    }

    /// <summary>
    /// Starts ticking; a timer already running starts over.
    /// </summary>
    public void StartTimer()
    {
        StopTimer();
        running_ = true;
        StartCoroutine(Tick(run_));
    }

    public void StopTimer()
    {
        run_++;
        running_ = false;
    }

    // Hiding the object ends its coroutines, as in the engine: a timer still running goes on once
    // the object is shown again (a panel kept under a storeContent scene).
    private void OnEnable()
    {
        if (running_)
        {
            StartTimer();
        }
    }

    private IEnumerator Tick(int run)
    {
        if (delay_ > 0f)
        {
            yield return new WaitForSeconds(delay_);
        }
        while (run == run_)
        {
            onTick_(interval_);
            yield return new WaitForSeconds(interval_);
        }
    }

    /// <summary>
    /// Seconds as "hh:mm:ss", hours counting past a day; with isShowDay a day count comes first
    /// ("2:03:04:05").
    /// </summary>
    public static string GetFormatTime(long seconds, bool isShowDay = false)
    {
        TimeSpan span = TimeSpan.FromSeconds(seconds < 0 ? 0 : seconds);
        if (isShowDay)
        {
            return string.Format("{0}:{1:D2}:{2:D2}:{3:D2}", span.Days, span.Hours, span.Minutes, span.Seconds);
        }
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }
}
