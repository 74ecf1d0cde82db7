/*
 * Controls one of the three team slots on the ready screen. Init reads the slot's buff and team
 * from GrappleInfo, builds the member icons and adds up their combat power. RefreshItem relabels
 * the slot when a drag swaps it, and the drag callbacks raise the slot's panel depth while
 * dragging and lower it afterwards.
 */
using UnityEngine;

namespace Base
{
	public class GrappleReadyTeamController 
	{
		private LSharpBehavior mBehaviour;

		private UILabel titleText;
		private UILabel titleText1;
		private UILabel titleIndex;
		private UILabel titleIndex1;
		private GameObject iconParent;
		private GameObject iconObj;

		private int index_;
		private int attackPower;
		private DragTeamController dragTeam;
		private UISprite buffIconSpr;

		private JsonValue attackTeamJ;

		/// <summary>
		/// Widgets are looked up here, so Init can be called right after the controller is fetched.
		/// </summary>
		public GrappleReadyTeamController (LSharpBehavior behaviour)
		{
			mBehaviour = behaviour;
			titleText = mBehaviour.GetLabel ("team_lab");
			titleText1 = mBehaviour.GetLabel ("team_lab1");
			titleIndex = mBehaviour.GetLabel ("team_val_lab");
			titleIndex1 = mBehaviour.GetLabel ("team_val_lab1");
			iconParent = mBehaviour.GetCtrl ("teamSprite_parent");
			iconObj = mBehaviour.GetCtrl ("icon_obj");
			buffIconSpr = mBehaviour.GetSprite ("myBuff_icon");
			dragTeam = mBehaviour.GetComponent<DragTeamController> ();
		}

		public void Init(int index)
		{
			GrappleInfo info = EidolonGrappleManager.GetInstance ().GetGrappleInfo ();
			// Uses the buff id at slot index - 1 as the sprite name, so GrappleInfo must hold a
			// buff for every slot.
			buffIconSpr.spriteName = info.GetAttackBuffs () [index - 1].ToString ();
			titleText.text = LanguageManager.GetInstance ().GetText ("grapple_team_title_text");
			titleText1.text = titleText.text;
			RefreshItem (index);
			CreateTeamItem ();
			dragTeam.SetStartCallBack (SetDragItemId);
			dragTeam.SetEndCallBack (DragEndFun);
		}

		/// <summary>
		/// Sets the slot number on both labels and on the object name; later team builds read
		/// index_.
		/// </summary>
		public void RefreshItem(int index)
		{
			index_ = index;
			titleIndex.text = index.ToString ();
			titleIndex1.text = index.ToString ();
			mBehaviour.gameObject.name = index_.ToString ();
		}

		/// <summary>
		/// Raises the depth by 10 while dragging, and DragEndFun subtracts the same 10, so the two
		/// must run as a pair.
		/// </summary>
		private void SetDragItemId()
		{
			dragTeam.SetDragItemId (index_);
			mBehaviour.GetComponent<UIPanel> ().depth += 10;
		}

		private void DragEndFun()
		{
			mBehaviour.GetComponent<UIPanel> ().depth -= 10;
		}

		/// <summary>
		/// Member ids of 0 or less are empty places and add no icon or power. For example, ids 101,
		/// 0 and 205 with powers 500 and 700 give 1200. Old icons and the total are cleared only
		/// when the parent already has more than one child.
		/// </summary>
		private void CreateTeamItem()
		{
			GrappleInfo info = EidolonGrappleManager.GetInstance ().GetGrappleInfo ();
			JsonValue MemberInfoJ = info.GetMemberInfoJson ();
			attackTeamJ = info.GetAttackTeam ().Get (index_ - 1);
			if (iconParent.transform.childCount > 1) {
				BJUtility.ClearChild (iconParent);
				attackPower = 0;
			}
			for (int i = 0; i < attackTeamJ.GetLength (); i++) 
			{
				int memberId = attackTeamJ.Get (i).GetInt();
				if (memberId > 0) {
					attackPower += MemberInfoJ.Get (memberId.ToString ()).Get ("battleCombat").GetInt ();
					GrappleRoundsItemController.Create (iconParent, iconObj, MemberInfoJ.Get (memberId.ToString ()), string.Empty);
				}
			}
			iconParent.GetComponent<UIGrid> ().repositionNow = true;
		}

		public int GetTeamPower()
		{
			return attackPower;
		}

		public JsonValue GetAttackTeamJson()
		{
			return attackTeamJ;
		}
	}
}
