/*
 * Opens the grapple team panel and fills three grids with the attack teams' creatures. Create
 * loads the panel and fills it at once. RefreshTeams reads each team's member ids, looks up every
 * positive id in the member record by its string key, and adds an item showing the creature and
 * its battleCombat value. Closing ends the panel first and then runs the delegate set by
 * SetDelegate, if there is one.
 */
using System;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The grapple team adjust panel: the player's three teams with their creatures; the delegate
	/// runs when it closes, so the screen under it shows the teams again.
	/// </summary>
	public class GrappleAdjustController
	{
		private const string PANEL_NAME = "GrappleAdjustPanel";
		private const int TEAM_COUNT = 3;

		private LSharpBehavior mBehavior;
		private Action mDelegate;

		public GrappleAdjustController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
		}

		public static GrappleAdjustController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GrappleAdjustController ctrl = go.GetControllerObj<GrappleAdjustController>();
			ctrl.RefreshTeams();
			return ctrl;
		}

		public void SetDelegate(Action dele)
		{
			mDelegate = dele;
		}

		private void RefreshTeams()
		{
			GrappleInfo info = EidolonGrappleManager.GetInstance().GetGrappleInfo();
			JsonValue members = info.GetMemberInfoJson();
			GameObject item = mBehavior.GetCtrl("icon_obj");
			// The template is hidden so that only the clones made from it show.
			item.SetActive(false);
			for (int i = 0; i < TEAM_COUNT; i++)
			{
				// The grids are named team_grid_1 to team_grid_3, so team i uses the name with i +
				// 1.
				GameObject parent = mBehavior.GetCtrl("team_grid_" + (i + 1));
				JsonValue team = info.GetAttackTeam().Get(i);
				for (int j = 0; j < team.GetLength(); j++)
				{
					int memberId = team.Get(j).GetInt();
					// Ids of zero or below mark empty slots and get no item.
					if (memberId > 0)
					{
						JsonValue member = members.Get(memberId.ToString());
						GrappleRoundsItemController.Create(parent, item, member, member.Get("battleCombat").GetInt().ToString());
					}
				}
				parent.GetComponent<UIGrid>().Reposition();
			}
		}

		private void OnClose(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
			if (mDelegate != null)
			{
				mDelegate();
			}
		}
	}
}
