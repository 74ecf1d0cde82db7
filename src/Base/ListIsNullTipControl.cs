/*
 * Puts a tip label, and optionally an icon, under a given parent to cover an empty list. Create
 * instantiates the prefab as a child of the parent, sets the text and the icon's visibility, and
 * shows it. ShowTip and HintTip then toggle the same object without destroying it.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The hint shown over an empty list, e.g. "nothing to reborn", with an optional picture.
	/// </summary>
	public class ListIsNullTipControl
	{
		private const string PATH = "ListIsNullTip";

		private LSharpBehavior mBehavior;
		private UILabel mTipLabel;
		private GameObject mIconObj;

		public ListIsNullTipControl(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTipLabel = mBehavior.GetLabel("tip_label");
			mIconObj = mBehavior.GetCtrl("tip_icon");
		}

		public static ListIsNullTipControl Create(string text, GameObject parent, bool showIcon = false)
		{
			GameObject prefab = AssetBundleLoad.Instance.LoadObject<GameObject>(PATH, ".prefab");
			GameObject go = NGUITools.AddChild(parent, prefab);
			ListIsNullTipControl ctrl = BaseBehavior.GetControllerObj<ListIsNullTipControl>(go);
			ctrl.mTipLabel.text = text;
			ctrl.mIconObj.SetActive(showIcon);
			ctrl.ShowTip();
			return ctrl;
		}

		public void ShowTip()
		{
			mBehavior.gameObject.SetActive(true);
		}

		/// <summary>
		/// Only deactivates the tip, which stays under its parent for a later ShowTip.
		/// </summary>
		public void HintTip()
		{
			mBehavior.gameObject.SetActive(false);
		}
	}
}
