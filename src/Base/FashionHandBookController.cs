/*
 * Fills a table with one section per costume group. Each section clones a hidden template, is
 * titled by the group's key, and gets one icon per costume id, white when FashionManager has info
 * for that costume and grey otherwise. Create only instantiates and names the panel, so Refresh
 * must be called to build the content. Refresh clears earlier sections first, so it can run again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The costume handbook: every costume group with its costumes, the owned ones lit.
	/// </summary>
	public class FashionHandBookController
	{
		private const string PATH = "FashionHandBookPanel";

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UITable mTable;
		private GameObject mPreGroup;
		private GameObject mCloseBtn;

		public FashionHandBookController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mTable = mBehavior.GetTabel("group_table");
			mPreGroup = mBehavior.GetCtrl("group_item");
			mCloseBtn = mBehavior.GetCtrl("CloseBtn");
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		/// <summary>
		/// The panel keeps the name FashionHandBookPanel, by which the costume panel finds it.
		/// </summary>
		public static FashionHandBookController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			go.name = PATH;
			return BaseBehavior.GetControllerObj<FashionHandBookController>(go);
		}

		public void Refresh()
		{
			// The template stays hidden; each clone is activated on its own.
			mPreGroup.SetActive(false);
			NGUIUtility.ClearChildren(mTable.gameObject);
			foreach (KeyValuePair<int, FashionGroupConfig> kv in FashionManager.GetInstance().GetGruopMap())
			{
				GameObject group = NGUITools.AddChild(mTable.gameObject, mPreGroup);
				group.SetActive(true);
				// The title key is "fashion_group_" plus the group id, so group 4 reads
				// "fashion_group_4".
				group.transform.Find("title").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("fashion_group_" + kv.Key);
				GameObject grid = group.transform.Find("grid").gameObject;
				foreach (int id in kv.Value.fashionIds)
				{
					KnapsackIconView icon = KnapsackManager.GetInstance().CreateIconBgView(id, grid, true, false);
					// Costumes not owned are shown greyed.
					icon.icon_.color = FashionManager.GetInstance().GetFashionInfo(id) != null ? Color.white : Color.grey;
				}
				// The grid and the table are only flagged here; NGUI lays them out on their next
				// update, after all children exist.
				grid.GetComponent<UIGrid>().repositionNow = true;
			}
			mTable.repositionNow = true;
		}

		private void OnClose(GameObject go)
		{
			mRoot.End();
		}
	}
}
