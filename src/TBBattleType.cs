/// <summary>
/// The kinds of battle a battle scene is entered for. The guide battle's data carries 100
/// (LoginManager.LoadGuideBattle) and a guild war review 26, the battle of honour's type, which
/// both replays are played as. The trials' battles (31 on) are numbered here.
/// </summary>
public enum TBBattleType
{
    guideBattle = 100,
    grappleBattle = 1,
    friendsPlayBattle = 2,
    battleOfHonor = 26,
    gvgBattle = 4,
    medalBattle = 31,
    worldBossBattle = 32,
    shadowIslandBattle = 33,
    darkCaveBattle = 34,
    heroStoryBattle = 21,
    heroImproveBattle = 25,
    guildPointBattle = 5,
}
