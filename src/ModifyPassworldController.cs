/*
 * Holds two login helpers: QuickPlayerBuilder fixes a quick-login id and a temporary name when it
 * is constructed, and ModifyPassworldController runs the change-password panel. The panel is made
 * by Create from a bundle prefab and localizes its labels and input hints in Awake. OnModify
 * checks the four inputs and then sends them in one socket command. The reply reaches either the
 * success handler, which stores the new credentials in the session, calls back and closes the
 * panel, or the shared failure handler, which maps status codes to weak tips.
 */
using UnityEngine;
using System;

/// <summary>
/// Both values are fixed in the constructor, and the getters return them unchanged for the
/// builder's lifetime.
/// </summary>
public class QuickPlayerBuilder
{
    public QuickPlayerBuilder()
    {
        // The id is the quick_ prefix followed by the application's unique id.
        id_ = kLoginIDPrefix + ApplicationManager.GetInstance().GetUniqueId();

        var t = BJUtility.GetStandardFileTime();
        // The temporary name is the P00 prefix followed by the standard file time string.
        name_ = kNamePrefix + t;
    }

    public string GetID()
    {
        return id_;
    }

    public string GetTempName()
    {
        return name_;
    }

    private string id_;
    private string name_;
    private const string kLoginIDPrefix = "quick_";
    private const string kNamePrefix = "P00";
}
///< summary>
///修改密码
///</summary>
[RequireComponent(typeof(UIComponent))]
public class ModifyPassworldController: MonoBehaviour
{
    #region
    public LanguageBasicTextPair RegisterBtnText;
	public LanguageBasicTextPair passwordLabelText;
	public LanguageBasicTextPair newNotifypwdLabelText;
	public LanguageBasicTextPair notifypwdLabelText;
	public LanguageBasicTextPair registeredAccountText;
	public LanguageBasicTextPair titleText;
	public UIInput accountUIInput;
	public UIInput passwordUIInput;
    public UIInput newPasswordUIInput;
    public UIInput rePasswordUIInput;
	public GameObject closeBtn;

	public System.Action actClose;
	public Action<string, string> actModifySuccess;
    #endregion

    #region 创建
    /// <summary>
    /// 创建修改密码界面
    /// </summary>
    public static ModifyPassworldController Create()
    {
        GameObject wrapper = AssetBundleLoad.Instance.CreateGameObject("ModifyPassworldPanel");
        // Returns null if the ModifyPassworldPanel prefab lacks this component, because
        // GetComponent finds nothing to return.
        return wrapper.GetComponent<ModifyPassworldController>();
    }
    #endregion

    UIComponent mRoot;
    #region unity函数
    void Awake()
    {
        // The UIComponent guaranteed by the RequireComponent attribute is cached so that both the
        // success path and the close button can End the panel.
        mRoot = gameObject.GetComponent<UIComponent>();

		RegisterBtnText.Refresh();
		passwordLabelText.Refresh();
        notifypwdLabelText.Refresh();
        registeredAccountText.Refresh();
		newNotifypwdLabelText.Refresh();
		titleText.Refresh();
		accountUIInput.defaultText = LanguageManager.GetInstance().GetText ("global_title_inputmailformataccount");
		passwordUIInput.defaultText =LanguageManager.GetInstance().GetText ("global_title_inputpassward");
        newPasswordUIInput.defaultText = LanguageManager.GetInstance().GetText("global_title_inputpassward");
        rePasswordUIInput.defaultText = LanguageManager.GetInstance().GetText("global_title_inputpasswardagain");


		// The close button is wired in code, so the prefab needs no click target for it.
		UIEventListener.Get(closeBtn).onClick = OnCloseBtn;
    }
    #endregion

