using UnityEngine;

/// <summary>
/// Forgets the saved account and logs in again.
/// </summary>
public class SwitchAccountStateAction : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().ShowLoginInfo(false);
		SessionManager.GetInstance().ClearSession();
		LoginManager.GetInstance().UpdateState(LoginState.Login);
	}
}
