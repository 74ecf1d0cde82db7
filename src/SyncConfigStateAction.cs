using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the game configuration through every module manager, showing the progress, and records
/// the config version it was loaded for.
/// </summary>
public class SyncConfigStateAction : StateAction
{
	public override void OnEnter()
	{
		StatManager.GetInstance().OnNetStat(DotNetType.StartGame);
		GameModuleManager.GetInstance().PreLoad();
		LoginManager.GetInstance().StartCoroutine(SyncConfig());
	}

	private IEnumerator SyncConfig()
	{
		OnProgress(0);
		yield return GameModuleManager.GetInstance().StartCoroutine(GameModuleManager.GetInstance().LoadConfigs(OnProgress));
		SessionManager.GetInstance().SetConfigVersion(SessionManager.GetInstance().GetServerConfigVersion());
		SessionManager.GetInstance().Save();
		LoginManager.GetInstance().UpdateState(LoginState.PlayerLogin);
	}

	private void OnProgress(int percent)
	{
		LoginManager.GetInstance().SetProgressValue(percent + "%", percent / 100f);
	}
}
