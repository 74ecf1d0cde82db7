namespace TBBattle
{
    /// <summary>
    /// Callback types of the battle view.
    /// </summary>
    public class TBDDelegate
    {
        public delegate void OnSkillEventDel(TBSkillEvent skillEvent);
    }
}
