/*
 * Handles the guild-versus-guild battle replay. Wrap marks the parameters as a video and stores
 * the result and revert flag both at the top level and in "battleInfo". It also copies the
 * "attacks", "defends" and "rewardInfo" fields into that object; the first two are the roster keys
 * GvgBattleUIObjectCreator.Init reads. The constructor registers the finish, pause-quit, win and
 * fail callbacks. Win and loss open the end panel, and quitting returns to the guild land occupy
 * page.
 */
using UnityEngine;

public class GvgBattleSceneHandler
{

    protected LSharpBehavior mBehavior;

    public GvgBattleSceneHandler(LSharpBehavior behavior)
    {
        mBehavior = behavior;
        Debug.Log("GvgBattleSceneHandler:" + behavior.name);
        BattleHandleManager.GetInstance().AddFinishDele(OnBattleFinish);
        BattleHandleManager.GetInstance().AddPauseQuitDele(OnPauseQuit);
        BattleHandleManager.GetInstance().AddWinDele(HandlerWin);
        BattleHandleManager.GetInstance().AddFailDele(HandlerLoss);
    }

    public static JsonValue Wrap(JsonValue battleParam, int result, bool isRevert)
    {
        Debug.Log("isRevert:" + isRevert);
        battleParam.Add("isWin", result);
        // Stored as 1 or 0.
        battleParam.Add("isRevert", isRevert ? 1 : 0);
        BaseBattleSceneHandler.Wrap(battleParam);
        battleParam.Add("isVideo", 1);

        JsonValue battleInfo = battleParam.Get("battleInfo");
        if(battleInfo == null || battleInfo.IsNull())
        {
            battleInfo = JsonValue.Object();
            battleParam.Add("battleInfo", battleInfo);
        }

        battleInfo.Add("isWin", result);
        battleInfo.Add("isRevert", isRevert ? 1 : 0);
        battleInfo.Add("attacks", battleParam.Get("attacks"));
        battleInfo.Add("defends", battleParam.Get("defends"));
        battleInfo.Add("rewardInfo", battleParam.Get("rewardInfo"));

        return battleInfo;
    }

    protected void OnBattleFinish()
    {
        BattleHandleManager.GetInstance().SendFinishCommad("result");
    }

    protected void OnPauseQuit()
    {
        // Quitting sends no request: the return path runs at once with no reply.
        OnQuitGameSuccess(null);
    }

    private void OnQuitGameSuccess(JsonValue json)
    {
        TBViewBattleData.GetInstance().StopBattle();
        JsonValue results = JsonValue.Array();
        results.Add("GuildLandOccupyPanel");

        // All open UI is closed before the occupy panel is opened through navigation.
        UIManager.GetInstance().CloseAllUI(false, true);
        NavigationManager.Instance.OpenPage(results);
        AudioManager.GetInstance().ChangeToMainScenceMusic();
    }

    protected void HandlerWin(JsonValue json)
    {
        Base.GvgBattleEndPanelController.Create(this, true);
    }

    protected void HandlerLoss(JsonValue json)
    {
        Base.GvgBattleEndPanelController.Create(this, false);
    }

}
