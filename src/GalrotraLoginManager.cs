using UnityEngine;

/// <summary>
/// Login through the third-party SDK account: the SDK's answer gives the user id, name and account
/// type, which become the session's login account. While binding, the visitor account on this device
/// is replaced by the SDK account.
/// </summary>
public class GalrotraLoginManager
{
    private static GalrotraLoginManager instance_;
    private bool isBindingAccount_;

    public static GalrotraLoginManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new GalrotraLoginManager();
        }
        return instance_;
    }

    public bool IsBindingAccount()
    {
        return isBindingAccount_;
    }

    public void SetBindingAccount(bool isBinding)
    {
        isBindingAccount_ = isBinding;
    }

    public void LoginGalrotraAccount(string userId, string userName, int accountType)
    {
        SetAccount(userId, userName, accountType);
        LoginManager.GetInstance().UpdateState(LoginState.LoginFinish);
    }

    public void SwitchAccount(string userId, string userName, int accountType)
    {
        SetAccount(userId, userName, accountType);
        LoginManager.GetInstance().UpdateState(LoginState.SwitchAccount);
    }

    public void BindingGalrotraAccount(string userId, string userName, int accountType)
    {
        isBindingAccount_ = false;
        SetAccount(userId, userName, accountType);
    }

    private void SetAccount(string userId, string userName, int accountType)
    {
        SessionManager.GetInstance().SetAccountType(accountType);
        SessionManager.GetInstance().SetLoginId(userId);
        SessionManager.GetInstance().SetLoginName(userName);
        SessionManager.GetInstance().Save();
    }
}
