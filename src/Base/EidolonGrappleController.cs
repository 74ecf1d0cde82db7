/*
 * On opening, wires the buttons, sets the title, and draws from the grapple info the manager
 * already holds. When a new scene starts, it asks the server for fresh grapple info, stores it in
 * the manager, and redraws. Matching allows one request at a time, guarded by a flag that both
 * success and failure clear. Success opens the ready screen with the returned target; failure
 * shows an error tip. OnDestroy removes the scene listener.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The grapple screen (nav 10053): the player's rank, points, fights and last fights; the match
	/// button asks the server for an opponent and opens the ready screen against it, the info
	/// button the player's grapple info.
	/// </summary>
	public class EidolonGrappleController
	{
		private LSharpBehavior mBehavior;
		/// <summary>
		/// True while a match request waits for its reply. Match clicks during that time are
		/// ignored.
		/// </summary>
		private bool mIsMatching;

		public EidolonGrappleController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			UIEventListener.Get(mBehavior.GetCtrl("match_btn")).onClick = OnMatch;
			UIEventListener.Get(mBehavior.GetCtrl("info_btn")).onClick = OnInfo;
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
			mBehavior.GetLabel("title_lab").text = LanguageManager.GetInstance().GetText("eidolon_grapple_title");
			// Back from a fight (its scene left), what the server now holds.
			EventNotificationCenter.GetInstance().AddListener(SceneEvent.START_NEW_SCENE2, OnBack);
			// Refresh reads the manager's info without a null check, so that info must be set
			// before this screen opens.
			Refresh();
		}

		public void OnDestroy()
		{
			EventNotificationCenter.GetInstance().RemoveListener(SceneEvent.START_NEW_SCENE2, OnBack);
		}

		private void OnBack()
		{
			SocketManager.GetInstance().Send(new SocketNetCommand((short)SocketCommands.CMD_GRAPPLE_INFO, OnInfoSuccess, null));
		}

		private void OnInfoSuccess(JsonValue json)
		{
			EidolonGrappleManager.GetInstance().SetGrappleInfo(json.Get("grappleInfo"));
			Refresh();
		}

		private void Refresh()
		{
			GrappleInfo info = EidolonGrappleManager.GetInstance().GetGrappleInfo();
			mBehavior.GetLabel("rank_lab").text = string.Format(LanguageManager.GetInstance().GetText("grapple_rank_text"), info.GetRank());
			mBehavior.GetLabel("score_lab").text = string.Format(LanguageManager.GetInstance().GetText("grapple_score_text"), info.GetScore());
			mBehavior.GetLabel("count_lab").text = string.Format(LanguageManager.GetInstance().GetText("grapple_count_text"), info.GetBattleCount());
			GameObject grid = mBehavior.GetCtrl("log_grid");
			GameObject item = mBehavior.GetCtrl("log_item");
			item.SetActive(false);
			// Old log rows are removed before each redraw, so a refresh replaces the rows rather
			// than adding to them.
			NGUIUtility.ClearChildren(grid);
			JsonValue logs = info.GetFightingLogs();
			for (int i = 0; i < logs.GetLength(); i++)
			{
				GrappleLogsInfo log = new GrappleLogsInfo(logs.Get(i));
				GameObject obj = NGUITools.AddChild(grid, item);
				obj.SetActive(true);
				// Each row shows the two names joined by " - ". The win text appears when the flag
				// is 1, and the lose text for any other value.
				obj.transform.Find("vs_lab").GetComponent<UILabel>().text = log.GetBN() + " - " + log.GetTN();
				obj.transform.Find("result_lab").GetComponent<UILabel>().text =
					LanguageManager.GetInstance().GetText(log.GetIsWin() == 1 ? "grapple_log_win" : "grapple_log_lose");
			}
			grid.GetComponent<UIGrid>().Reposition();
		}

		private void OnMatch(GameObject go)
		{
			if (mIsMatching)
			{
				return;
			}
			mIsMatching = true;
			SocketNetCommand command = new SocketNetCommand((short)SocketCommands.CMD_EIDOLON_MATCH, OnMatchSuccess, OnMatchFail);
			SocketManager.GetInstance().Send(command);
		}

		private void OnMatchSuccess(JsonValue json)
		{
			mIsMatching = false;
			GrappleFightReadyController.Create(json.Get("target"));
		}

		private void OnMatchFail(JsonValue json)
		{
			mIsMatching = false;
			// The error text's key is "global_error_" followed by the reply's "sc" field. For
			// example, an sc of "12" looks up "global_error_12".
			BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("global_error_" + json.Get("sc").GetString()), true);
		}

		private void OnInfo(GameObject go)
		{
			GrapplePlayerInfoController.Create();
		}

		private void OnClose(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
		}
	}
}
