/*
 * Opens a panel that shows the player's name and grapple stats from the shared GrappleInfo and
 * closes it when the close button is clicked.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Loads the player info panel: the player's grapple rank, points, best rank and win streak.
	/// </summary>
	public class GrapplePlayerInfoController
	{
		const string GUI_PATH = "GrapplePlayerInfoPanel";
		private LSharpBehavior mBehavior;
		public GrapplePlayerInfoController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}


		/// <summary>
		/// Fills the labels right after the panel object is created and its controller is fetched.
		/// </summary>
		public static GrapplePlayerInfoController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject (GUI_PATH);
			GrapplePlayerInfoController ctrl = BaseBehavior.GetControllerObj<GrapplePlayerInfoController> (go);
			ctrl.Init ();
			return ctrl;
		}
		private void Init()
		{
			GrappleInfo info = EidolonGrappleManager.GetInstance ().GetGrappleInfo ();
			mBehavior.GetLabel ("name_lab").text = PlayerInfo.GetInstance ().GetName ();
			mBehavior.GetLabel ("rank_lab").text = info.GetRank ().ToString ();
			// GetScore shows a negative score as 0.
			mBehavior.GetLabel ("score_lab").text = info.GetScore ().ToString ();
			mBehavior.GetLabel ("top_rank_lab").text = info.GetTopRank ().ToString ();
			mBehavior.GetLabel ("streak_lab").text = info.GetStreakNum ().ToString ();
			UIEventListener.Get (mBehavior.GetCtrl ("close_btn")).onClick = OnClose;
		}

		/// <summary>
		/// Ends the panel's UIComponent.
		/// </summary>
		private void OnClose(GameObject go)
		{
			mBehavior.GetComponent<UIComponent> ().End ();
		}
	}
}
