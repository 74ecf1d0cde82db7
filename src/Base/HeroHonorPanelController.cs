/*
 * Lists every honor title from HeroManager's config, one clone of the template per title. Refresh
 * reads the open ids and the worn id once. For each config it shows the lock when the id is not
 * open and the in-use mark when the id equals the worn id. Closing destroys the panel's object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The hero's honor titles: every title of the honor table, marked locked until it is open,
	/// and the worn one marked as in use.
	/// </summary>
	public class HeroHonorPanelController
	{
		private const string GUI_PATH = "HeroHonorPanel";

		private LSharpBehavior mBehavior;
		private GameObject mGrid;
		private GameObject mItemPre;

		public HeroHonorPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mGrid = mBehavior.GetCtrl("honor_grid");
			mItemPre = mBehavior.GetCtrl("honor_item");
			UIEventListener.Get(mBehavior.GetCtrl("honor_close_btn")).onClick = OnClose;
		}

		public static HeroHonorPanelController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			HeroHonorPanelController ctrl = BaseBehavior.GetControllerObj<HeroHonorPanelController>(go);
			ctrl.Refresh();
			return ctrl;
		}

		private void Refresh()
		{
			// The template is hidden before cloning, and each clone is then set active on its own.
			mItemPre.SetActive(false);
			List<int> openIds = HeroManager.GetInstance().GetOpenHonorIds();
			int useId = HeroManager.GetInstance().MUseHonorId;
			foreach (HeroHonorConfig config in HeroManager.GetInstance().GetAllHonorConfig().Values)
			{
				GameObject item = NGUITools.AddChild(mGrid, mItemPre);
				item.SetActive(true);
				item.transform.Find("honor_name_label").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(config.GetNameKey());
				// For example, with open ids 1 and 2 and worn id 2, title 3 shows the lock and
				// title 2 shows the in-use mark.
				item.transform.Find("honor_lock").gameObject.SetActive(!openIds.Contains(config.GetId()));
				item.transform.Find("honor_use").gameObject.SetActive(config.GetId() == useId);
			}
			mGrid.GetComponent<UIGrid>().Reposition();
		}

		private void OnClose(GameObject go)
		{
			// The panel's object is destroyed directly, not ended through a UIComponent.
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
