/*
 * Account login panel. Awake localizes the labels, refills the inputs from credentials
 * SessionManager saved on an earlier login, picks the logo and which extra login buttons show for
 * the platform, and attaches the click handlers. A normal or guest login sends its request to the
 * slb address; on success the session is filled and saved, and LoginSuccessCallback moves
 * LoginManager to LoginFinish and ends the panel. Registering or changing a password hides this
 * panel behind another one, whose callbacks either bring it back or finish the login.
 */
using UnityEngine;
using Priveza;

[RequireComponent(typeof(UIComponent))]
public class UserLoginController : MonoBehaviour
{
	public LanguageBasicTextPair accountName;
	public LanguageBasicTextPair pswName;
	public LanguageBasicTextPair registerTitle;
	public LanguageBasicTextPair loginTitle;
	public LanguageBasicTextPair modifyPasswordTitle;
	public LanguageBasicTextPair quickLoginTitle;
	public LanguageBasicTextPair faceBookBtnLab;
	public LanguageBasicTextPair googleBtnLab;
	public UIInput accountInput;
	public UIInput pswInput;

	public GameObject registerBtn;
	public GameObject loginBtn;
	public GameObject quickLoginBtn;
	public GameObject modifyPasswordBtn;
    public GameObject fbLoginBtn;
    public GameObject googleBtn;

	public UIGrid DownGrid;
	public GameObject normalLogo;
    public GameObject indonesiaLogo;
	UIComponent mRoot;

	public static UserLoginController Create()
	{
		GameObject dlg = AssetBundleLoad.Instance.CreateGameObject("UserLoginPanel");
		return dlg.GetComponent<UserLoginController>();
	}

