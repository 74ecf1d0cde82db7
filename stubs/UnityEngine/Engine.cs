// Engine stand-in: the frame loop behind EngineHost (lifecycle, coroutines, Invoke, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static List<GameObject> roots_ = new List<GameObject>();
        static List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
        static List<Coroutine> coroutines_ = new List<Coroutine>();
        static List<InvokeEntry> invokes_ = new List<InvokeEntry>();
        static List<KeyValuePair<Object, float>> destroys_ = new List<KeyValuePair<Object, float>>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methods_ = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        class InvokeEntry
        {
            public MonoBehaviour mb;
            public string name;
            public float time, rate;
            public int frame;
        }

        // ---- scene roots
        internal static void AddRoot(GameObject go) { if (!roots_.Contains(go)) roots_.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots_.Remove(go); }
        internal static IEnumerable<GameObject> Roots { get { return roots_.FindAll(g => !g.destroyed_); } }

        internal static IEnumerable<GameObject> AllActive()
        {
            var stack = new Stack<GameObject>();
            for (int i = roots_.Count - 1; i >= 0; i--) stack.Push(roots_[i]);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (!go.activeSelf_ || go.destroyed_) continue;
                yield return go;
                var ch = go.transform.children_;
                for (int i = ch.Count - 1; i >= 0; i--) stack.Push(ch[i].gameObject_);
            }
        }

        internal static GameObject Find(string path)
        {
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in AllActive())
            {
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject_.name == parts[i]) { t = t.parent_; i--; }
                if (i < 0 && (!fromRoot || t == null)) return go;
            }
            return null;
        }

        // ---- lifecycle
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            MethodInfo zero = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                        return m;
                    if (ps.Length == 0 && zero == null) zero = m;
                }
            }
            return zero;
        }

        static MethodInfo Lifecycle(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods_.TryGetValue(type, out byName)) methods_[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!byName.TryGetValue(name, out m))
            {
                m = FindMethod(type, name, null);
                if (m != null && m.GetParameters().Length != 0) m = null;
                byName[name] = m;
            }
            return m;
        }

        static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Call(Behaviour b, string name)
        {
            MethodInfo m = Lifecycle(b.GetType(), name);
            if (m == null) return;
            var e = Run(m, b, null) as IEnumerator;
            if (e != null && name == "Start") StartCoroutine((MonoBehaviour)b, e, null);
        }

        internal static object CallWithArg(MonoBehaviour mb, string name, object arg, bool quiet)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg);
            if (m == null)
            {
                if (!quiet) Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist.");
                return null;
            }
            return Run(m, mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static void SetLive(Behaviour b, bool live)
        {
            if (b.live_ == live) return;
            b.live_ = live;
            Call(b, live ? "OnEnable" : "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            var b = c as Behaviour;
            if (b != null && c.gameObject_.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken_)
            {
                b.awoken_ = true;
                var mb = b as MonoBehaviour;
                if (mb != null) behaviours_.Add(mb);
                Call(b, "Awake");
            }
            if (b.enabled_ && !b.destroyed_ && b.gameObject_.activeInHierarchy) SetLive(b, true);
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) Activate(go);
            else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components_.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && !b.destroyed_ && go.activeInHierarchy) Wake(b);
            }
            foreach (Transform child in go.transform.children_.ToArray()) Activate(child.gameObject_);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components_.ToArray())
            {
                var b = c as Behaviour;
                if (b == null) continue;
                if (b.live_) SetLive(b, false);
                var mb = b as MonoBehaviour;
                if (mb != null) StopCoroutines(mb, co => true);
            }
            foreach (Transform child in go.transform.children_.ToArray()) Deactivate(child.gameObject_);
        }

        // ---- destroy
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed_) return;
            destroys_.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed_) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                CallOnDestroy(go);
                Transform p = go.transform.parent_;
                if (p != null) p.children_.Remove(go.transform);
                else RemoveRoot(go);
                MarkDestroyed(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (c != null)
            {
                var b = c as Behaviour;
                if (b != null)
                {
                    if (b.live_) SetLive(b, false);
                    if (b.awoken_) Call(b, "OnDestroy");
                }
                Drop(c);
                if (c.gameObject_ != null) c.gameObject_.components_.Remove(c);
            }
            else obj.destroyed_ = true;
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components_.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && b.awoken_ && !b.destroyed_) Call(b, "OnDestroy");
            }
            foreach (Transform child in go.transform.children_.ToArray()) CallOnDestroy(child.gameObject_);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed_ = true;
            foreach (Component c in go.components_) Drop(c);
            foreach (Transform child in go.transform.children_) MarkDestroyed(child.gameObject_);
        }

        static void Drop(Component c)
        {
            c.destroyed_ = true;
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours_.Remove(mb);
            StopCoroutines(mb, co => true);
            invokes_.RemoveAll(e => e.mb == mb);
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!mb.gameObject_.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner_ = mb, root_ = routine, methodName_ = methodName };
            co.stack_.Push(routine);
            coroutines_.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines_.ToArray())
                if (co.owner_ == (object)mb && !co.done_ && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            if (co.done_) return;
            co.done_ = true;
            coroutines_.Remove(co);
            foreach (Coroutine w in coroutines_.ToArray())
                if (w.waitKind_ == 4 && w.waitOn_ == co) Step(w);
        }

        static void Step(Coroutine co)
        {
            while (!co.done_)
            {
                if (co.owner_.destroyed_) { Finish(co); return; }
                IEnumerator top = co.stack_.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done_) return;
                if (!moved)
                {
                    co.stack_.Pop();
                    if (co.stack_.Count == 0) { Finish(co); return; }
                    continue;
                }
                object cur = top.Current;
                co.waitFrame_ = Time.frameCount + 1;
                if (cur is IEnumerator) { co.stack_.Push((IEnumerator)cur); continue; }
                var other = cur as Coroutine;
                if (other != null)
                {
                    if (other.done_) continue;
                    co.waitKind_ = 4;
                    co.waitOn_ = other;
                    return;
                }
                var wfs = cur as WaitForSeconds;
                if (wfs != null)
                {
                    co.waitKind_ = 1;
                    co.waitTime_ = Time.time + wfs.seconds_;
                    return;
                }
                co.waitKind_ = cur is WaitForEndOfFrame ? 3 : 0;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines_.ToArray())
            {
                if (co.done_) continue;
                bool ready;
                if (endOfFrame) ready = co.waitKind_ == 3;
                else if (co.waitKind_ == 0) ready = Time.frameCount >= co.waitFrame_;
                else if (co.waitKind_ == 1) ready = Time.frameCount >= co.waitFrame_ && Time.time >= co.waitTime_;
                else ready = co.waitKind_ == 4 && co.waitOn_.done_;
                if (ready) Step(co);
            }
        }

        // ---- Invoke
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes_.Add(new InvokeEntry { mb = mb, name = name, time = Time.time + time, rate = rate, frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes_.RemoveAll(e => e.mb == (object)mb && (name == null || e.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes_.Exists(e => e.mb == (object)mb && (name == null || e.name == name));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes_.ToArray())
            {
                if (!invokes_.Contains(e) || Time.frameCount <= e.frame || Time.time < e.time) continue;
                if (e.rate < 0f) invokes_.Remove(e);
                else e.time += e.rate;
                if (!e.mb.destroyed_) CallWithArg(e.mb, e.name, null, false);
            }
        }

        // ---- frame
        internal static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            // Only Start, Update and LateUpdate are sent each frame, in the order the behaviours
            // woke; unlike Unity, FixedUpdate is never called and no script execution order is
            // applied.
            foreach (MonoBehaviour mb in behaviours_.ToArray())
                if (!mb.started_ && mb.live_ && !mb.destroyed_)
                {
                    mb.started_ = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in behaviours_.ToArray())
                if (mb.started_ && mb.live_ && !mb.destroyed_) Call(mb, "Update");
            AI.NavMeshAgent.MoveAll(deltaTime);
            // Triggers fire after Update here, while Unity sends trigger messages from the physics
            // step before Update.
            Physics.RunTriggers();
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in behaviours_.ToArray())
                if (mb.started_ && mb.live_ && !mb.destroyed_) Call(mb, "LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            foreach (var d in destroys_.ToArray())
                if (d.Value <= Time.time)
                {
                    destroys_.Remove(d);
                    DestroyNow(d.Key);
                }
        }

        internal static void Reset()
        {
            foreach (GameObject go in roots_.ToArray()) MarkDestroyed(go);
            roots_.Clear();
            behaviours_.Clear();
            coroutines_.Clear();
            invokes_.Clear();
            destroys_.Clear();
            Time.Reset();
            Input.EndFrame();
            Resources.Reset();
            PlayerPrefs.Reset();
        }
    }
}
