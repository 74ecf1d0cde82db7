using UnityEngine;

/// <summary>
/// Waits on the login screen for the player to start the game (LoginManager.OnStartGame).
/// </summary>
public class IdleStateAction : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().EnterWaitForPlayer();
	}
}
