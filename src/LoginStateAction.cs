using UnityEngine;

/// <summary>
/// Account login. A saved login goes straight on; otherwise the platform's login is opened, and
/// whoever finishes it moves on to LoginFinish.
/// </summary>
public class LoginStateAction : StateAction
{
	public override void OnEnter()
	{
		StatManager.GetInstance().OnNetStat(DotNetType.AccountLoginStateAction);
		if (GamePlatform.GetInstance().IsLogined())
		{
			LoginManager.GetInstance().UpdateState(LoginState.LoginFinish);
			return;
		}
		// The area list was loaded for no account or another one, so it is loaded again after login.
		SessionManager.GetInstance().SetShouldLoadServer(true);
		StatManager.GetInstance().OnNetStat(DotNetType.BeforeLogin);
		GamePlatform.GetInstance().Login();
	}
}
