/// <summary>
/// Handles the guild point battle replay. The constructor registers finish, pause-quit, win and
/// fail callbacks with BattleHandleManager. Wrap builds the replay's "battleInfo" object, creating
/// it when the base JSON lacks one, and fills it with the optional reward, the enemy data, the
/// result and the local player's name, icon and level. Finishing reports the result under the
/// "isWin" key, and win and fail each open the end panel with the outcome. Quitting stops the
/// battle, hides the camera node if present, restores the previous UI, switches to the main music
/// and then sends the guild point request.
/// </summary>
public class GuildPointBattleSceneHandler
{
    private LSharpBehavior mBehaviour;

    public GuildPointBattleSceneHandler(LSharpBehavior behaviour)
    {
        mBehaviour = behaviour;

        BattleHandleManager.GetInstance().AddFinishDele(OnFinish);
        BattleHandleManager.GetInstance().AddPauseQuitDele(OnPauseQuit);
        BattleHandleManager.GetInstance().AddWinDele(BattleWin);
        BattleHandleManager.GetInstance().AddFailDele(BattleFail);
    }

    public static JsonValue Wrap(JsonValue baseJson, JsonValue enemyJson, int result, JsonValue rewardJson = null)
    {
        BaseBattleSceneHandler.Wrap(baseJson);
        baseJson.Add("isVideo", 1);

        JsonValue battleInfo = baseJson.Get("battleInfo");
        if(battleInfo == null || battleInfo.IsNull())
        {
            battleInfo = JsonValue.Object();
            baseJson.Add("battleInfo", battleInfo);
        }

        // A null or JSON-null reward leaves "rewardInfo" unset.
        if(rewardJson != null && !rewardJson.IsNull())
        {
            battleInfo.Add("rewardInfo", rewardJson);
        }
        battleInfo.Add("enemyInfo", enemyJson);
        battleInfo.Add("isWin", result);

        JsonValue playerBaseInfo = new JsonValue();
        playerBaseInfo.Add("name", PlayerInfo.GetInstance().GetName());
        playerBaseInfo.Add("icon", PlayerInfo.GetInstance().GetIcon());
        playerBaseInfo.Add("level", HeroManager.GetInstance().GetLevel());

        battleInfo.Add("playerInfo", playerBaseInfo);
        return battleInfo;
    }

    protected void OnFinish()
    {
        BattleHandleManager.GetInstance().SendFinishCommad("isWin");
    }

    protected void OnPauseQuit()
    {
        TBViewBattleData.GetInstance().StopBattle();
        if (CameraManager.GetInstance()!=null && CameraManager.GetInstance().cameraNode!=null)
        {
            CameraManager.GetInstance().cameraNode.SetActive(false);
        }
        HTSceneManager.GetInstance().RecoveryUIContext();
        AudioManager.GetInstance().ChangeToMainScenceMusic();

        Base.GuildManager.GetInstance().SendPointRequence(true);
    }

    protected void BattleWin(JsonValue json)
    {
        BattleUI.GuildPointBattleEndPanelController.Craete(this, true);
    }

    protected void BattleFail(JsonValue json)
    {
        BattleUI.GuildPointBattleEndPanelController.Craete(this, false);
    }
}
