// Stand-in for HOTween's Tweener.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    // After its duration (times its loops; -1 loops never ends) it sets the end values and calls
    // OnComplete. A From tweener starts at the given values and ends at those the target had.
    public class Tweener : ABSTweenComponent
    {
        readonly object target;
        readonly TweenParms parms;
        readonly Dictionary<string, object> endValues = new Dictionary<string, object>();
        internal readonly float totalDuration;
        float elapsed;
        bool done;

        internal Tweener(object target, float duration, TweenParms parms, bool from)
        {
            this.target = target;
            this.parms = parms;
            ignoreTimeScale = parms.ignoreTimeScale;
            totalDuration = parms.loops < 0 ? float.PositiveInfinity : duration * Mathf.Max(1, parms.loops);
            foreach (KeyValuePair<string, object> prop in parms.props)
            {
                if (from)
                {
                    endValues[prop.Key] = HOTween.GetValue(target, prop.Key);
                    HOTween.SetValue(target, prop.Key, prop.Value);
                }
                else
                {
                    endValues[prop.Key] = prop.Value;
                }
            }
        }

        public void Complete()
        {
            HOTween.Stop(this);
            Finish();
        }

        internal override bool Step(float dt)
        {
            if (TargetGone()) return true;
            elapsed += dt;
            if (elapsed < totalDuration) return false;
            Finish();
            return true;
        }

        // A destroyed target ends the tween without its callback.
        bool TargetGone()
        {
            var unityTarget = target as Object;
            return !ReferenceEquals(unityTarget, null) && unityTarget == null;
        }

        internal void Finish()
        {
            if (done || TargetGone()) return;
            done = true;
            foreach (KeyValuePair<string, object> end in endValues) HOTween.SetValue(target, end.Key, end.Value);
            if (parms.onComplete != null) parms.onComplete();
        }
    }
}
