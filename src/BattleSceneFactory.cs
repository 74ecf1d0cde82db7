/// <summary>
/// Picks the scene a battle is played in and marks the battle data with its type, which the
/// battle context reads.
/// </summary>
public class BattleSceneFactory
{
    private const string DEFAULT_BATTLE_SCENE = "BattleScene";

    /// <summary>
    /// The scene named by the battle data's "sceneName", else the common battle scene.
    /// </summary>
    public static string GetSceneName(TBBattleType battleType, JsonValue battleParam)
    {
        battleParam.Add("battleType", (int)battleType);
        return JsonUtility.GetString(battleParam, "sceneName", DEFAULT_BATTLE_SCENE);
    }

    /// <summary>
    /// The class of the scene handler that ends a battle of this type (an LSharp controller); null
    /// for a type that has none.
    /// </summary>
    public static string GetSceneHandler(TBBattleType battleType)
    {
        switch (battleType)
        {
            case TBBattleType.guideBattle:
            case TBBattleType.friendsPlayBattle:
            case TBBattleType.battleOfHonor:
            case TBBattleType.grappleBattle:
            case TBBattleType.worldBossBattle:
            case TBBattleType.shadowIslandBattle:
            case TBBattleType.darkCaveBattle:
                return "PlayerBattlePlaySceneHandler";
            case TBBattleType.medalBattle:
                return "MedalBattleSceneHandler";
            default:
                return null;
        }
    }
}
