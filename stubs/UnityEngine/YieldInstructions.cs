// Engine stand-in: the coroutine yield instructions (run by the frame loop in Engine.cs).
namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds_;
        public WaitForSeconds(float seconds) { seconds_ = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
