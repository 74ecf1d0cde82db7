/// <summary>
/// Battles between players that are only played back: the server has decided them already. At
/// the end the decided result shows the win or lose panel, whose confirm leaves the battle.
/// </summary>
public class PlayerBattlePlaySceneHandler
{
    public PlayerBattlePlaySceneHandler(LSharpBehavior behavior)
    {
        BattleHandleManager.GetInstance().AddFinishDele(OnBattleFinish);
        BattleHandleManager.GetInstance().AddPauseQuitDele(BaseBattleSceneHandler.LeaveBattle);
        BattleHandleManager.GetInstance().AddWinDele(HandlerWin);
        BattleHandleManager.GetInstance().AddFailDele(HandlerLoss);
    }

    /// <summary>
    /// Writes the decided result (1 won, 0 lost) into the battle's "battleInfo", under isWin and
    /// result, and returns that data.
    /// </summary>
    public static JsonValue Wrap(JsonValue battleParam, int result)
    {
        JsonValue extendData = battleParam.Get("battleInfo");
        if (JsonUtility.IsNull(extendData))
        {
            extendData = JsonValue.Object();
            battleParam.Add("battleInfo", extendData);
        }
        extendData.Add("isWin", result);
        extendData.Add("result", result);
        return extendData;
    }

    /// <summary>
    /// Enters the battle of a server's answer ("battleParam", decided "isWin") over the screens
    /// open now, once the answer's rewards have reached the bag.
    /// </summary>
    public static void EnterBattle(TBBattleType battleType, JsonValue answer)
    {
        RewardManager.GetInstance().ProcessCurrency(answer, false);
        JsonValue battleParam = answer.Get("battleParam");
        Wrap(battleParam, answer.Get("isWin").GetInt());
        BaseBattleSceneHandler.EnterOverScreens(battleParam, battleType);
    }

    private void OnBattleFinish()
    {
        BattleHandleManager.GetInstance().SendFinishCommad("result");
    }

    private void HandlerWin(JsonValue json)
    {
        BattleUI.HeroStoryWinPanelController.Create().AddConfirmDele(BaseBattleSceneHandler.LeaveBattle);
    }

    private void HandlerLoss(JsonValue json)
    {
        BattleUI.DungeonBattleLoseEndController.Create().AddConfirmDele(BaseBattleSceneHandler.LeaveBattle);
    }
}
