// Stand-in for HOTween's EaseType, LoopType and UpdateType (the values callers name).
namespace Holoville.HOTween
{
    public enum EaseType { Linear }

    public enum LoopType { Restart }

    public enum UpdateType { TimeScaleIndependentUpdate }
}
