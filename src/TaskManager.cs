using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own (Task): a hidden object, made on
/// first use and kept across scenes, carries them. A task can be paused, unpaused and stopped, and
/// tells when it ends whether it was stopped (manual) or ran out.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        private IEnumerator coroutine_;
        private bool running_;
        private bool paused_;
        private bool stopped_;

        public TaskState(IEnumerator coroutine)
        {
            coroutine_ = coroutine;
        }

        public bool Running
        {
            get { return running_; }
        }

        public bool Paused
        {
            get { return paused_; }
        }

        public void Start()
        {
            running_ = true;
            singleton_.StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            stopped_ = true;
            running_ = false;
        }

        public void Pause()
        {
            paused_ = true;
        }

        public void Unpause()
        {
            paused_ = false;
        }

        private IEnumerator CallWrapper()
        {
            while (running_)
            {
                if (paused_)
                {
                    yield return null;
                }
                else if (coroutine_ != null && coroutine_.MoveNext())
                {
                    yield return coroutine_.Current;
                }
                else
                {
                    running_ = false;
                }
            }
            FinishedHandler handler = Finished;
            if (handler != null)
            {
                handler(stopped_);
            }
        }
    }

    private static TaskManager singleton_;

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        if (singleton_ == null)
        {
            GameObject go = new GameObject("TaskManager");
            DontDestroyOnLoad(go);
            singleton_ = go.AddComponent<TaskManager>();
        }
        return new TaskState(coroutine);
    }
}
