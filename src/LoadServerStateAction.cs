/*
 * Runs when the login flow enters this state. It sends the server-list request to slbHost and
 * slbPort from PlatformMetaData. The reply fills SessionManager and LoginManager and moves the
 * flow on. A failed request always goes to ServerMaintain.
 */
using UnityEngine;
using Priveza;

/// <summary>
/// Loads the area server list, the notices and the server time, and selects the last area this
/// account logged into (or the first open one).
/// </summary>
public class LoadServerStateAction : StateAction
{
	public override void OnEnter()
	{
		SocketNetCommand command = new SocketNetCommand((short)NetCmdType.SEVEN_GET_SERVER_LIST, OnLoadSuccess, OnLoadFail);
		command.SetHost(PlatformMetaData.Instance.slbHost);
		command.SetPort(PlatformMetaData.Instance.slbPort);
		command.UnAddGID();
		command.AddField("serversGroup", PlatformMetaData.Instance.serversGroup);
		command.AddField("areaId", SessionManager.GetInstance().GetLastAreaId());
		command.AddField("lang", LanguageManager.GetInstance().GetLanguage());
		command.AddField("versionCode", PlatformMetaData.Instance.versionCode);
		command.AddField("loginId", SessionManager.GetInstance().GetLoginId());
		SocketManager.GetInstance().Send(command);
	}

	private void OnLoadSuccess(JsonValue jsonData)
	{
		// These three fields are applied only when present; a reply without "tc" leaves the game
		// clock as it was.
		if (!jsonData.Get("emptyAreaTip").IsNull())
		{
			LoginManager.GetInstance().SetEmptyAreaTip(jsonData.Get("emptyAreaTip").GetString());
		}
		if (!jsonData.Get("noticeJa").IsNull())
		{
			SessionManager.GetInstance().SetNotice(jsonData.Get("noticeJa"));
		}
		if (!jsonData.Get("tc").IsNull())
		{
			GameManager.GetInstance().SetCurrentTime(jsonData.Get("tc").GetLong());
		}
		SessionManager.GetInstance().SetServers(jsonData.Get("areaList"));
		SessionManager.GetInstance().SetRecentLoginServers(jsonData.Get("recentLoginJa"));
		SessionManager.GetInstance().SetDayTime(jsonData, false);

		// Falls back to the first server when there is no last login. The choice is stored and
		// shown even when it is null, and only then is the state picked, so with no server at all
		// the flow goes to ServerMaintain rather than UnzipBundle.
		AreaServerInfo server = SessionManager.GetInstance().GetLastLoginServer();
		if (server == null)
		{
			server = SessionManager.GetInstance().GetFirstServer();
		}
		SessionManager.GetInstance().SetCurrentServer(server);
		LoginManager.GetInstance().SetSelectServer(server);
		LoginManager.GetInstance().RefreshServerName();

		if (server == null)
		{
			LoginManager.GetInstance().UpdateState(LoginState.ServerMaintain);
			return;
		}
		LoginManager.GetInstance().UpdateState(LoginState.UnzipBundle);
	}

	private void OnLoadFail(JsonValue jsonData)
	{
		LoginManager.GetInstance().UpdateState(LoginState.ServerMaintain);
	}
}
