// Stand-in for HOTween's Sequence.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    // Once played, its tweeners run one after another, each setting its end values when its time
    // is up; after the last it calls OnComplete.
    public class Sequence : ABSTweenComponent
    {
        readonly SequenceParms parms;
        readonly List<Tweener> items = new List<Tweener>();
        float elapsed;
        int finished;

        public Sequence(SequenceParms parms)
        {
            this.parms = parms;
            playing = false;
        }

        public void Append(Tweener tweener)
        {
            HOTween.Stop(tweener);
            items.Add(tweener);
        }

        internal override bool Step(float dt)
        {
            elapsed += dt;
            float end = 0f;
            for (int i = 0; i < items.Count; i++)
            {
                end += items[i].totalDuration;
                if (i < finished) continue;
                if (elapsed < end) return false;
                items[i].Finish();
                finished = i + 1;
            }
            if (parms.onComplete != null) parms.onComplete();
            return true;
        }
    }
}
