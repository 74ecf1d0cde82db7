// Stand-in for HOTween's HOTween.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    // To and From make tweeners that play at once. A hidden "HOTween" object steps them each frame;
    // when a tween's time is up it sets the end values on the target's properties by reflection and
    // calls its OnComplete.
    public class HOTween : MonoBehaviour
    {
        static HOTween instance;
        static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            return Start(new Tweener(target, duration, parms, false));
        }

        public static Tweener To(object target, float duration, string propName, object endValue)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue));
        }

        public static Tweener From(object target, float duration, TweenParms parms)
        {
            return Start(new Tweener(target, duration, parms, true));
        }

        static Tweener Start(Tweener tweener)
        {
            Run(tweener);
            return tweener;
        }

        internal static void Run(ABSTweenComponent tween)
        {
            if (instance == null)
            {
                var go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<HOTween>();
                // a new world: the tweens of the one before are gone with it
                running.Clear();
            }
            if (!running.Contains(tween)) running.Add(tween);
        }

        internal static void Stop(ABSTweenComponent tween)
        {
            running.Remove(tween);
        }

        protected void Update()
        {
            foreach (ABSTweenComponent tween in running.ToArray())
            {
                if (!running.Contains(tween) || !tween.playing) continue;
                if (tween.Step(tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)) running.Remove(tween);
            }
        }

        internal static object GetValue(object target, string name)
        {
            PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null) return p.GetValue(target, null);
            FieldInfo f = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            return f != null ? f.GetValue(target) : null;
        }

        internal static void SetValue(object target, string name, object value)
        {
            PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null)
            {
                p.SetValue(target, Convert(value, p.PropertyType), null);
                return;
            }
            FieldInfo f = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f != null) f.SetValue(target, Convert(value, f.FieldType));
        }

        // A rotation may be given as Euler angles, and a float as an int.
        static object Convert(object value, Type type)
        {
            if (type == typeof(Quaternion) && value is Vector3) return Quaternion.Euler((Vector3)value);
            if (type.IsPrimitive && value is IConvertible) return System.Convert.ChangeType(value, type);
            return value;
        }
    }
}
