// Stand-in for HOTween's TweenDelegate: the completion callback type.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
