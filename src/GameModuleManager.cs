/*
 * Builds the list of module managers, initialises them one after another inside a coroutine while
 * reporting percent progress through a callback, and clears them all when the player leaves. Awake
 * stores the live component in a static field that GetInstance returns. LoadConfigs also starts a
 * 150-second watchdog that drops configs and returns login to Idle unless loading finishes first.
 * The shared isClear flag tells the watchdog whether loading has completed. Clear walks the same
 * list LoadConfigs filled, so it reaches only managers from the last load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using SimpleFramework;
using Base;


///游戏各模块的管理器
///创建、管理每个Manager
///Manager是非mono的单例，其在模块内起到  数据存储，逻辑管理的作用
public class GameModuleManager :MonoBehaviour{

    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has awoken.
    /// </summary>
    protected static GameModuleManager instance_ = null;
	
	private List<IBaseManager> managerList = new List<IBaseManager>();

	/// <summary>
	/// Stays true until every manager has initialised; DelayClearCache reads it after its wait.
	/// </summary>
	private bool isClear=true;

    private void Awake()
    {
        instance_ = this;
    }


    public static GameModuleManager GetInstance()
    {
        return instance_;
    }

    public virtual void PreLoad()
    {
        BJDebug.Log("[GameModule] PreLoad");
        ConfigFileManager.GetInstance().Init();
    }

    public virtual void PreUnLoad()
    {
        BJDebug.Log("[GameModule] PreUnLoad");
    }

    public virtual void UnLoad()
    {
        BJDebug.Log("[GameModule] UnLoad");
    }

    private BattleRefreshTimer mRefreshTimer;
    /// <summary>
    /// If loading is still unfinished 150 seconds after LoadConfigs began, this removes loaded
    /// config data and puts the login flow back to Idle.
    /// </summary>
    IEnumerator DelayClearCache()
    {
        yield return new WaitForSeconds(150f);
        if (isClear)
        {
            BJUtility.OnRemoveConfig();
            LoginManager.GetInstance().UpdateState(LoginState.Idle);
        }
    }
    //加载游戏配置
    public virtual IEnumerator LoadConfigs(SystemDelegate.IntDelegate updateCallback)
    {
       isClear = true;
        Coroutine delayClear = StartCoroutine(DelayClearCache());
        // Cleared first so a repeated load does not add each manager twice; the order below is the
        // order Init runs in and the order Clear follows.
        managerList.Clear();
        managerList.Add(LanguageManager.GetInstance());
        managerList.Add(Base.MedalManager.GetInstance());
        managerList.Add(Base.FashionManager.GetInstance());
        managerList.Add(FriendManager.GetInstance());
        managerList.Add(NotifyContext.GetInstance());
        managerList.Add(KnapsackManager.GetInstance());
        managerList.Add(GiftManager.GetInstance());
        managerList.Add(SkillManager.GetInstance());
        managerList.Add(EidolonManager.GetInstance());
        managerList.Add(PlayerInfo.GetInstance());
        managerList.Add(MonsterManager.GetInstance());
        managerList.Add(SessionManager.GetInstance());
        managerList.Add(HeroManager.GetInstance());
        managerList.Add(GlobalConfig.GetInstance());
        managerList.Add(Base.AchievementManager.GetInstance());
        managerList.Add(Base.ActivityDataManager.instance);
        managerList.Add(Base.ArenaManager.GetInstance());
        managerList.Add(Base.AwakeManager.GetInstance());
        managerList.Add(Base.BossPVEManager.GetInstance());
        managerList.Add(Base.ChatManager.GetInstance());
        managerList.Add(Base.SignInManager.GetInstance());
        managerList.Add(Base.DailyTaskManager.GetInstance());
        managerList.Add(Base.DarkCaveManager.GetInstance());
        managerList.Add(Base.DragonManager.GetInstance());
        managerList.Add(Base.EidolonTipManager.GetInstance());
        managerList.Add(Base.EidolonGrappleManager.GetInstance());
        managerList.Add(Base.EidolonStoryManager.GetInstance());
        managerList.Add(Base.EmbattleManager.GetInstance());
        managerList.Add(Base.EnergyStoryManager.GetInstance());
        managerList.Add(Base.FishLSManager.GetInstance());
        managerList.Add(Base.GuildManager.GetInstance());
        managerList.Add(Base.HeroDataManager.GetInstance());
        managerList.Add(Base.HeroStoryManager.GetInstance());
        managerList.Add(Base.InterludeLSManager.GetInstance());
        managerList.Add(Base.MailManager.GetInstance());
        managerList.Add(Base.MainTaskManager.GetInstance());
        managerList.Add(Base.MarriageManager.GetInstance());
        managerList.Add(Base.NavigationDataManager.instance);
        managerList.Add(Base.NightmareManager.GetInstance());
        managerList.Add(Base.OfflineWelfareManager.GetInstance());
        managerList.Add(Base.RobManager.GetInstance());
        managerList.Add(Base.RuinsBoxManager.GetInstance());
        managerList.Add(Base.ShadowIslandManager.GetInstance());
        managerList.Add(Base.StoreManager.GetInstance());
        managerList.Add(Base.StoryUIManager.GetInstance());
        managerList.Add(Base.SummonManager.GetInstance());
        managerList.Add(Base.TimeLimitWarriorManager.GetInstance());
        managerList.Add(Base.TrialsManager.GetInstance());
        managerList.Add(Base.VipManager.GetInstance());
        managerList.Add(Base.WarehouseManager.GetInstance());
        managerList.Add(Base.FunOpenManager.GetInstance());
        float progressValue = 0;
        // With the 51 managers listed, each step is about 1.96; the callback gets the truncated
        // int, so after the first manager it reports 1.
        float progressStep = 100f/managerList.Count;

        updateCallback((int)progressValue);
        for (int i = 0; i < managerList.Count; i++)
        {
            IBaseManager im = managerList[i];
            if (im != null)
            {
                // Waits on whatever Init returns before moving on, so managers initialise strictly
                // one after another.
                yield return im.Init();
            }
            else
            {
                // A null entry is only logged, and the progress still advances past it.
                BJDebug.LogCG("[GameModuleManager] Index "+i+" is null!!");
            }
            // Runs at indexes 0, 3, 6 and so on, giving 17 collections over the 51 managers.
            if (i % 3 == 0)
                GC.Collect();
            progressValue += progressStep;
            updateCallback((int)progressValue);
            yield return 1;
        }

		// Sent once, after every listed manager has been visited and before the final 100 percent
		// report.
		EventNotificationCenter.GetInstance().Broadcast("Manager_All_Init_Complete");

        //加载完成之后进行一次GC
        GC.Collect();
		// Forced to 100 because the summed float steps can land just under 100, which would
		// truncate to 99.
		progressValue = 100f;
        updateCallback((int)progressValue);
        mRefreshTimer = gameObject.AddComponent<BattleRefreshTimer>();
        // Set false before the watchdog is stopped, so its check fails even if it reaches its
        // test.
        isClear = false;
        if (delayClear != null)
            StopCoroutine(delayClear);
        yield return 0;
    }

	///<summary>
	///角色退出通知模块做清理工作
	///</summary>
	public virtual void Clear()
	{
		for(int i=0; i<managerList.Count; i++)
		{
			IBaseManager im = managerList [i];
			if (im != null)
				im.Clear ();
		}
		// The guide data manager is not in managerList, so it is cleared separately, and only when
		// it exists.
		if (Base.GuideDataManager.GetInstance() != null)
			Base.GuideDataManager.GetInstance ().Clear();
	}

	//加载配置失败
	private void OnLoadFail(UIComponent loadingPanel)
	{
		//先做资源的卸载
		PreUnLoad();
		// PreUnLoad and UnLoad only log in this class; a subclass can override them to release
		// resources before the error dialog appears.
		UnLoad();
		BasicWidgetFactory.GetInstance().CreateInfoDlg(null, LanguageManager.GetInstance().GetText(LanguageErrorKey.dialog_config_data_error_notify.ToString()));
		loadingPanel.End();
		// RequireReceiver makes Unity log an error if nothing on the panel's object has an
		// AssignError method.
		loadingPanel.gameObject.SendMessage("AssignError", SendMessageOptions.RequireReceiver);
	}
}
