using UnityEngine;

/// <summary>
/// The account is known: reloads the area list once if the account changed, then shows the
/// account and area and waits for the player.
/// </summary>
public class LoginFinishStateAction : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().RemoveLoginAgainButton();
		if (SessionManager.GetInstance().IsShouldLoadServer())
		{
			SessionManager.GetInstance().SetShouldLoadServer(false);
			LoginManager.GetInstance().UpdateState(LoginState.LoadServer);
			return;
		}
		LoginManager.GetInstance().RefreshPlayerName();
		LoginManager.GetInstance().RefreshServerName();
		LoginManager.GetInstance().UpdateState(LoginState.Idle);
	}
}
