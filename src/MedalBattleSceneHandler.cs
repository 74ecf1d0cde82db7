/*
 * Handles a medal battle replay. Wrap fills the battle extend data with the reward, the result
 * (under both "isWin" and "result") and the "piece" entry. The constructor caches that extend data
 * and its piece and registers the finish, pause-quit, win and fail callbacks. Finishing reports
 * the result under "result". A win shows the reward panel from the cached data and leads to
 * BattleGo, a fail shows the lose panel and leads to BattleFailGo, and a pause quit leaves
 * directly. Each exit stops the battle and then either restores the stored UI with the battle UI
 * camera off, or hides the camera node, clears the reduction path and returns to the previous
 * scene.
 */
using UnityEngine;

public class MedalBattleSceneHandler
{

    private LSharpBehavior mBehaviour;
    protected JsonValue mRewardJson;
    protected JsonValue mteamJson;
    protected JsonValue mteamInfoJson;
    protected JsonValue mPieceJson;

 

    public MedalBattleSceneHandler(LSharpBehavior behaviour)
    {

        mBehaviour = behaviour;
        // Read once here; BattleWin passes these cached values to the win panel.
        mRewardJson = TBBattleContext.GetInstance().GetBattleExtendData();
        mPieceJson = TBBattleContext.GetInstance().GetBattleExtendData().Get("piece");
        BattleHandleManager.GetInstance().AddFinishDele(OnFinish);
        BattleHandleManager.GetInstance().AddPauseQuitDele(OnPauseQuit);
        BattleHandleManager.GetInstance().AddWinDele(BattleWin);
        BattleHandleManager.GetInstance().AddFailDele(BattleFail);

    }

    public static JsonValue Wrap(JsonValue baseJson, int result, JsonValue rewardJson, JsonValue pieceJson = null)
    {
        BaseBattleSceneHandler.Wrap(baseJson);
        JsonValue battleInfo = BaseBattleSceneHandler.GetBattleExtendData(baseJson);
        battleInfo.Add("rewardInfo", rewardJson);
        battleInfo.Add("isWin", result); 
        battleInfo.Add("result", result);
        battleInfo.Add("piece", pieceJson);
        return battleInfo;
    }

    protected void OnFinish()
    {
        BattleHandleManager.GetInstance().SendFinishCommad("result"); 

    }

    protected void OnPauseQuit()
    {
        TBViewBattleData.GetInstance().StopBattle();

        HTScene scene = HTSceneManager.GetInstance().GetCurrentScene();
        if (scene.GetSceneBackUIState() == SceneBackUIState.storeContent)
        {
            HTSceneManager.GetInstance().RecoveryUIContext();
            CameraManager.GetInstance().battleUICamera.enabled = false;
        }
        else
        {
            CameraManager.GetInstance().cameraNode.SetActive(false);
            ReductionManager.GetInstance().SetReductNaviPath(null);  
            BaseBattleSceneHandler.BackPreScene(); 
        }
    }

    protected void BattleWin(JsonValue json)
    {
        BattleUI.MedalBattleWinPanelController ctrl = BattleUI.MedalBattleWinPanelController.Create();
        ctrl.RefreshInfo(mRewardJson);
        ctrl.IsGetPiece(mPieceJson);
        // Confirm leads to BattleGo, which differs from the fail path only in closing the opponent
        // choice panel.
        ctrl.AddConfirmDele(BattleGo);
    }
    private void BattleGo()
    {
        TBViewBattleData.GetInstance().StopBattle();
        HTScene scene = HTSceneManager.GetInstance().GetCurrentScene();
        if (scene.GetSceneBackUIState() == SceneBackUIState.storeContent)
        {
            HTSceneManager.GetInstance().RecoveryUIContext();
            CameraManager.GetInstance().battleUICamera.enabled = false;

            // After the UI is restored, the top UI is checked. If it is the medal opponent choice
            // panel, matched by name with or without "(Clone)", it is ended and its controller's
            // OnClose runs.
            GameObject instance = UIManager.GetInstance().PeakUIComponent().gameObject;
            if (instance.name == "MedalChooseEnemyPanel(Clone)" || instance.name == "MedalChooseEnemyPanel")
            {
                UIManager.GetInstance().PeakUIComponent().End(); 
                Base.MedalChooseEnemyController ctrl = BaseBehavior.GetControllerObj<Base.MedalChooseEnemyController>(instance);
                ctrl.OnClose(null);
            }

            
        }
            
        else
        {
            CameraManager.GetInstance().cameraNode.SetActive(false);
            ReductionManager.GetInstance().SetReductNaviPath(null);
           BaseBattleSceneHandler.BackPreScene();
           
        }

    }

    private void BattleFailGo()
    {
        TBViewBattleData.GetInstance().StopBattle();
        HTScene scene = HTSceneManager.GetInstance().GetCurrentScene();

        if (scene.GetSceneBackUIState() == SceneBackUIState.storeContent)
        {
            HTSceneManager.GetInstance().RecoveryUIContext();
            CameraManager.GetInstance().battleUICamera.enabled = false;
        }
        else
        {
            CameraManager.GetInstance().cameraNode.SetActive(false);
            ReductionManager.GetInstance().SetReductNaviPath(null);
            BaseBattleSceneHandler.BackPreScene();
        }
    }

    protected void BattleFail(JsonValue json)
    {
        BattleUI.DungeonBattleLoseEndController ctrl = BattleUI.DungeonBattleLoseEndController.Create();
        // A fail uses BattleFailGo, which takes the same exits as a pause quit.
        ctrl.AddConfirmDele(()=> { BattleFailGo(); });
        
    }


}
