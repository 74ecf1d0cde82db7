/*
 * Shows and reorders the team of one guild land occupation chapter. Create loads the panel and
 * calls Init, which sets the chapter id and title and asks the server for the team. Every request,
 * whether team, join or reorder, carries the chapter id, and its reply goes to OnTeam, which
 * redraws all places. Drag ends arrive through the drag_guild_land_occupy_end event as place
 * numbers counted from 1, and OnDestroy removes that listener.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Team setup of one territory (chapter) of the guild land occupation: the places show the
	/// chapter's team from the server in its order (an empty place waits); a member dragged onto
	/// another place changes the order, and the join button puts the player in the team.
	/// </summary>
	public class GuildLandOccupyTeamController
	{
		private const string PANEL_NAME = "GuildLandOccupyTeamPanel";
		private const short TEAM = 23381;
		private const short JOIN = 23382;
		private const short ORDER = 23383;
		private LSharpBehavior mBehavior;
		private UILabel mTitleLab;
		private int mChapterId;
		private GuildLandOccupyTeamItemController[] mItems;
		/// <summary>
		/// The starting local position of each place, kept so items can be put back after a drag or
		/// a redraw.
		/// </summary>
		private Vector3[] mPlaces;

		public GuildLandOccupyTeamController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLab = mBehavior.GetLabel("chapter_name");
			UIEventListener.Get(mBehavior.GetCtrl("exit_btn")).onClick = OnExit;
			GameObject join = mBehavior.GetCtrl("join_btn");
			join.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("guild_occupy_join_team");
			UIEventListener.Get(join).onClick = go => Send(JOIN, null);
			Transform teams = mBehavior.GetCtrl("team_grid").transform;
			mItems = new GuildLandOccupyTeamItemController[teams.childCount];
			mPlaces = new Vector3[teams.childCount];
			// One item and one place for each child of team_grid, in child order; the arrays count
			// from 0 while places count from 1.
			for (int i = 0; i < teams.childCount; i++)
			{
				mItems[i] = BaseBehavior.GetControllerObj<GuildLandOccupyTeamItemController>(teams.GetChild(i).gameObject);
				mPlaces[i] = teams.GetChild(i).localPosition;
			}
			EventNotificationCenter.GetInstance().AddListener<int, int>("drag_guild_land_occupy_end", OnDragEnd);
		}

		public static GuildLandOccupyTeamController Create(int chapterId)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GuildLandOccupyTeamController controller = BaseBehavior.GetControllerObj<GuildLandOccupyTeamController>(go);
			controller.Init(chapterId);
			return controller;
		}

		private void Init(int chapterId)
		{
			mChapterId = chapterId;
			GuildLandOccupyConfig config = GuildManager.GetInstance().GetGuildLandOccupyConfig(mChapterId);
			mTitleLab.text = config != null ? LanguageManager.GetInstance().GetText(config.GetTitle()) : string.Empty;
			// The chapter id is set before Send because each request carries it.
			Send(TEAM, null);
		}

		private void Send(short code, int[] move)
		{
			SocketNetCommand command = new SocketNetCommand(mBehavior, code, OnTeam);
			command.AddField("chapterId", mChapterId);
			if (move != null)
			{
				command.AddField("from", move[0]);
				command.AddField("to", move[1]);
			}
			SocketManager.GetInstance().Send(command);
		}

		/// <summary>
		/// The places, named by their index from 1, take the team's members in order.
		/// </summary>
		private void OnTeam(JsonValue json)
		{
			JsonValue members = json.Get("members");
			for (int i = 0; i < mItems.Length; i++)
			{
				mItems[i].ResetItemIndex(i + 1);
				mItems[i].GetGameObject().transform.localPosition = mPlaces[i];
				// Places past the member count get null and wait empty; with 5 places and 3
				// members, places 4 and 5 are empty.
				mItems[i].SetInfo(i < members.GetLength() ? members.Get(i) : null);
			}
		}

		private void OnDragEnd(int from, int to)
		{
			// Only a drop on another place whose item can be dragged is sent as a reorder;
			// dragging place 2 onto place 4 sends from 2 and to 4, and the reply redraws every
			// place.
			if (to > 0 && to != from && mItems[to - 1].IsCanDrag)
			{
				Send(ORDER, new int[] { from, to });
				return;
			}
			// Any other drop snaps the dragged item back to its own place.
			mItems[from - 1].GetGameObject().transform.localPosition = mPlaces[from - 1];
		}

		public void OnDestroy()
		{
			// Removing the listener stops a closed panel from handling drag events.
			EventNotificationCenter.GetInstance().RemoveListener<int, int>("drag_guild_land_occupy_end", OnDragEnd);
		}

		private void OnExit(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
		}
	}
}
