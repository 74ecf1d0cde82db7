using UnityEngine;

namespace Base
{
    /// <summary>
    /// The opening and closing animation of a dispatch panel: its tweens played forward when it
    /// opens and back when it closes.
    /// </summary>
    public class DispatchUIAnim
    {
        private UITweener[] mTweens;

        public DispatchUIAnim(LSharpBehavior behavior)
        {
            mTweens = behavior.GetComponentsInChildren<UITweener>(true);
        }

        public void StartAnim()
        {
            foreach (UITweener tween in mTweens)
            {
                tween.PlayForward();
            }
        }

        public void FinishAnim()
        {
            foreach (UITweener tween in mTweens)
            {
                tween.PlayReverse();
            }
        }
    }
}
