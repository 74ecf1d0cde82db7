// Stand-in for HOTween's ABSTweenComponent: what tweeners and sequences share.
namespace Holoville.HOTween
{
    public abstract class ABSTweenComponent
    {
        internal bool playing = true;
        internal bool ignoreTimeScale;

        public void Play()
        {
            playing = true;
            HOTween.Run(this);
        }

        public void Kill()
        {
            HOTween.Stop(this);
        }

        // Advances by dt; true once finished.
        internal abstract bool Step(float dt);
    }
}
