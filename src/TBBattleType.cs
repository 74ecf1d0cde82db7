/// <summary>
/// The kinds of battle a battle scene is entered for. The guide battle's data carries 100
/// (LoginManager.LoadGuideBattle) and a guild war review 26, the battle of honour's type, which
/// both replays are played as.
/// </summary>
public enum TBBattleType
{
    guideBattle = 100,
    grappleBattle = 1,
    friendsPlayBattle = 2,
    battleOfHonor = 26,
    gvgBattle = 4,
    heroStoryBattle = 21,
    heroImproveBattle = 25,
    guildPointBattle = 5,
}
