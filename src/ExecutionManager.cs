using System.Collections.Generic;

namespace Priveza
{
    /// <summary>
    /// The tasks in flight: the handler of each command sent and not yet answered, by its seq.
    /// </summary>
    public class ExecutionManager
    {
        private static ExecutionManager instance_;

        private Dictionary<int, SimpleCallableHandler> tasks_ = new Dictionary<int, SimpleCallableHandler>();

        public static ExecutionManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ExecutionManager();
            }
            return instance_;
        }

        public void AddTask(int seq, SimpleCallableHandler handler)
        {
            tasks_[seq] = handler;
        }

        // Null for a seq no task waits on (a pushed message, or one already answered).
        public SimpleCallableHandler RemoveTask(int seq)
        {
            SimpleCallableHandler handler;
            if (tasks_.TryGetValue(seq, out handler))
            {
                tasks_.Remove(seq);
            }
            return handler;
        }

        // Whether a blocking command still waits for its answer (so the wait layer stays open).
        public bool HasTask()
        {
            foreach (SimpleCallableHandler handler in tasks_.Values)
            {
                if (handler.GetCommand().IsBlock())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
