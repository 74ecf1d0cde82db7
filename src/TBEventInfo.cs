namespace TBBattle.Skill
{
    /// <summary>
    /// One hit shown on the UI: the HP change, the target and how the number is shown.
    /// </summary>
    public class TBEventInfo
    {
        public int hpOffset;
        public int target;
        public float rate;
        public bool isShow;
        public bool isFinal;
        public bool isDelay;

        public TBEventInfo(int hpOffset, int target, float rate, bool isShow, bool isFinal, bool isDelay)
        {
            this.hpOffset = hpOffset;
            this.target = target;
            this.rate = rate;
            this.isShow = isShow;
            this.isFinal = isFinal;
            this.isDelay = isDelay;
        }
    }
}
