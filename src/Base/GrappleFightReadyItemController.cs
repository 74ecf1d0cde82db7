/*
 * Builds one opponent member entry on the ready screen: Create clones a template under a parent,
 * activates the clone and fills in its icon and star text.
 */
using UnityEngine;

namespace Base
{
	public class GrappleFightReadyItemController 
	{
		private LSharpBehavior mBehavior;

		private GameObject mItem;
		private UILabel mStarLab;

		public GrappleFightReadyItemController (LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}


		public static GrappleFightReadyItemController Create(GameObject parent, GameObject item, int id, int star, int runesLv)
		{
			GameObject obj = NGUITools.AddChild (parent, item);
			obj.SetActive (true);
			GrappleFightReadyItemController ctrl = BaseBehavior.GetControllerObj<GrappleFightReadyItemController> (obj);
			ctrl.InitModol (id, star, runesLv);
			return ctrl;
		}


		/// <summary>
		/// The icon shows the member id at its runes level. The star label repeats a fixed token
		/// once per star, so 0 stars gives empty text.
		/// </summary>
		private void InitModol(int id, int star, int runesLv)
		{
			mItem = mBehavior.GetCtrl ("icon_sprite");
			mItem.GetComponent<KnapsackIconView>().Refresh (id, runesLv, false);
			mStarLab = mBehavior.GetLabel ("star_lab");
			string str = string.Empty;
			for (int i = 0; i < star; i++) 
			{
				str += "xx|";
			}
			mStarLab.text = str;
		}
	}
}
