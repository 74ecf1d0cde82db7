/// <summary>
/// Handles a hero story dungeon battle. The constructor reads the story id, story index and menu id
/// from the battle's extend data, registers the finish, pause-quit, win and fail callbacks and sets
/// up plot dialogs. Wrap adds the story index and menu id to that extend data before the battle. A
/// normal finish and a pause quit both send command 21212 with the same story summary, and the quit
/// version is flagged as a quit. The win and loss panels and a successful quit reply all lead to
/// GoToHeroStoryPanel, which stops the battle and then either restores the stored UI or reopens the
/// hero story panel.
/// </summary>
public class HeroDungeonBattleSceneHandler
{
    protected int mStoryId;
    protected int mStoryIndex;
    protected int mMenuId;

    protected LSharpBehavior mBehavior;

	/// <summary>
	/// Set by OnPauseQuit before the summary is built, so WrapStoryJson marks the result as a quit.
	/// </summary>
	protected bool isQuit;

    public HeroDungeonBattleSceneHandler(LSharpBehavior behavior)
    {
        mBehavior = behavior;
        mStoryId = Base.BattleExtendDataHelper.GetStoryId();
        mStoryIndex = Base.BattleExtendDataHelper.GetHeroStoryIndex();
        mMenuId = Base.BattleExtendDataHelper.GetHeroStoryMenuId();
        BattleHandleManager.GetInstance().AddFinishDele(OnBattleFinish);
        BattleHandleManager.GetInstance().AddPauseQuitDele(OnPauseQuit);
        BattleHandleManager.GetInstance().AddWinDele(HandlerWin);
        BattleHandleManager.GetInstance().AddFailDele(HandlerLoss);
        // The story's menu names its plots; each round shows the plot of its level first.
        new BattlePlotDialogController(MainPlotConfig.NORMAL_DUNGEON, mMenuId);
    }

    public static JsonValue Wrap(JsonValue battleParam, int storyIndex, int menuId)
    {
        BaseBattleSceneHandler.Wrap(battleParam);
        JsonValue battleInfo = BaseBattleSceneHandler.GetBattleExtendData(battleParam);
        // 添加参数
        battleInfo.Add("storyIndex", storyIndex);
        battleInfo.Add("menuId", menuId);
        return battleInfo;
    }

    protected void OnBattleFinish()
    {
        BattleHandleManager.GetInstance().SendFinishNetCommand(21212, WrapStoryJson());
    }

    protected void OnPauseQuit()
    {
        isQuit = true;
        JsonValue json = WrapStoryJson();
        // Unlike a normal finish, the quit is sent directly, and the battle is stopped only once
        // the reply reaches OnQuitGameSuccess.
        SocketNetCommand cmd = new SocketNetCommand(21212, OnQuitGameSuccess);
        cmd.SetField(json);
        SocketManager.GetInstance().Send(cmd);
    }

	private void OnQuitGameSuccess(JsonValue json)
	{
        GoToHeroStoryPanel();
	}

    private void GoToHeroStoryPanel()
    {
        TBViewBattleData.GetInstance().StopBattle();
        HTScene scene = HTSceneManager.GetInstance().GetCurrentScene();

        // A scene whose back state is storeContent goes back to the stored UI; otherwise the story
        // panel is opened fresh.
        if(scene.GetSceneBackUIState() == SceneBackUIState.storeContent)
        {
            HTSceneManager.GetInstance().RecoveryUIContext();
        }
        else
        {
            OpenHeroStoryPanel();
        }
    }

    private JsonValue WrapStoryJson()
    {
        JsonValue json = JsonValue.Object();
        json.Add("storyId", mStoryId);
        json.Add("storyIndex", mStoryIndex);
        // The menu id is sent under the key "id".
        json.Add("id", mMenuId);
        JsonValue battleResult = JsonValue.Object();
        BaseBattleSceneHandler.WrapBattleResult(battleResult, false , isQuit);
        json.Add("battleResult", battleResult);
        return json;
    }

    private void OpenHeroStoryPanel()
    {
        JsonValue results = JsonValue.Array();
        int currentChooseIndex = Base.HeroStoryManager.GetInstance().curChooseIndex;
        int menuId = Base.HeroStoryManager.GetInstance().curChoseMenuId;
        // The page path carries the current menu and selection; for example, menu 5 with index 2
        // gives "HeroStoryPanel/guideObj(5,2)".
        results.Add("HeroStoryPanel/guideObj(" + menuId + "," + currentChooseIndex + ")");
        UIManager.GetInstance().CloseAllUI(false, true);
        NavigationManager.Instance.OpenPage(results);
        AudioManager.GetInstance().ChangeToMainScenceMusic();
    }

    protected void HandlerWin(JsonValue json)
    {
        // Rewards and the hero's exp are applied, the remaining count is decreased and the clear is
        // recorded before the win panel is shown.
        RewardManager.GetInstance().ProcessCurrency(json, false, false);
        HeroManager.GetInstance().AddHeroExp(json.Get("heroExp").GetInt());
        Base.HeroStoryManager.GetInstance().DecHeroStoryCount(mMenuId);
        Base.HeroStoryManager.GetInstance().AddClearStory(mMenuId, mStoryIndex);
        BattleUI.HeroStoryWinPanelController ctrl = BattleUI.HeroStoryWinPanelController.Create();
        ctrl.RefreshInfo(json);
        ctrl.AddConfirmDele(GoToHeroStoryPanel);
    }

    protected void HandlerLoss(JsonValue json)
    {
        BattleUI.DungeonBattleLoseEndController ctrl = BattleUI.DungeonBattleLoseEndController.Create();
        ctrl.AddConfirmDele(GoToHeroStoryPanel);
    }


}
