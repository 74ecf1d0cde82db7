/*
 * Drives the login screen as a single instance that owns a table of login state actions and
 * forwards each Unity Update to whichever action is current. Awake refreshes the localized labels
 * and decides which effects, notices and bind button are visible. Start then builds the state
 * table, enters the Init state, and swaps logo textures and backgrounds by platform and language.
 * Public methods such as UpdateState, SetProgressValue, ShowLoginInfo and RefreshVersion let other
 * code move the flow on and adjust the visible widgets. The start game, logout and server select
 * buttons act only while the machine is in Idle, and starting the game waits for priority-zero
 * bundles before it moves to SyncConfig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Base;

public class LoginManager : MonoBehaviour 
{
	// 最后我们选中的分区
	private AreaServerInfo whichServer;

	public UILabel showServerText;
	public UILabel nameText;
	public ServerItemController currentServerController;
	public LanguageBasicTextPair severSleBtnText;
	public LanguageBasicTextPair switchNameText;
	public LanguageBasicTextPair enterGameBtnText;
	public LanguageBasicTextPair gameNameTitle;
	public LanguageBasicTextPair versionNum;
	public LanguageBasicTextPair otherLoginText;
	public LanguageBasicTextPair gameGoodLife;
	public BJLanguageTextPair noticeLab;
	public UILabel progressTxt;
	public UISlider progress;
	public GameObject logoutBtn;

	public GameObject loadObj;
	public GameObject alreadyLogin;
	public GameObject versionNumObj;

	public GameObject TaiEffect;
	public GameObject BianEffect;
	public GameObject VnEffect;
	public GameObject MxwEffect;

	public GameObject serverSelectBtn;
	public UITexture normalLogo;
	public UITexture normalLogo1;
	public GameObject healthyNotice;
	public UILabel healthyLab;
	public UILabel versionLab;

	public GameObject bgPanel;
	public GameObject bgSprite;
	public GameObject copyBgSprite;

	public GameObject fixBtn;
	public UILabel fixBtnLab;
	public GameObject bindBtn;
	public UILabel bindBtnLab;

	private const int LOGIN_NAME_LENGTH = 12;

	/// <summary>
	/// The single retry-login button; CreateLoginAgainButton destroys any earlier one before making
	/// a new one, so at most one exists at a time.
	/// </summary>
	private GameObject mAgainLogin;

	/// <summary>
	/// Holds the enum's default value until Init calls UpdateState; IsIdleState compares against
	/// it.
	/// </summary>
	private LoginState currentState_;
	private StateAction currentStateAction_;
	/// <summary>
	/// Filled once in Init with one action object per state; UpdateState indexes it directly, so
	/// entering a state not registered there throws KeyNotFoundException.
	/// </summary>
	private Dictionary<LoginState, StateAction> stateActions_ = new Dictionary<LoginState, StateAction>(new FastEnumIntEqualityComparer<LoginState>());
	private int clearData;
	private bool lastShowLogo_ = true;

	// 空分区的提示语句
	private string mEmptyAreaTip = string.Empty;

    /// <summary>
    /// Returns the instance stored by the latest Awake, or null before any LoginManager has awoken.
    /// </summary>
    public static LoginManager GetInstance()
	{
		return instance_;
	}

	public void Awake()
	{
		// A second Awake only logs an error and then replaces the stored instance, so the newest
		// panel becomes the one GetInstance returns.
		if(instance_ != null)
		{
			BJDebug.LogError("Constructor twice!!!");
		}
		instance_ = this;
		StatManager.GetInstance().OnNetStat(DotNetType.EnterGamePage);
        alreadyLogin.gameObject.SetActive(false);
        versionNumObj.SetActive(false);
		severSleBtnText.Refresh();
		switchNameText.Refresh();
		enterGameBtnText.Refresh();
		gameNameTitle.Refresh();
		versionNum.Refresh();
		otherLoginText.Refresh();
		gameGoodLife.Refresh();
		noticeLab.Refresh();
        // For any language suffix other than _zh, the gameGoodLife text is cleared right after its
        // refresh.
        if (LanguageManager.GetInstance().GetLanguageSuffix() != "_zh")
        {
            gameGoodLife.SetNull();
        }
		RefreshServerName();
		RefreshPlayerName();
		SetEffect();
		UIManager.GetInstance().AddUnClosePanel(gameObject);
        // Outside the Indonesia and BJThailand checks, the healthy and version labels take
        // localized text only when the lookup returns a non-empty string; the healthy notice ends
        // hidden on every branch.
        if(!GamePlatform.GetInstance().IsIndonesia() && !GamePlatform.GetInstance().IsBJThailand())
        {
            var tmpHealthyLab = LanguageManager.GetInstance().GetText("healthy_lab", string.Empty);
            var tmpVersionLab = LanguageManager.GetInstance().GetText("version_lab", string.Empty);
            if (!string.IsNullOrEmpty(tmpHealthyLab))
            {
                healthyLab.text = tmpHealthyLab;
            }
            if (!string.IsNullOrEmpty(tmpVersionLab))
            {
                versionLab.text = tmpVersionLab;
            }
            healthyNotice.SetActive(false);
            if(PlatformMetaData.Instance.isCopyPackage)
            {
                healthyNotice.SetActive(false);
            }
        }
        else
        {
            healthyNotice.SetActive(false);
        }
        // Visitor accounts get the bind button with its localized label, and every other account
        // type has it hidden; the same test is repeated in OnServerClose, ShowLoginInfo and
        // OnProgressShowOrHide so the button stays in step whenever the account panel is shown
        // again.
        if(SessionManager.GetInstance().GetAccountType() == (int)velnevia_account_type.AccountType_Visitor)
        {
            bindBtn.SetActive(true);
            bindBtnLab.text = LanguageManager.GetInstance().GetText("bind_btn_lab");
        }
        else
        {
            bindBtn.SetActive(false);
        }
        fixBtnLab.text = LanguageManager.GetInstance().GetText("fix_btn_lab");
	}

	public void Start()
	{
		// The state table exists only after this call; until then Update does nothing because
		// currentStateAction_ is still null.
		Init();
        // Under the BJThailand check the logo follows the current language: Vietnamese, Thai,
        // simplified Chinese and traditional Chinese each load their own texture from Resources. A
        // plain Chinese setting is split by GetIsSimpleChinese, and a failed load that returns
        // null leaves the current texture in place.
        if (GamePlatform.GetInstance().IsBJThailand())
        {
            if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Vietnamese)
            {
                Texture logo_vn = Resources.Load<Texture>("GUI/LOGO/LOGO_vn");
                if (logo_vn != null)
                {
                    normalLogo.mainTexture = logo_vn;
                    normalLogo1.mainTexture = logo_vn;
                }
            }
            else if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Thai)
            {
                Texture logo_th = Resources.Load<Texture>("GUI/LOGO/LOGO_th");
                if (logo_th != null)
                {
                    normalLogo.mainTexture = logo_th;
                    normalLogo1.mainTexture = logo_th;
                }
            }
            else if ((SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Chinese && SessionManager.GetInstance().GetIsSimpleChinese()) || SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.ChineseSimplified)
            {
                Texture logo_zh = Resources.Load<Texture>("GUI/LOGO/LOGO_zh");
                if (logo_zh != null)
                {
                    normalLogo.mainTexture = logo_zh;
                    normalLogo1.mainTexture = logo_zh;
                }
            }
            else if ((SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Chinese && !SessionManager.GetInstance().GetIsSimpleChinese()) || SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.ChineseTraditional)
            {
                Texture logo_tw = Resources.Load<Texture>("GUI/LOGO/LOGO_tw");
                if (logo_tw != null)
                {
                    normalLogo.mainTexture = logo_tw;
                    normalLogo1.mainTexture = logo_tw;
                }
            }
        }
        // The checks below run after the language branch and each overwrites both logo textures,
        // so when one matches it takes precedence over the language logo.
        if(PlatformMetaData.Instance.isUseZalvoNex)
        {
            Texture logo_mg = Resources.Load<Texture>("GUI/LOGO/LOGO_mg");
            if (logo_mg != null)
            {
                normalLogo.mainTexture = logo_mg;
                normalLogo1.mainTexture = logo_mg;
            }
        }
        // The copy-package logo comes from the asset bundle rather than Resources, and the copy
        // background replaces the normal panel and sprite.
        if(PlatformMetaData.Instance.isCopyPackage)
        {
            var logo_ = AssetBundleLoad.Instance.LoadObject<Texture>("LOGO_copy", ".png");
            if(logo_ != null)
            {
                normalLogo.mainTexture = logo_;
                normalLogo1.mainTexture = logo_;
            }
            bgPanel.SetActive(false);
            copyBgSprite.SetActive(true);
            bgSprite.SetActive(false);
        }
        // Because this runs after the copy-package step, a match here restores the normal
        // background even in a copy package.
        if(GamePlatform.GetInstance().IsObvivex())
        {
            bgPanel.SetActive(true);
            copyBgSprite.SetActive(false);
            bgSprite.SetActive(true);
        }
		UIManager.GetInstance().AddUnClosePanel(gameObject);
		// Both logos are set to 720 wide with height derived from width, so the texture keeps its
		// aspect ratio.
		normalLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		normalLogo.width = 720;
		normalLogo1.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		normalLogo1.width = 720;
        // The Indonesia check replaces that sizing with a free aspect and a fixed 512 by 422 size
        // on both logos.
        if (GamePlatform.GetInstance().IsIndonesia())
        {
            normalLogo.GetComponent<UITexture>().keepAspectRatio = UIWidget.AspectRatioSource.Free;
            normalLogo.width = 512;
            normalLogo.height = 422;
            normalLogo1.GetComponent<UITexture>().keepAspectRatio = UIWidget.AspectRatioSource.Free;
            normalLogo1.width = 512;
            normalLogo1.height = 422;
        }
	}

	// 初始化状态模块
	private void Init()
	{
		// Each state gets one action object that is reused on every visit, so any fields an action
		// keeps carry over when the same state is entered again.
		stateActions_[LoginState.Init] = new InitStateAction();
		stateActions_[LoginState.VersionCheck] = new VersionCheckStateAction();
		stateActions_[LoginState.LoadServer] = new LoadServerStateAction();
		stateActions_[LoginState.ServerMaintain] = new ServerMaintainStateAction();
		stateActions_[LoginState.UnzipBundle] = new UnzipBundleStateAction();
		stateActions_[LoginState.SyncBundle] = new SyncBundleStateAction();
		stateActions_[LoginState.SyncDownloadBundle] = new SyncDownloadBundleAction();
		stateActions_[LoginState.SyncBundleInitialize] = new SyncBundleInitialize();
		stateActions_[LoginState.Login] = new LoginStateAction();
		stateActions_[LoginState.LoginFinish] = new LoginFinishStateAction();
		stateActions_[LoginState.Idle] = new IdleStateAction();
		stateActions_[LoginState.SwitchAccount] = new SwitchAccountStateAction();
        stateActions_[LoginState.SyncConfig] = new SyncConfigStateAction();
        stateActions_[LoginState.PlayerLogin] = new PlayerLoginStateAction();

		// On this first transition currentStateAction_ is still null, so only OnEnter runs and no
		// OnExit is called.
		UpdateState(LoginState.Init);
	}

	public void Update()
	{
		// Only the current action is ticked each frame; actions for other states receive no
		// Update.
		if (currentStateAction_ != null)
		{
			currentStateAction_.Update();
		}
	}

	/// <summary>
	/// 状态更新
	/// 需要把返回的数据传进来
	/// </summary>
	/// <param name="state">状态编号</param>
	public void UpdateState(LoginState state)
	{
		// The old action's OnExit runs while currentState_ still holds the old state; the new
		// state is stored before OnEnter, so IsIdleState already reflects it there. Re-entering
		// the same state calls OnExit and then OnEnter on the same object.
		if (currentStateAction_ != null)
		{
			currentStateAction_.OnExit();
		}

		currentState_ = state;
		// If the state was never registered, the dictionary indexer throws here after the previous
		// action has already exited.
		currentStateAction_ = stateActions_[currentState_];

		currentStateAction_.OnEnter();
	}

    /// <summary>
    /// 系统设置界面
    /// </summary>
	public void OnSystemSetting()
	{
		AssetBundleLoad.Instance.CreateGameObject("SystemSettingPanel");
	}

    /// <summary>
    /// 注销
    /// </summary>
	public void OnLogOut()
	{
		// Logout, server select and start game all return early unless the machine is in Idle, so
		// clicks during loading or login steps are ignored.
		if (!IsIdleState())
		{
			return;
		}

        alreadyLogin.SetActive(false);
        GamePlatform.GetInstance().Logout();
    }

    /// <summary>
    /// 创建重新登录按钮
    /// </summary>
    public void CreateLoginAgainButton()
    {
        // Any earlier button is destroyed first, so repeated calls never stack buttons.
        if (mAgainLogin != null)
        {
            Destroy(mAgainLogin);
            mAgainLogin = null;
        }

        mAgainLogin = AssetBundleLoad.Instance.CreateGameObject("AgainLoginBtn");
        mAgainLogin.GetComponentInChildren<UILabel>().text = LanguageManager.GetInstance().GetText("enter_game_start_btn");
        NGUIUtility.SetParent(mAgainLogin, GetInstance().gameObject);
        // Clicking the button routes to OnAgainLogin, which asks the platform to log in again.
        UIEventListener.Get(mAgainLogin).onClick = OnAgainLogin;
    }

    public void RemoveLoginAgainButton()
    {
        if(mAgainLogin != null)
        {
            Destroy(mAgainLogin);
            mAgainLogin = null;
        }
    }

    /// <summary>
    /// 重新登录
    /// </summary>
    public void OnAgainLogin(GameObject go)
    {
        BJDebug.Log("[LoginManager] OnAgainLogin");
        GamePlatform.GetInstance().Login();
    }

	public void OnSelectServer()
	{
		if (!IsIdleState())
		{
			return;
		}
		ServerSelectController controller = ServerSelectController.Create();
		// The selector reports its close through arctClose, and OnServerClose then shows the
		// account panel again and resets the bind button.
		controller.arctClose = OnServerClose;
	}

	/// <summary>
	/// 服务器选中界面关闭
	/// </summary>
	private void OnServerClose()
	{
		alreadyLogin.SetActive(true);
        if (SessionManager.GetInstance().GetAccountType() == (int)velnevia_account_type.AccountType_Visitor)
        {
            bindBtn.SetActive(true);
            bindBtnLab.text = LanguageManager.GetInstance().GetText("bind_btn_lab");
        }
        else
        {
            bindBtn.SetActive(false);
        }
	}


	/// <summary>
	/// 进入等待界面
	/// </summary>
	public void EnterWaitForPlayer()
	{
		// Shows the account info and hides the loading bar.
		ShowLoginInfo(true);
		EnableProgress(false);
	}

	public void OnStartGame()
	{
		if (!IsIdleState())
		{
			return;
		}
		// The current server is stored as the last area and the session is saved before the
		// coroutine starts, so that choice is recorded even if loading stalls.
		EnableProgress(true);
		SessionManager.GetInstance().SetLastAreaId(SessionManager.GetInstance().GetCurrentServerId());
		SessionManager.GetInstance().Save();
		StartCoroutine(OnStartGameImpl());
	}

	public IEnumerator OnStartGameImpl()
	{
		//通知同服前加载数据
		EventNotificationCenter.GetInstance().Broadcast("start_game");

		// It waits only when asset bundles are in use and the priority is still zero; otherwise it
		// goes straight to SyncConfig.
		if(PlatformMetaData.Instance.isUseAssetBundle && AssetBundleLoad.Instance.GetPriority() == 0)
		{
			//等待，直到0资源加载完毕
			EnableProgress(true);
            while (AssetBundleLoad.Instance.GetPriority() == 0)
            {
                int index = AssetBundleLoad.Instance.GetABCache().GetCommonAbIndex();
                int count = AssetBundleLoad.Instance.GetABCache().GetCommonABCount();
                string loadCommonStr = LanguageManager.GetInstance().GetText(LanguageBasicKey.load_common_ab_res.ToString());
                // The fraction is the common bundle index over the count, for example index 3 of
                // 12 gives 0.25; the values are cast to float, so a count of zero yields NaN or
                // infinity rather than an exception.
                SetProgressValue(loadCommonStr, (float)(index * 1.0) / (float)(count * 1.0));
                // Yields one frame per check, so the bar updates every frame until the priority
                // moves past zero.
                yield return 0;
            }
            // Shows the bar full for one frame before broadcasting that common bundles have
            // finished and hiding it.
            SetProgressValue(LanguageManager.GetInstance().GetText(LanguageBasicKey.load_common_ab_res.ToString()),1.0f);
            yield return 0;
            
            EventNotificationCenter.GetInstance().Broadcast("load_common_ab_finish");
            EnableProgress(false);
        }
        // Both paths end here by entering SyncConfig.
        UpdateState(LoginState.SyncConfig);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="jsonData"></param>
    public void SetJson200Data(JsonValue jsonData)
    {
        json200Data = jsonData;
    }

    public JsonValue GetJson200Data()
    {
        return json200Data;
    }

    /// <summary>
    /// Stored exactly as passed to SetJson200Data and returned unchanged by GetJson200Data; nothing
    /// else in this class reads it.
    /// </summary>
    private JsonValue json200Data;

	// 刷新版本号
	public void RefreshVersion(string verison)
	{
		versionNum.Refresh(verison);
	}

	// 显示玩家名
	public void RefreshPlayerName()
	{
        // Visitors see a localized label instead of a name. Other names longer than five
        // characters are cut to five plus an ellipsis, so "abcdefgh" shows "abcde...", while a
        // name of five or fewer shows in full.
        if(SessionManager.GetInstance().GetAccountType() == (int)velnevia_account_type.AccountType_Visitor)
        {
            nameText.text = LanguageManager.GetInstance().GetText("visitors_experience");
        }
        else if (SessionManager.GetInstance().GetLoginName().Length > 5)
		{
            nameText.text = SessionManager.GetInstance().GetLoginName().Substring(0, 5) + "...";
		}
		else
		{
            nameText.text = SessionManager.GetInstance().GetLoginName();
		}

        // This method only ever turns the logout button on; it never hides it.
        if (GamePlatform.GetInstance().IsShowLogoutBtn())
        {
            logoutBtn.gameObject.SetActive(true);
        }
	}

	public void RefreshServerName()
	{
		currentServerController.Refresh(SessionManager.GetInstance().GetCurrentServer(), true);
	}

	//公告刷新
	public void RefreshNotice()
	{
	}

	//打开公告
	public void OpenNotice()
	{
		// Runs ShowUI as a coroutine, so the notice opens only after common resources have loaded.
		StartCoroutine(ShowUI());
	}

	// 点击公告按钮
	public void ClickNotice()
	{
		List<NoticeInfo> noticeInfoList = SessionManager.GetInstance().GetNotice();
		// A null or empty notice list shows a weak tip instead of opening the notice panel.
		if (noticeInfoList == null || noticeInfoList.Count == 0)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("no_notice_tip"));
			return;
		}
		NoticeController.Create(noticeInfoList);
	}

	public IEnumerator ShowUI()
	{
        //全部抛到common打开.
        while (!AssetBundleLoad.Instance.GetABCache().IsLoadCommonResFinish())
        {
            yield return 1;
        }

		if (RefEnv.Instance.IsRestartGame())
		{
			yield break;
		}
		NoticeController.Create(SessionManager.GetInstance().GetNotice());


		yield return 0;
	}

	private static LoginManager instance_;

	public bool IsIdleState()
	{
		return currentState_ == LoginState.Idle;
	}

	public GameObject GetAccountObj()
	{
		return alreadyLogin;
	}

	public void LoadGuideBattle()
	{
		//标记玩完新手战斗场景
        PlayerPrefs.SetString(SessionManager.GetInstance().GetLoginId() + "PlayedStartBattle", "played");

		//加载battle demo场景   
		string fileName = "GuideBattleInfo";
		TextAsset asset = AssetBundleLoad.Instance.LoadObject<TextAsset>(fileName, ".json");
		JsonValue jData = JsonUtility.ToObject(asset.text);
		// The battle data comes from the GuideBattleInfo JSON asset, with battleType added as the
		// guide battle value before the scene is built.
		jData.Add ("battleType", (int)TBBattleType.guideBattle);
		string strBGMName = "battle_boss";
		BattlePlayerScene scene = new BattlePlayerScene(jData, strBGMName);
		scene.Init();
		// The current scene is recorded as the one to return to before LoadScene replaces it.
		scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
        UIManager.GetInstance().camera2D.gameObject.AddComponent<CameraFixedAspect>();
		HTSceneManager.GetInstance().LoadScene(scene);
	}

	public void SetSelectServer(AreaServerInfo server)
	{
		whichServer = server;
	}

	//  登录界面加载完成之后，最后选中的那个分区
	public AreaServerInfo GetSelectServer()
	{
		return whichServer;
	}

	public void ShowLoginInfo(bool isShow)
	{
		// The bind button shows only when the account panel is shown for a visitor; hiding the
		// panel always hides the button too.
		alreadyLogin.SetActive(isShow);
        if(isShow && SessionManager.GetInstance().GetAccountType() == (int)velnevia_account_type.AccountType_Visitor)
        {
            bindBtn.SetActive(true);
            bindBtnLab.text = LanguageManager.GetInstance().GetText("bind_btn_lab");
        }
        else 
        {
            bindBtn.SetActive(false);
        }
	}

	public void SetProgressValue(string txt, float sliderValue)
	{
		// Setting any progress value also hides the account panel and version number through
		// OnProgressShowOrHide(true).
		loadObj.SetActive(true);
		progressTxt.text = txt;
		progress.value = sliderValue;
		OnProgressShowOrHide(true);
	}

	public void SetProgressActivity()
	{
		// Only ever hides the slider, for copy-and-QA sessions; nothing here shows it again.
		if (SessionManager.GetInstance().IsCopyAndQa())
		{
			progress.gameObject.SetActive(false);	
		}
	}

	public void EnableProgress(bool isShowSlider)
	{
		// Toggles only the load object; unlike SetProgressValue, it leaves the account panel and
		// version number as they are.
		loadObj.SetActive(isShowSlider);
	}

	private void OnProgressShowOrHide(bool isShow)
	{
		// The account panel and version number are shown opposite to the progress. In this class
		// the method is only called with true, so from here the bind button is always hidden.
		alreadyLogin.SetActive(!isShow);
        versionNumObj.SetActive(!isShow);
        if (!isShow && SessionManager.GetInstance().GetAccountType() == (int)velnevia_account_type.AccountType_Visitor)
        {
            bindBtn.SetActive(true);
            bindBtnLab.text = LanguageManager.GetInstance().GetText("bind_btn_lab");
        }
        else
        {
            bindBtn.SetActive(false);
        }
	}

	/// <summary>
	/// 设置空分区的提示语句
	/// </summary>
	public void SetEmptyAreaTip(string tip)
	{
		mEmptyAreaTip = tip;
	}

	// 展示不同语言的特效
	private void SetEffect()
	{
		// Each branch sets all four effect objects, and any unassigned reference is skipped by
		// Unity's object null check. Under BJThailand, Vietnamese shows VnEffect, Thai or English
		// shows TaiEffect, and other languages show none. The Mzyw check shows TaiEffect, the
		// MXWYijie check shows MxwEffect, and all other platforms hide all four.
		if (GamePlatform.GetInstance().IsBJThailand())
        {
            if (MxwEffect)
            {
                MxwEffect.SetActive(false);
            }
            if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Vietnamese)
            {
                if (TaiEffect)
                {
                    TaiEffect.SetActive(false);
                }
                if (BianEffect)
                {
                    BianEffect.SetActive(false);
                }
                if (VnEffect)
                {
                    VnEffect.SetActive(true);
                }
            }
            else if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Thai || SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.English)
            {
                if (TaiEffect)
                {
                    TaiEffect.SetActive(true);
                }
                if (BianEffect)
                {
                    BianEffect.SetActive(false);
                }
                if (VnEffect)
                {
                    VnEffect.SetActive(false);
                }
            }
            else
            {
                if (TaiEffect)
                {
                    TaiEffect.SetActive(false);
                }
                if (BianEffect)
                {
                    BianEffect.SetActive(false);
                }
                if (VnEffect)
                {
                    VnEffect.SetActive(false);
                }
            }
        }
        else if (GamePlatform.GetInstance().IsMzyw())
        {
            if (MxwEffect)
            {
                MxwEffect.SetActive(false);
            }
            if (TaiEffect)
            {
                TaiEffect.SetActive(true);
            }
            if (BianEffect)
            {
                BianEffect.SetActive(false);
            }
            if (VnEffect)
            {
                VnEffect.SetActive(false);
            }
        }
        else if(GamePlatform.GetInstance().IsMXWYijie())
        {
            if (MxwEffect)
            {
                MxwEffect.SetActive(true);
            }
            if (TaiEffect)
            {
                TaiEffect.SetActive(false);
            }
            if (BianEffect)
            {
                BianEffect.SetActive(false);
            }
            if (VnEffect)
            {
                VnEffect.SetActive(false);
            }
        }
        else
        {
            if (MxwEffect)
            {
                MxwEffect.SetActive(false);
            }
            if (TaiEffect)
            {
                TaiEffect.SetActive(false);
            }
            if (BianEffect)
            {
                BianEffect.SetActive(false);
            }
            if (VnEffect)
            {
                VnEffect.SetActive(false);
            }
        }
    }

    public void OnFix()
    {
        string fixTitle = LanguageManager.GetInstance().GetText("dialog_fix_title");
        string fixContent = LanguageManager.GetInstance().GetText("dialog_fix_content");
        // The default title and content keys are replaced by a platform-specific pair for the four
        // listed platform types; all others keep the defaults.
        if (PlatformMetaData.Instance.platformType == PlatformType.BJThailand)
        {
            fixTitle = LanguageManager.GetInstance().GetText("dialog_fix_title_th");
            fixContent = LanguageManager.GetInstance().GetText("dialog_fix_content_th");
        }
        else if (PlatformMetaData.Instance.platformType == PlatformType.BJHome)
        {
            fixTitle = LanguageManager.GetInstance().GetText("dialog_fix_title_home");
            fixContent = LanguageManager.GetInstance().GetText("dialog_fix_content_home");
        }
        else if (PlatformMetaData.Instance.platformType == PlatformType.Yijie || PlatformMetaData.Instance.platformType == PlatformType.SJDLYijie)
        {
            fixTitle = LanguageManager.GetInstance().GetText("dialog_fix_title_yijie");
            fixContent = LanguageManager.GetInstance().GetText("dialog_fix_content_yijie");
        }
        else if (PlatformMetaData.Instance.platformType == PlatformType.Indonesia)
        {
            fixTitle = LanguageManager.GetInstance().GetText("dialog_fix_title_indonesia");
            fixContent = LanguageManager.GetInstance().GetText("dialog_fix_content_indonesia");
        }

        ArenaExplainController controller = ArenaExplainController.Create(fixTitle, fixContent);
        // The dialog is built from the chosen pair, and its config button is then removed.
        controller.SetRemoveConfigBtn();
    }

    public void OnBind()
    {
        // Accounts that already have the normal type get a tip and return early; any other type
        // opens the register panel switched to bind mode.
        if(SessionManager.GetInstance().GetAccountType() == (int)velnevia_account_type.AccountType_Normal)
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguageManager.GetInstance().GetText("you_already_bind_bj_account")));
            return;
        }
        
		RegisterController controller = RegisterController.Create();
        controller.SetBind();
    }
}
