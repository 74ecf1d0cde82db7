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
}
