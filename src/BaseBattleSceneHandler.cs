/// <summary>
/// What every battle scene handler shares: the battle data's extend data ("battleInfo", the
/// object each handler adds its own fields to), the result summary sent when a battle ends, and
/// the way back to the scene the battle was entered from.
/// </summary>
public class BaseBattleSceneHandler
{
    private const string EXTEND_DATA_KEY = "battleInfo";

    /// <summary>
    /// Gives the battle data an extend data object when it has none.
    /// </summary>
    public static void Wrap(JsonValue battleParam)
    {
        if (battleParam.Get(EXTEND_DATA_KEY).IsNull())
        {
            battleParam.Add(EXTEND_DATA_KEY, JsonValue.Object());
        }
    }

    public static JsonValue GetBattleExtendData(JsonValue battleParam)
    {
        return battleParam.Get(EXTEND_DATA_KEY);
    }

    /// <summary>
    /// Fills the result summary: whether the battle was quit and, with withResult, the result of
    /// the battle shown.
    /// </summary>
    public static void WrapBattleResult(JsonValue summary, bool withResult, bool isQuit)
    {
        summary.Add("isQuit", isQuit);
        if (withResult)
        {
            summary.Add("result", TBBattleContext.GetInstance().GetLastResult());
        }
    }

    /// <summary>
    /// Marks the battle shown as quit in its extend data.
    /// </summary>
    public static void WrapQuit(bool isQuit)
    {
        JsonValue extendData = TBBattleContext.GetInstance().GetBattleExtendData();
        if (!extendData.IsNull())
        {
            extendData.Add("isQuit", isQuit);
        }
    }

    /// <summary>
    /// Leaves the battle scene for the scene it was entered from.
    /// </summary>
    public static void BackPreScene()
    {
        BattlePlayerScene scene = HTSceneManager.GetInstance().GetCurrentScene() as BattlePlayerScene;
        if (scene != null && scene.GetLastScene() != null)
        {
            HTSceneManager.GetInstance().LoadScene(scene.GetLastScene());
        }
    }

    /// <summary>
    /// Stops the battle and leaves it: back to the screens kept under it, or to the scene it was
    /// entered from.
    /// </summary>
    public static void LeaveBattle()
    {
        TBViewBattleData.GetInstance().StopBattle();
        if (HTSceneManager.GetInstance().GetCurrentScene().GetSceneBackUIState() == SceneBackUIState.storeContent)
        {
            HTSceneManager.GetInstance().RecoveryUIContext();
        }
        else
        {
            BackPreScene();
        }
    }

    /// <summary>
    /// Enters a battle of that type over the screens open now, which stay kept under it until the
    /// battle is left (LeaveBattle, RecoveryUIContext).
    /// </summary>
    public static void EnterOverScreens(JsonValue battleParam, TBBattleType battleType)
    {
        string sceneName = BattleSceneFactory.GetSceneName(battleType, battleParam);
        BattlePlayerScene scene = new BattlePlayerScene(battleParam, sceneName);
        scene.Init();
        scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
        scene.SetBackUIState(SceneBackUIState.storeContent);
        HTSceneManager.GetInstance().LoadScene(scene);
    }
}
