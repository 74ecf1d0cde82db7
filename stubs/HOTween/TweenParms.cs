// Stand-in for HOTween's TweenParms: the properties to tween and the settings callers give.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal TweenDelegate.TweenCallback onComplete;
        internal EaseType easeType;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool ignoreTimeScale;

        public TweenParms Prop(string propName, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(propName, endValue));
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        public TweenParms Loops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public TweenParms UpdateType(UpdateType updateType)
        {
            // Only whether this is TimeScaleIndependentUpdate is kept, while HOTween stores the
            // update type itself; LateUpdate and FixedUpdate look like Update here.
            ignoreTimeScale = updateType == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate;
            return this;
        }
    }
}
