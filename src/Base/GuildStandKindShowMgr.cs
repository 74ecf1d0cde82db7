/*
 * Groups tab controllers by taking over their click callback. In multi mode a click simply toggles
 * the tab. In single mode the manager keeps mCurCheckItem, unchecks the previous tab when another
 * one becomes checked, and ignores clicks on the current tab so it cannot be unchecked.
 */
using UnityEngine;
 
namespace Base
{
	public class GuildStandKindShowMgr
	{
		private bool mOnlyOneCanCheck;// true: 只允许一个可以被勾中;false：允许选中多个
		private GuildStandItemKindShowController mCurCheckItem;
		public GuildStandKindShowMgr(bool isOnlyOneCanCheck = true)
		{
			mOnlyOneCanCheck = isOnlyOneCanCheck;
			
		}
		
		public GuildStandItemKindShowController Add(GuildStandItemKindShowController itemController)
		{
			itemController.actClickForMgr = OnClick;
			if (!mOnlyOneCanCheck)
			{
				return itemController;
			}
			
			// An item added already checked becomes current and unchecks the earlier one, so among
			// items added checked, the last one wins.
			SetSingleCheck(itemController);
			return itemController;
		}
		
		public GuildStandItemKindShowController Add(GameObject parent, GameObject preItem, string titleKey, SystemDelegate.StringDelegate actOnClk, bool isChecked = false, bool hasTextColor = true)
		{
			GuildStandItemKindShowController item = GuildStandItemKindShowController.Create(parent, preItem, titleKey, actOnClk, isChecked, hasTextColor);
			return Add(item);
		}
		
		private void OnClick(GuildStandItemKindShowController itemController)
		{
			if(!mOnlyOneCanCheck)
			{
				itemController.SetCheck(!itemController.isCheck);
				return;
			}
			
			if(itemController.Equals(mCurCheckItem))
			{
				return;
			}
			
			// For a tab that is not current this normally checks it and fires its callback before
			// SetSingleCheck unchecks the old tab.
			itemController.SetCheck(!itemController.isCheck);
			SetSingleCheck(itemController);
		}
		
		private void SetSingleCheck(GuildStandItemKindShowController itemController)
		{
			if(itemController.isCheck && !itemController.Equals(mCurCheckItem))
			{
				if(null != mCurCheckItem)
				{
					mCurCheckItem.SetCheck(false);
				}
				
				mCurCheckItem = itemController;
			}	
		}
		
		public void TriggerCurCheckItemCheckedAction()
		{
			if(null != mCurCheckItem)
			{
				// actChecked is called directly rather than through SetCheck, so it fires even
				// though the state does not change.
				mCurCheckItem.actChecked(mCurCheckItem.titleKey);
			}
		}
	}
}
