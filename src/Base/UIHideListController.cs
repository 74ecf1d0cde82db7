/*
 * Controls a collapsible list panel whose rows come from a UIMultiEndlessList built on
 * "common_standitem" with the given row count and filled later through Init. The panel starts
 * shown. A click on the hide button or on the gray background flips the state, shows or hides the
 * background, plays the position tween forward to show or in reverse to hide, and turns the arrow.
 */
using UnityEngine;
 
namespace Base
{
	public class UIHideListController
	{
		private LSharpBehavior mBehavior;
		private UILabel mName;
		private GameObject mHideBtn;
		private GameObject mBigGrayBgBtn;
		private GameObject mHideListObj;
		private GameObject mArrowFlag;
		private TweenPosition mTweenPos;
		
		private UIMultiEndlessList mMultiEndless;
		private bool mIsShow;
		public UIHideListController(LSharpBehavior behavior, string nameKey, int rowCount = 1)
		{
			mBehavior = behavior;
			mMultiEndless = new UIMultiEndlessList(mBehavior, rowCount, "common_standitem");
			mName = mBehavior.GetLabel("common_hidedesc_label");
			mName.text = GuildCommonFunc.GetLanguageString(nameKey);
			mHideBtn = mBehavior.GetCtrl("common_hide_btn");
			mBigGrayBgBtn = mBehavior.GetCtrl("common_graybigbg_sprite");
			mHideListObj = mBehavior.GetCtrl("common_hidelist_go");
			mTweenPos = mHideListObj.GetComponent<TweenPosition>();
			mArrowFlag = mBehavior.GetCtrl("common_hideinout_sprite");
			// Starts as shown, so the first click hides the panel and plays the tween in reverse.
			mIsShow = true;
			UIEventListener.Get(mHideBtn).onClick = OnHideBtnClick;
			UIEventListener.Get(mBigGrayBgBtn).onClick = OnHideBtnClick;
		}
		
		public void Init(SystemDelegate.InitItemDelegate onInitItem, int totalCount, GameObject preBuildObj)
		{
			mMultiEndless.Init(onInitItem, totalCount, preBuildObj);
		}
		
		public GameObject gameObject
		{
			get
			{
				return mHideListObj;
			}
		}
		
		private void OnHideBtnClick(GameObject go)
		{
			mIsShow = !mIsShow;
			mBigGrayBgBtn.SetActive(mIsShow);
			if(mIsShow)
			{
				mTweenPos.PlayForward();
			}
			else
			{
				mTweenPos.PlayReverse();
			}
			// A half turn on each toggle, so two clicks bring the arrow back to its starting
			// angle.
			mArrowFlag.transform.Rotate(0, 0, 180);
		}
	}
}
