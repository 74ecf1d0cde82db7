/*
 * Looks up a scroll view and a grid by names built from "guild_standitem", an optional subName and
 * a suffix. This lets one prefab hold several pairs; for example, subName "2" gives
 * "guild_standitem2_grid".
 */
using UnityEngine;
 
namespace Base
{
	public class GuildStandScrollViewController
	{
		private LSharpBehavior mBehavior;
		private UIScrollView mScrollView;
		private UIGrid mGrid;
		public GuildStandScrollViewController(LSharpBehavior behavior, string subName = "")
		{
			mBehavior = behavior;
			mScrollView = mBehavior.GetCtrl("guild_standitem" + subName + "_scrollview").GetComponent<UIScrollView>();
			mGrid = mBehavior.GetGrid("guild_standitem" + subName + "_grid");
		}
		
		public void Reposition()
		{
			grid.Reposition();
		}
		
		public UIGrid grid
		{
			get
			{
				return mGrid;
			}
		}
		
		public UIScrollView scrollView
		{
			get
			{
				return mScrollView;
			}
		}
	}
}
