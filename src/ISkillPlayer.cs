using System.Collections;

namespace TBBattle
{
    /// <summary>
    /// A player of one skill event.
    /// </summary>
    public interface ISkillPlayer
    {
        IEnumerator Play();

        bool IsFinish();

        TBSkillEvent GetSkillEvent();
    }
}
