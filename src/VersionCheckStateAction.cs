using UnityEngine;
using Priveza;

/// <summary>
/// Asks the login server about this client's version. The answer is the one LoginManager keeps as
/// its "200" data; it carries the server's config version, the QA flag and the maintenance flag.
/// </summary>
public class VersionCheckStateAction : StateAction
{
	private const short VERSION_CHECK_CMD = 200;

	public override void OnEnter()
	{
		StatManager.GetInstance().OnNetStat(DotNetType.VersionCheck);
		SocketNetCommand command = new SocketNetCommand(VERSION_CHECK_CMD, OnCheckSuccess, OnCheckFail);
		command.SetHost(PlatformMetaData.Instance.slbHost);
		command.SetPort(PlatformMetaData.Instance.slbPort);
		command.UnAddGID();
		command.AddField("version", PlatformMetaData.Instance.version);
		command.AddField("versionCode", PlatformMetaData.Instance.versionCode);
		command.AddField("serversGroup", PlatformMetaData.Instance.serversGroup);
		SocketManager.GetInstance().Send(command);
	}

	private void OnCheckSuccess(JsonValue jsonData)
	{
		StatManager.GetInstance().OnNetStat(DotNetType.VersionCheckSuccess);
		LoginManager.GetInstance().SetJson200Data(jsonData);
		SessionManager.GetInstance().SetServerConfigVersion(jsonData.Get("configVersion").GetInt());
		SessionManager.GetInstance().SetForQA(jsonData.Get("isQA").GetInt() == 1);
		LoginManager.GetInstance().SetProgressActivity();

		if (jsonData.Get("isMaintain").GetInt() == 1)
		{
			LoginManager.GetInstance().UpdateState(LoginState.ServerMaintain);
			return;
		}
		LoginManager.GetInstance().UpdateState(LoginState.LoadServer);
	}

	private void OnCheckFail(JsonValue jsonData)
	{
		StatManager.GetInstance().OnNetStat(DotNetType.VersionCheckFail);
		LoginManager.GetInstance().UpdateState(LoginState.ServerMaintain);
	}
}
