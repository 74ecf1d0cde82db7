/*
 * Sends command 20002 for the account and the current area, and reports the attempt, its success
 * and its failure to StatManager. On success the progress display is turned off, and then the
 * reply decides between role creation and the main scene. A failure returns the login flow to
 * Idle.
 */
using UnityEngine;
using Base;
using Priveza;

/// <summary>
/// Logs the account into the chosen area. An existing role enters the main scene; an area without
/// one opens role creation.
/// </summary>
public class PlayerLoginStateAction : StateAction
{
	private const short PLAYER_LOGIN_CMD = 20002;

	public override void OnEnter()
	{
		StatManager.GetInstance().OnNetStat(DotNetType.LoginServer);
		SocketNetCommand command = new SocketNetCommand(PLAYER_LOGIN_CMD, OnLoginSuccess, OnLoginFail);
		command.UnAddGID();
		command.AddField("accountType", SessionManager.GetInstance().GetAccountType());
		command.AddField("loginId", SessionManager.GetInstance().GetLoginId());
		command.AddField("areaId", SessionManager.GetInstance().GetCurrentServerId());
		command.AddField("isUpdateMac", 1);
		SocketManager.GetInstance().Send(command);
	}

	private void OnLoginSuccess(JsonValue jsonData)
	{
		StatManager.GetInstance().OnNetStat(DotNetType.LoginServerSuccess);
		LoginManager.GetInstance().EnableProgress(false);
		// Any "exist" value other than 1 counts as no role, and role creation opens without
		// touching the session or PlayerInfo.
		if (jsonData.Get("exist").GetInt() != 1)
		{
			ProfileCreateController.Create();
			return;
		}
		// PlayerInfo's handler reads no creation time, so it is set here from "createdAt". The
		// broadcast reaches only listeners registered by then, such as PlayerInfo after its Init
		// and UnitManager once it is made.
		SessionManager.GetInstance().SetCreateTime(jsonData.Get("createdAt").GetLong());
		PlayerInfo.GetInstance().SetCreateTime(jsonData.Get("createdAt").GetLong());
		EventNotificationCenter.GetInstance().Broadcast<JsonValue>("fetch_player_info", jsonData.Get("gameProfile"));
		StatManager.GetInstance().OnStat(StatType.LoginServer);
		StatManager.GetInstance().OnStat(StatType.LoginGame);
		MainScene mainScene = new MainScene(false);
		mainScene.Init();
		HTSceneManager.GetInstance().LoadScene(mainScene);
	}

	private void OnLoginFail(JsonValue jsonData)
	{
		StatManager.GetInstance().OnNetStat(DotNetType.LoginServerFail);
		LoginManager.GetInstance().UpdateState(LoginState.Idle);
	}
}
