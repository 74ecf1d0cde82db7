using System;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// A list of battle-prop rows (name and value) laid out by a grid under the given parent, one
	/// BattlePropItem per prop that has a value, in BattlePropEnum order.
	/// </summary>
	public class BattlePropView
	{
		public enum ViewType
		{
			// Only the unit's own stats, attack to speed; the rate modifiers after them are left out.
			onlyBaseProp,
			// Every stat the unit has, the rate modifiers too.
			allProp,
		}

		public ViewType viewType;

		private GameObject mGameObject;
		private UIGrid mGrid;
		private GameObject mItemPre;
		private List<BattlePropItem> mItems = new List<BattlePropItem>();
		private List<GameObject> mItemObjs = new List<GameObject>();

		public static BattlePropView Create(GameObject parent)
		{
			BattlePropView view = new BattlePropView();
			view.mGameObject = new GameObject("BattlePropView");
			NGUIUtility.SetParentToIdentity(view.mGameObject, parent);
			view.mGrid = view.mGameObject.AddComponent<UIGrid>();
			view.mGrid.arrangement = UIGrid.Arrangement.Vertical;
			return view;
		}

		public void Init(BattleProp prop, GameObject itemPre)
		{
			mItemPre = itemPre;
			Refresh(prop);
		}

		/// <summary>
		/// Rows per column; 0 keeps every row in one column.
		/// </summary>
		public void SetRowLimit(int limit)
		{
			mGrid.maxPerLine = limit;
			mGrid.repositionNow = true;
		}

		public void ResetGrid(Vector2 cellSize)
		{
			mGrid.cellWidth = cellSize.x;
			mGrid.cellHeight = cellSize.y;
			mGrid.Reposition();
		}

		/// <summary>
		/// Reuses the rows already made, adds rows as needed and hides the ones left over.
		/// </summary>
		public void Refresh(BattleProp prop)
		{
			if (prop == null || mItemPre == null)
			{
				return;
			}
			Dictionary<string, string> propMap = prop.GetPropMap();
			int index = 0;
			foreach (BattlePropEnum type in Enum.GetValues(typeof(BattlePropEnum)))
			{
				if (viewType == ViewType.onlyBaseProp && type > BattlePropEnum.speed)
				{
					continue;
				}
				string key = type.ToString();
				if (!propMap.ContainsKey(key))
				{
					continue;
				}
				if (index >= mItems.Count)
				{
					GameObject itemGo = NGUITools.AddChild(mGameObject, mItemPre);
					mItemObjs.Add(itemGo);
					mItems.Add(BaseBehavior.GetControllerObj<BattlePropItem>(itemGo));
				}
				mItems[index].Refresh(key, BattleExtraProp.JudgeRate(propMap[key], key));
				mItemObjs[index].SetActive(true);
				index++;
			}
			for (int i = index; i < mItems.Count; i++)
			{
				mItemObjs[i].SetActive(false);
			}
			mGrid.Reposition();
		}
	}
}
