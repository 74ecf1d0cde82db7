/*
 * Handles a hero improvement (star advance) battle. Wrap adds the current property and star values
 * to the battle's extend data, creating it if absent. It also stores in a static field whether
 * this is a star advance, which the win handler later reads. A normal finish and a pause quit both
 * send command 25004 with a battle summary, and isNormal_ tells WrapShadowJson which case it is. A
 * win refreshes hero data and shows either the eidolon info or a win panel, and a loss shows the
 * lose panel. The hero's next open time is cleared on a win and taken from the reply on a loss or
 * quit.
 */
using UnityEngine;

public class HeroImproveBattleSceneHandler
{

    protected bool isNormal_;
	protected bool isQuit;
	
	protected LSharpBehavior mBehavior;

    public HeroImproveBattleSceneHandler(LSharpBehavior behavior)
    {
        mBehavior = behavior;

		BattleHandleManager.GetInstance().AddFinishDele(OnBattleFinish);
        BattleHandleManager.GetInstance().AddPauseQuitDele(OnPauseQuit);
        BattleHandleManager.GetInstance().AddWinDele(HandlerWin);
        BattleHandleManager.GetInstance().AddFailDele(HandlerLoss);

        // The special callback opens the hero promote strength panel.
        BattleHandleManager.GetInstance().AddSpecialDele(SpeciaDele);

    }

    public static JsonValue Wrap(JsonValue baseJson, bool isAdvanceStar,int currentProp, int currentStar, int nextStar)
    {
        BaseBattleSceneHandler.Wrap(baseJson);
        JsonValue extendJv = BaseBattleSceneHandler.GetBattleExtendData(baseJson);
        if (extendJv == null || extendJv.IsNull())
        {
            extendJv = JsonValue.Object();
            baseJson.Add("battleInfo", extendJv);
        }

        extendJv.Add("currentProp", currentProp);
        extendJv.Add("currentStar", currentStar);
        extendJv.Add("nextStar", nextStar);

        isAdvance = isAdvanceStar;
        return extendJv;
    }

    protected void OnBattleFinish()
    {
        // Set before wrapping so the summary is not marked as a quit.
        isNormal_ = true;
        BattleHandleManager.GetInstance().SendFinishNetCommand(25004, WrapShadowJson());
    }

    protected void OnPauseQuit()
    {
        isNormal_ = false;
        JsonValue json = WrapShadowJson();
        // The quit state is also passed to the shared base handler before the request is sent.
        BaseBattleSceneHandler.WrapQuit(true);
        SocketNetCommand cmd = new SocketNetCommand(25004, OnQuitGameSuccess);
        cmd.SetField(json);
        SocketManager.GetInstance().Send(cmd);
    }

    // 取消战斗消息返回
    private void OnQuitGameSuccess(JsonValue json)
    {
        TBViewBattleData.GetInstance().StopBattle();
        // Resets Unity's time scale to normal speed before leaving the battle.
        Time.timeScale = 1;

        BackAdvanceUI();

        HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime = json.Get("nextOpenTime").GetLong();
        HeroManager.GetInstance().SetAdvanFailToken(string.Empty);
    }

    protected JsonValue WrapShadowJson()
    {
        JsonValue summary = JsonValue.Object();
        if (!isNormal_)
        {
            // A quit marks the summary as quit. This flag is only ever set to true.
            isQuit = true;
        }
        BaseBattleSceneHandler.WrapBattleResult(summary, true , isQuit);
        JsonValue battleResult = JsonValue.Object();
        battleResult.Add("battleResult", summary);
        return battleResult;
    }

    protected void HandlerWin(JsonValue json)
    {
        EventNotificationCenter.GetInstance().Broadcast("eidolon_info_refresh");
        HeroManager.GetInstance().SetStarBattleResult(true);
        RewardManager.GetInstance().ProcessCurrency(json, false, false);

        // isAdvance was set by the last Wrap call; it is static and shared by all instances.
        if (isAdvance)
        {
            Base.EidolonInfoController.HeroCreate(false);
        }
        else
        {
            BattleUI.HeroImproveWinController winCtrl = BattleUI.HeroImproveWinController.Create(this);
            HeroManager.GetInstance().SetStarAdvance(false);
        }

        JsonValue heroJson = json.Get("hero");
        if (heroJson != null && !heroJson.IsNull())
        {
            HeroInfo heroinfo = new HeroInfo(json);
            HeroManager.GetInstance().HeroInfoPropChange(heroinfo);
        }

        // Zero clears the wait after a win, while loss and quit store the reply's nextOpenTime
        // instead.
        HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime = 0;
    }

    protected void HandlerLoss(JsonValue json)
    {
        BattleUI.DungeonBattleLoseEndController ctrl = BattleUI.DungeonBattleLoseEndController.Create();
        ctrl.AddConfirmDele(() => { BackAdvanceUI(); });

        JsonValue heroJson = json.Get("hero");
        if (heroJson != null && !heroJson.IsNull())
        {
            HeroInfo heroinfo = new HeroInfo(json);
            HeroManager.GetInstance().HeroInfoPropChange(heroinfo);
        }

        HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime = json.Get("nextOpenTime").GetLong();
    }

    private void SpeciaDele()
    {
        Base.HeroPromoteStrenthController.Create(); 
    }

    public static void BackAdvanceUI()
    {
        if (TBViewBattleData.GetInstance() != null)
        {
            TBViewBattleData.GetInstance().StopBattle();
        }

        if (HTSceneManager.GetInstance() != null)
        {
            HTScene scene = HTSceneManager.GetInstance().GetCurrentScene();
            HTSceneManager.GetInstance().RecoveryUIContext();
        }
    }

    protected static bool isAdvance = false;
}