    public void OnModify()
    {
        // Checks run in order and stop at the first failure, each with its own tip: empty account,
        // then empty current, confirm or new password, then new and confirm not matching, then
        // current or confirm length outside 6 to 13 characters. A 5-character password, for
        // example, is refused.
        if (string.IsNullOrEmpty(accountUIInput.value))
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.dialog_sign_up_fail_14_notify.ToString()));
            return;
        }

        if (string.IsNullOrEmpty(passwordUIInput.value))
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.dialog_sign_up_fail_16_notify.ToString()));
            return;
        }
        if (string.IsNullOrEmpty(rePasswordUIInput.value))
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.dialog_sign_up_fail_16_notify.ToString()));
            return;
        }
        if (string.IsNullOrEmpty(newPasswordUIInput.value))
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.dialog_sign_up_fail_16_notify.ToString()));
            return;
        }
        if (newPasswordUIInput.value != rePasswordUIInput.value)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.dialog_password_different.ToString()));
            return;
        }

		
		if (passwordUIInput.value.Length < 6 ||passwordUIInput.value.Length > 13)
		{
			BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("player_name_length_tip"));
			return;
		}
        if (rePasswordUIInput.value.Length < 6 || rePasswordUIInput.value.Length > 13)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("player_name_length_tip"));
            return;
        }

        VelneViaSignUp(accountUIInput.value, passwordUIInput.value, rePasswordUIInput.value, newPasswordUIInput.value);
	}

    public void VelneViaSignUp(string account, string password,string rePassword,string newPassword)
    {
        // The command is built with the success and failure handlers, then UnAddGID is called and
        // the host and port are taken from PlatformMetaData's slb settings.
        SocketNetCommand command = new SocketNetCommand(this, 460, VelneViaSignUpSuccess, VelneViaSignUpFail);

        command.UnAddGID();
        command.SetHost(PlatformMetaData.Instance.slbHost);
        command.SetPort(PlatformMetaData.Instance.slbPort);

        command.AddField("account", account);
        // The account is always sent with the normal account type.
        command.AddField("accountType", (int)velnevia_account_type.AccountType_Normal);
        command.AddField("password", password);
        command.AddField("newPassword", rePassword);
        command.AddField("confirmPassword", newPassword);
        SocketManager.GetInstance().Send(command);
    }

    void VelneViaSignUpSuccess(JsonValue jsonData)
    {
		// The account and confirm-password inputs are stored in the session, the uin from the
		// reply becomes the login id, the account type becomes normal, and the session is saved
		// before the tip appears.
		SessionManager.GetInstance().AddData("galrotraUser", accountUIInput.value);
        SessionManager.GetInstance().AddData("galrotraPassword", rePasswordUIInput.value);
        SessionManager.GetInstance().SetAccountType((int)velnevia_account_type.AccountType_Normal);
        SessionManager.GetInstance().SetLoginId(jsonData.Get("uin").GetString());
        SessionManager.GetInstance().SetLoginName(accountUIInput.value);
        SessionManager.GetInstance().SetUserAccount(jsonData);
        SessionManager.GetInstance().Save();
		BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText	(LanguageBasicKey.modify_passward_success + string.Empty));
        if (actModifySuccess != null)
        {
			// The callback receives the account and the confirm-password text, and then the panel
			// ends whether or not a callback is set.
			actModifySuccess(accountUIInput.value,rePasswordUIInput.value);
        }
        mRoot.End();

    }

    void VelneViaSignUpFail(JsonValue jsonData)
    {
        CreateVelneViaFailTip(jsonData);
    }

	/// <summary>
	/// 关闭
	/// </summary>
	public void OnCloseBtn(GameObject go)
	{
		// The optional close callback runs before the panel ends.
		if (actClose != null)
		{
			actClose();
		}
        mRoot.End();
	}

    public static void CreateVelneViaFailTip(JsonValue jsonValue)
    {
        // The sc field selects the tip: codes 1060 through 1066 map in order to sign_up_fail_1
        // through sign_up_fail_7, and any other code shows the generic global error text.
        int codeValue = jsonValue.Get("sc").GetInt();
        if (codeValue == 1060)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.sign_up_fail_1+string.Empty));
        }
        else if (codeValue == 1061)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.sign_up_fail_2 + string.Empty));
        }
        else if (codeValue == 1062)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.sign_up_fail_3 + string.Empty));
        }
        else if (codeValue == 1063)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.sign_up_fail_4 + string.Empty));
        }
        else if (codeValue == 1064)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.sign_up_fail_5 + string.Empty));
        }
        else if (codeValue == 1065)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.sign_up_fail_6 + string.Empty));
        }
        else if (codeValue == 1066)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageLoginFailKey.sign_up_fail_7 + string.Empty));
        }
        else
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("global_error_-1"));
        }
    }
}
