using UnityEngine;

/// <summary>
/// The login server did not answer, reported maintenance, or has no open area: tells the player,
/// and checks again when the dialog is closed.
/// </summary>
public class ServerMaintainStateAction : StateAction
{
	public override void OnEnter()
	{
		BasicWidgetFactory.GetInstance().CreateInfoDlg(OnRetry, LanguageManager.GetInstance().GetText("dialog_server_maintain_notify"));
	}

	private void OnRetry(GameObject go)
	{
		LoginManager.GetInstance().UpdateState(LoginState.VersionCheck);
	}
}
