using UnityEngine;

/// <summary>
/// First login state: hides the account block and progress bar, shows the client version, then
/// checks the version with the login server.
/// </summary>
public class InitStateAction : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().ShowLoginInfo(false);
		LoginManager.GetInstance().EnableProgress(false);
		LoginManager.GetInstance().RefreshVersion(PlatformMetaData.Instance.version);
		LoginManager.GetInstance().UpdateState(LoginState.VersionCheck);
	}
}