	void Awake()
	{
		mRoot = gameObject.GetComponent<UIComponent>();

        accountName.Refresh();
        pswName.Refresh();
        registerTitle.Refresh();
        loginTitle.Refresh();
        quickLoginTitle.Refresh();
        modifyPasswordTitle.Refresh();
        faceBookBtnLab.Refresh();
        googleBtnLab.Refresh();

        // These keys are written by LoginSeccuss, so only a past normal login refills them.
        accountInput.value = SessionManager.GetInstance().GetDataStr("galrotraUser");
        pswInput.value = SessionManager.GetInstance().GetDataStr("galrotraPassword");
		
        // The hint texts are set only when no account was restored.
        if(string.IsNullOrEmpty(accountInput.value))
        {
            accountInput.defaultText = LanguageManager.GetInstance().GetText("global_title_inputaccount");
            pswInput.defaultText = LanguageManager.GetInstance().GetText("dialog_input_password_notify");
        }
			
		UIManager.GetInstance().AddUnClosePanel(gameObject);

		// Defaults first: social buttons hidden and the normal logo shown; the platform checks
		// below turn things on.
		fbLoginBtn.SetActive(false);
        googleBtn.SetActive(false);
        normalLogo.SetActive(true);
        
        // Each texture is applied only if it loads, otherwise the previous one stays. The checks
        // run in order, so isUseZalvoNex and then isCopyPackage override any language logo.
        if (GamePlatform.GetInstance().IsBJThailand())
        {
            if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Vietnamese)
            {
                Texture lt = Resources.Load<Texture>("GUI/LOGO/LOGO_vn");
                if (lt != null)
                {
                    normalLogo.GetComponent<UITexture>().mainTexture = lt;
                }
            }
            else if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Thai)
            {
                Texture lt = Resources.Load<Texture>("GUI/LOGO/LOGO_th");
                if (lt != null)
                {
                    normalLogo.GetComponent<UITexture>().mainTexture = lt;
                }
            }
            else if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Chinese && SessionManager.GetInstance().GetIsSimpleChinese() ||
                SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.ChineseSimplified)
            {
                // Reached for Chinese with the simplified flag set, or for ChineseSimplified,
                // since && binds tighter than ||; the next branch is the traditional counterpart.
                Texture lt = Resources.Load<Texture>("GUI/LOGO/LOGO_zh");
                if (lt != null)
                {
                    normalLogo.GetComponent<UITexture>().mainTexture = lt;
                }
            }
            else if (SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.Chinese && !SessionManager.GetInstance().GetIsSimpleChinese() ||
                SessionManager.GetInstance().GetCurLanguage() == SystemLanguage.ChineseTraditional)
            {
                Texture lt = Resources.Load<Texture>("GUI/LOGO/LOGO_tw");
                if (lt != null)
                {
                    normalLogo.GetComponent<UITexture>().mainTexture = lt;
                }
            }
        }
        
        if (PlatformMetaData.Instance.isUseZalvoNex)
        {
            Texture lt = Resources.Load<Texture>("GUI/LOGO/LOGO_mg");
            if (lt != null)
            {
                normalLogo.GetComponent<UITexture>().mainTexture = lt;
            }
        }
        
        if (PlatformMetaData.Instance.isCopyPackage)
        {
            Texture lt = AssetBundleLoad.Instance.LoadObject<Texture>("LOGO_copy", ".png");
            if (lt != null)
            {
                normalLogo.GetComponent<UITexture>().mainTexture = lt;
            }
        }
        
        indonesiaLogo.SetActive(false);
		if(GamePlatform.GetInstance().IsBJThailand() || GamePlatform.GetInstance().IsObvivex())
		{
			fbLoginBtn.SetActive(true);
		}
        // Indonesia shows both social buttons and swaps the normal logo for its own, so any logo
        // texture chosen above stays hidden.
        if(GamePlatform.GetInstance().IsIndonesia())
        {
            fbLoginBtn.SetActive(true);
            googleBtn.SetActive(true);
            normalLogo.SetActive(false);
            indonesiaLogo.SetActive(true);
        }

		// Lays the bottom grid out again now that buttons were shown or hidden.
		DownGrid.repositionNow = true;

        // Handlers are attached to every button, including hidden ones.
        UIEventListener.Get(registerBtn).onClick = OnRegister;
        UIEventListener.Get(loginBtn).onClick = OnLogin;
		UIEventListener.Get(quickLoginBtn).onClick = OnQuickLogin;
		UIEventListener.Get(modifyPasswordBtn).onClick = OnModifyPassword;
        UIEventListener.Get(fbLoginBtn).onClick = OnFBLogin;
        UIEventListener.Get(googleBtn).onClick = OnGoogleLogin;
	}

    /// <summary>
    /// Hides this panel while the register panel is open; closing that one shows it again, and
    /// success ends the login.
    /// </summary>
    public void OnRegister(GameObject go)
    {
        this.gameObject.SetActive(false);

        RegisterController controller = RegisterController.Create();     
        controller.actRegisterSuccess = OnRegisterSuccess;   
        controller.actClose = OnRegisterClose;    
    }

    void OnRegisterSuccess()
    {
        LoginSuccessCallback();
    }

    void OnRegisterClose()
    {
        this.gameObject.SetActive(true);
    }

	/// <summary>
	/// Same hide-and-return pattern as registering, with a successful change logging in directly.
	/// </summary>
	public void OnModifyPassword(GameObject go)
	{
		this.gameObject.SetActive(false);
		
		ModifyPassworldController controller = ModifyPassworldController.Create();     
		controller.actModifySuccess = OnModifySuccess;   
		controller.actClose = OnModifyPasswordClose;    
	}

	/// <summary>
	/// Puts the new credentials into the inputs and logs in with them through OnLogin, so the usual
	/// checks apply.
	/// </summary>
	void OnModifySuccess(string account,string pwd)
	{
        accountInput.value = account;
        pswInput.value = pwd;
        OnLogin(null);
	}

	void OnModifyPasswordClose()
	{
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// The account is checked before the password, so with both empty only the account tip shows.
	/// </summary>
	public void OnLogin(GameObject go)
    {
        if (string.IsNullOrEmpty(accountInput.value))
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.dialog_sign_up_fail_14_notify.ToString()), true);
            return; 
        }
        else if (string.IsNullOrEmpty(pswInput.value))
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.dialog_sign_up_fail_16_notify.ToString()), true);
            return;            
        }

        SendLoginCommand(accountInput.value, pswInput.value);
    }

    void SendLoginCommand(string account, string password)
    {
        // Sent without the GID to the slb address, as a normal account.
        SocketNetCommand command = new SocketNetCommand((short)NetCmdType.FOUR_LOGIN_REQ, LoginSeccuss, LoginFail);
        command.UnAddGID();
        command.SetHost(PlatformMetaData.Instance.slbHost);
        command.SetPort(PlatformMetaData.Instance.slbPort);
        command.AddField("account", account);
        command.AddField("password", password);
        command.AddField("accountType", (int)velnevia_account_type.AccountType_Normal);
        SocketManager.GetInstance().Send(command);
    }

    /// <summary>
    /// Saves the text the inputs hold when the answer arrives, with the uin as login ID and the
    /// whole answer as the account; Save is called after every setter, then the panel finishes.
    /// </summary>
    private void LoginSeccuss(JsonValue jsonData)
    {
        SessionManager.GetInstance().AddData("galrotraUser", accountInput.value);
        SessionManager.GetInstance().AddData("galrotraPassword", pswInput.value);
        SessionManager.GetInstance().SetAccountType((int)velnevia_account_type.AccountType_Normal);
        SessionManager.GetInstance().SetLoginId(jsonData.Get("uin").GetString());
		SessionManager.GetInstance().SetLoginName(accountInput.value);
        SessionManager.GetInstance().SetUserAccount(jsonData);
        SessionManager.GetInstance().Save();
        LoginSuccessCallback();
    }

    private void LoginFail(JsonValue jsonData)
    {
        // Builds the error tip from the answer through RegisterController.
        RegisterController.CreateVelneViaFailTip(jsonData);
    }

    public void OnQuickLogin(GameObject go)
    {
        // The guest account ID comes from QuickPlayerBuilder; the request marks it as a visitor
        // and sends an empty channelVersion.
        QuickPlayerBuilder builder = new QuickPlayerBuilder();

        SocketNetCommand command = new SocketNetCommand((short)NetCmdType.FOUR_GUEST_REQ, QuickLoginSeccuss, QuickLoginFail);
        command.UnAddGID();
        command.SetHost(PlatformMetaData.Instance.slbHost);
        command.SetPort(PlatformMetaData.Instance.slbPort);
        command.AddField("account", builder.GetID());
        command.AddField("accountType", (int)velnevia_account_type.AccountType_Visitor);
		command.AddField("channelVersion", "");
        SocketManager.GetInstance().Send(command);
    }

    private void QuickLoginSeccuss(JsonValue jsonData)
    {
        // A guest uses the answer's uid as both login ID and login name, and the shown name is
        // replaced by the visitors_experience text.
        SessionManager.GetInstance().SetAccountType((int)velnevia_account_type.AccountType_Visitor);
        SessionManager.GetInstance().SetLoginId(jsonData.Get("uid").GetString());
        SessionManager.GetInstance().SetLoginName(jsonData.Get("uid").GetString());
        SessionManager.GetInstance().SetUserAccount(jsonData);
        SessionManager.GetInstance().Save();
        LoginManager.GetInstance().nameText.text = LanguageManager.GetInstance().GetText("visitors_experience");
        LoginSuccessCallback();
    }

    /// <summary>
    /// Reactivates the panel first since the register flow left it hidden, then sets LoginFinish
    /// before End.
    /// </summary>
    void LoginSuccessCallback()
    {
		this.gameObject.SetActive(true);
        LoginManager.GetInstance().UpdateState(LoginState.LoginFinish);
        mRoot.End();
    }

    private void QuickLoginFail(JsonValue jsonData)
    {

    }

    private void OnFBLogin(GameObject go)
    {
        BJDebug.Log("fb login");
        // Facebook login initializes the SDK but hands the login itself to GamePlatform.OnFBLogin
        // rather than MobileSDK.Login.
        MobileSDK.InitSDK(SdkType.Facebook);
        GamePlatform.GetInstance().OnFBLogin();
    }

    private void OnGoogleLogin(GameObject go)
    {
        BJDebug.Log("google login");
        // Follows the init-then-login pattern of the other SDK buttons.
        MobileSDK.InitSDK(106);
        MobileSDK.Login();
    }
}
