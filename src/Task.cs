/// <summary>
/// 参考 http://stackoverflow.com/questions/1607652/c-sharp-and-coroutines
/// </summary>
public class Task {
    /// <summary>
    /// manual is passed on unchanged from TaskManager.TaskState's own Finished event.
    /// </summary>
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;
    /// <summary>
    /// All state lives here; Running, Paused and the four control methods only forward to it.
    /// </summary>
    private TaskManager.TaskState task;

    public bool Running {
        get { return task.Running; }
    }

    public bool Paused {
        get { return task.Paused; }
    }

    public Task(System.Collections.IEnumerator c, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c);
        // Subscribed before the optional Start, so the handler is already in place when the task
        // runs.
        task.Finished += TaskFinished;
        if (autoStart) {
            Start();
        }
    }

    public void Start() { task.Start(); }
    public void Stop() { task.Stop(); }
    public void Pause() { task.Pause(); }
    public void Unpause() { task.Unpause(); }

    private void TaskFinished(bool manual) {
        // Copying the event to a local first means a handler removed between the null check and
        // the call cannot cause a null call.
        FinishedHandler handler = Finished;
        if (handler != null) {
            handler(manual);
        }
    }
}
