/// <summary>
/// The kinds of battle a battle scene is entered for.
/// </summary>
public enum TBBattleType
{
    guideBattle,
    grappleBattle,
    friendsPlayBattle,
    battleOfHonor,
    gvgBattle,
}
