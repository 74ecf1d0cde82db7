/// <summary>
/// Battles between players that are only played back: the server has decided them already.
/// </summary>
public class PlayerBattlePlaySceneHandler
{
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
}
