/// <summary>
/// Animator trigger names of a fighter; ToString() gives the trigger to set.
/// </summary>
public enum TBBattleAnimTrigger
{
    none,
    stand,
    run,
    attack,
    attacked,
    skill1,
    skill2,
    skill3,
    die,
    revive,
    victory,
}
