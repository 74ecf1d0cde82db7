/// <summary>
/// Grapple (ranked eidolon fight) battles, played back from the server's decided rounds.
/// </summary>
public class GrappleBattleSceneHandler
{
    /// <summary>
    /// Writes the result (1 won) and whether the view is reversed at the top level and in
    /// battleInfo, with the scores before the fight, the points a win (and a win streak) adds, the
    /// points a loss costs, and the opponent's record.
    /// </summary>
    public static JsonValue Wrap(JsonValue battleParam, int isWin, bool isRevert, int myScore, int enemyScore,
        int streakScore, int winAddScore, int loseCostScore, JsonValue targetJson)
    {
        battleParam.Add("isWin", isWin);
        battleParam.Add("isRevert", isRevert ? 1 : 0);
        BaseBattleSceneHandler.Wrap(battleParam);
        JsonValue battleInfo = BaseBattleSceneHandler.GetBattleExtendData(battleParam);
        battleInfo.Add("isWin", isWin);
        battleInfo.Add("result", isWin);
        battleInfo.Add("isRevert", isRevert ? 1 : 0);
        battleInfo.Add("myScore", myScore);
        battleInfo.Add("enemyScore", enemyScore);
        battleInfo.Add("streakScore", streakScore);
        battleInfo.Add("winAddScore", winAddScore);
        battleInfo.Add("loseCostScore", loseCostScore);
        battleInfo.Add("target", targetJson);
        return battleInfo;
    }
}
