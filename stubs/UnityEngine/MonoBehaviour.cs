// Engine stand-in: UnityEngine.MonoBehaviour (coroutines and Invoke; the lifecycle is run by Engine.cs).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started_;


        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var e = Engine.CallWithArg(this, methodName, value, true) as IEnumerator;
            if (e == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, e, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root_ == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName_ == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner_;
        internal IEnumerator root_;
        internal string methodName_;
        internal System.Collections.Generic.Stack<IEnumerator> stack_ = new System.Collections.Generic.Stack<IEnumerator>();
        internal bool done_;
        // what it waits for: 0 next frame, 1 time, 2 realtime, 3 end of frame, 4 another coroutine
        internal int waitKind_;
        internal int waitFrame_;
        internal float waitTime_;
        internal Coroutine waitOn_;
    }
}
