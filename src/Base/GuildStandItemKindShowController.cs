/*
 * Drives one selectable category tab, with selected, unselected and optional disabled sprites and
 * a label. Create clones a template, and Init stores the title key and callback. Clicks are not
 * handled here; they go out through actClickForMgr, so an owner such as GuildStandKindShowMgr
 * decides the new state and calls SetCheck. SetCheck switches the sprites, recolors the label, and
 * fires actChecked when the tab becomes checked. Nothing in this class clears the disabled flag
 * once ShowDisableState has set it.
 */
using UnityEngine;
 
namespace Base
{
	public class GuildStandItemKindShowController
	{
		private LSharpBehavior mBehavior;
		private UISprite mSelectSprite;  
		private UISprite mUnSelectSprite;
		private UILabel mText;
		private UISprite mDisableSprite;	
		private bool mHasTextColor;
		
		private string mTitleKey;
		private bool mIsChecked;
		private bool mIsDisable;
		public SystemDelegate.StringDelegate actChecked;   
		public System.Action<GuildStandItemKindShowController> actClickForMgr;
		public GuildStandItemKindShowController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mSelectSprite = mBehavior.GetSprite("common_categoryitemselected_sprite");
			mUnSelectSprite = mBehavior.GetSprite("common_categoryitemunselected_sprite");
			mText = mBehavior.GetLabel("common_categoryunselecteditem_label");
			mDisableSprite = mBehavior.GetSprite("common_categorydisable_sprite");
		}
		
		public static GuildStandItemKindShowController Create(GameObject parent, GameObject preItem, string titleKey, SystemDelegate.StringDelegate actOnClk, bool isChecked = false, bool hasTextColor = true)
		{
			GameObject item = NGUITools.AddChild(parent, preItem);
        	item.SetActive(true);
			GuildStandItemKindShowController result = BaseBehavior.GetControllerObj<GuildStandItemKindShowController>(item);
			result.Init(titleKey, actOnClk, isChecked, hasTextColor);
        	return result;
		}
		
		private void Init(string titleKey, SystemDelegate.StringDelegate actOnClk, bool isChecked, bool hasTextColor)
		{
			mTitleKey = titleKey;
			actChecked = actOnClk; 
			mHasTextColor = hasTextColor;	
			mIsDisable = false;
			// The disabled sprite is optional in the prefab, so every access checks it for null.
			if(null != mDisableSprite)
			{
				mDisableSprite.gameObject.SetActive(false);
			}
			// Seeded with the opposite state so that SetCheck below gets past its no-change check.
			// It always draws the sprites and label, and fires actChecked at creation when
			// isChecked is true.
			mIsChecked = !isChecked;
			SetCheck(isChecked);
			// The object is named by its title key.
			mBehavior.gameObject.name = mTitleKey;
			UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
		}
		
		private void OnClick(GameObject go)
		{
			if(null != actClickForMgr)
			{
				actClickForMgr(this);
			}
		}
		
		public void SetCheck(bool isCheck = true)
		{
			// While disabled the sprites stay hidden and the state is not stored, but a
			// SetCheck(true) call still fires the checked callback.
			if(mIsDisable)
			{//屏蔽状态时，一旦检测到自身被开启检查状态，则立即触发
				if(isCheck && null != actChecked)
				{
					actChecked(mTitleKey);
				}
				return;
			}
			// A call with the current state returns here, so actChecked fires once per change to
			// checked.
			if(mIsChecked == isCheck)
			{
				return;
			}
			mIsChecked = isCheck;
			mSelectSprite.gameObject.SetActive(isCheck);
			mUnSelectSprite.gameObject.SetActive(!isCheck);
			if(isCheck)
			{
				if(null != actChecked)
				{
					actChecked(mTitleKey);
				}
				// Checked labels use ffffff and unchecked labels use 979378. mHasTextColor is
				// passed along with the color.
				mText.text = GuildCommonFunc.GetColorString(GuildCommonFunc.GetLanguageString(mTitleKey), "ffffff", mHasTextColor);
			}
			else
			{
				mText.text = GuildCommonFunc.GetColorString(GuildCommonFunc.GetLanguageString(mTitleKey), "979378", mHasTextColor);
			}
		}
		
		public bool isCheck
		{
			get
			{
				return mIsChecked;
			}
		}
		
		public string titleKey
		{
			get
			{
				return mTitleKey;
			}
		}
		
		/// <summary>
		/// mIsChecked is left as it was, so isCheck can still report true for a disabled tab.
		/// </summary>
		public void ShowDisableState()
		{
			mSelectSprite.gameObject.SetActive(false);  
			mUnSelectSprite.gameObject.SetActive(false);
			mIsDisable = true;	
			if(null != mDisableSprite)
			{
				mDisableSprite.gameObject.SetActive(true);
			}
		}
		
		public bool enable
		{
			get
			{
				return !mIsDisable;
			}
		}
	}
}
