/*
 * OnRegister checks the inputs in a fixed order and shows the first failing check as a weak tip.
 * Only when all checks pass does it send the sign-up command to slbHost and slbPort, adding the
 * visitor id in bind mode. A failed reply shows the server's tip and keeps the panel open for
 * another try. Closing calls actClose instead of actRegisterSuccess, and both paths end through
 * the UIComponent root.
 */
using System;
using UnityEngine;

/// <summary>
/// Signs up an account on the login server; after SetBind it makes the visitor account a normal one
/// instead. On success the account is the session's, actRegisterSuccess is called and the panel
/// closes.
/// </summary>
[RequireComponent(typeof(UIComponent))]
public class RegisterController : MonoBehaviour
{
    // The login server's sign-up command, beside login (401) and guest login (402).
    private const short REGISTER_CMD = 403;
    /// <summary>
    /// Both limits are inclusive: a password of 6 or 13 characters passes, and one of 5 or 14
    /// fails.
    /// </summary>
    private const int MIN_PASSWORD_LENGTH = 6;
    private const int MAX_PASSWORD_LENGTH = 13;

    public LanguageBasicTextPair titleText;
    public LanguageBasicTextPair registerBtnText;
    public UIInput accountInput;
    public UIInput pswInput;
    public UIInput rePswInput;
    public GameObject registerBtn;
    public GameObject closeBtn;

    public Action actClose;
    public Action actRegisterSuccess;

    private UIComponent mRoot;
    /// <summary>
    /// Set only by SetBind and never cleared, so SetBind must run before the button is pressed, and
    /// the panel stays in bind mode once set.
    /// </summary>
    private bool isBind_;

    public static RegisterController Create()
    {
        GameObject go = AssetBundleLoad.Instance.CreateGameObject("RegisterPanel");
        return go.GetComponent<RegisterController>();
    }

    private void Awake()
    {
        mRoot = gameObject.GetComponent<UIComponent>();
        titleText.Refresh();
        registerBtnText.Refresh();
        accountInput.defaultText = LanguageManager.GetInstance().GetText("global_title_inputmailformataccount");
        pswInput.defaultText = LanguageManager.GetInstance().GetText("global_title_inputpassward");
        rePswInput.defaultText = LanguageManager.GetInstance().GetText("global_title_inputpasswardagain");
        UIEventListener.Get(registerBtn).onClick = OnRegister;
        UIEventListener.Get(closeBtn).onClick = OnClose;
    }

    /// <summary>
    /// Binds the current visitor account to the account signed up.
    /// </summary>
    public void SetBind()
    {
        isBind_ = true;
        titleText.label.text = LanguageManager.GetInstance().GetText("bind_btn_lab");
    }

    private void OnRegister(GameObject go)
    {
        // Only the first failing check counts: an empty account with mismatched passwords shows
        // just the empty-account tip.
        string tip = null;
        if (string.IsNullOrEmpty(accountInput.value))
        {
            tip = LanguageLoginFailKey.dialog_sign_up_fail_14_notify.ToString();
        }
        else if (string.IsNullOrEmpty(pswInput.value) || string.IsNullOrEmpty(rePswInput.value))
        {
            tip = LanguageLoginFailKey.dialog_sign_up_fail_16_notify.ToString();
        }
        else if (pswInput.value != rePswInput.value)
        {
            tip = LanguageLoginFailKey.dialog_password_different.ToString();
        }
        else if (pswInput.value.Length < MIN_PASSWORD_LENGTH || pswInput.value.Length > MAX_PASSWORD_LENGTH)
        {
            tip = "player_name_length_tip";
        }
        if (tip != null)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(tip));
            return;
        }

        SocketNetCommand command = new SocketNetCommand(this, REGISTER_CMD, RegisterSuccess, RegisterFail);
        command.UnAddGID();
        command.SetHost(PlatformMetaData.Instance.slbHost);
        command.SetPort(PlatformMetaData.Instance.slbPort);
        command.AddField("account", accountInput.value);
        command.AddField("password", pswInput.value);
        // The account type is Normal in both modes; a bind differs only by visitorId, which is the
        // current login id.
        command.AddField("accountType", (int)velnevia_account_type.AccountType_Normal);
        if (isBind_)
        {
            command.AddField("visitorId", SessionManager.GetInstance().GetLoginId());
        }
        SocketManager.GetInstance().Send(command);
    }

    private void RegisterSuccess(JsonValue jsonData)
    {
        // The inputs are read when the reply arrives, not when the request was sent, so text
        // edited in the meantime is what gets stored.
        SessionManager.GetInstance().AddData("galrotraUser", accountInput.value);
        SessionManager.GetInstance().AddData("galrotraPassword", pswInput.value);
        SessionManager.GetInstance().SetAccountType((int)velnevia_account_type.AccountType_Normal);
        // The login id becomes the reply's "uin"; in bind mode this replaces the visitor id that
        // was sent.
        SessionManager.GetInstance().SetLoginId(jsonData.Get("uin").GetString());
        SessionManager.GetInstance().SetLoginName(accountInput.value);
        SessionManager.GetInstance().SetUserAccount(jsonData);
        SessionManager.GetInstance().Save();
        if (isBind_)
        {
            // The login screen now shows the bound account instead of the visitor.
            LoginManager.GetInstance().RefreshPlayerName();
            LoginManager.GetInstance().ShowLoginInfo(true);
        }
        if (actRegisterSuccess != null)
        {
            // The callback runs before End, while the panel still exists.
            actRegisterSuccess();
        }
        mRoot.End();
    }

    private void RegisterFail(JsonValue jsonData)
    {
        // The panel stays open with its inputs kept.
        CreateVelneViaFailTip(jsonData);
    }

    private void OnClose(GameObject go)
    {
        if (actClose != null)
        {
            actClose();
        }
        mRoot.End();
    }

    /// <summary>
    /// The tip for a failed answer of the account server.
    /// </summary>
    public static void CreateVelneViaFailTip(JsonValue jsonData)
    {
        // Only forwards to ModifyPassworldController's method of the same name.
        ModifyPassworldController.CreateVelneViaFailTip(jsonData);
    }
}
