namespace TBBattle.Skill
{
    /// <summary>
    /// When a skill step is played: always, only on a hit (not dodged), or only on a critical hit.
    /// </summary>
    public enum TBSkillItemCastCondition
    {
        none,
        castWhenHit,
        castWhenCrit,
    }
}
