using UnityEngine;

/// <summary>
/// Picks the scene a battle is played in and marks the battle data with its type, which the
/// battle context reads.
/// </summary>
public class BattleSceneFactory
{
    private const string DEFAULT_BATTLE_SCENE = "BattleScene";
    private const string GVG_BATTLE_UI = "GvgBattleUI";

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
            case TBBattleType.heroStoryBattle:
                return "HeroDungeonBattleSceneHandler";
            case TBBattleType.heroImproveBattle:
                return "HeroImproveBattleSceneHandler";
            case TBBattleType.gvgBattle:
                return "GvgBattleSceneHandler";
            case TBBattleType.guildPointBattle:
                return "GuildPointBattleSceneHandler";
            default:
                return null;
        }
    }

    /// <summary>
    /// The battle type's own header over the battle field: a guild fight's two sides (its data's
    /// "attacks" and "defends").
    /// </summary>
    public static void CreateSceneUI(TBBattleType battleType, GameObject field, JsonValue battleParam)
    {
        if (battleType == TBBattleType.gvgBattle)
        {
            Base.GvgBattleUIObjectCreator.Create(field, AssetBundleLoad.Instance.LoadObject<GameObject>(GVG_BATTLE_UI, ".prefab"), battleParam);
        }
    }
}
