/*
 * Shows dialogue lines one at a time, with a role portrait and text on the left or right. Create
 * instantiates the prefab under the UI anchor. BindUI wires the full-screen mask to the continue
 * handler and the skip button to the skip handler. InitBattlePlot stores the lines and shows the
 * first one. Each mask click shows the next line. After the last line, the skip callback runs, or
 * the panel is destroyed if there is none. A continue callback set through AddCallBack takes over
 * the mask click in place of stepping through the lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情UI控制器，可以放在主界面显示，也可以放在任意对话界面显示
/// </summary>
public class PlotDialogController {
	
	public const string GUI_PATH = "PlotDialogPanel";

	protected LSharpBehavior mBehavior;
	protected GameObject mGameObject;

	protected GameObject mMaskObj;
	protected GameObject mSkipObj;
	protected UISprite mLeftRole;
	protected UILabel mLeftContent;
	protected UISprite mRightRole;
	protected UILabel mRightContent;

	//主线对话数据
	protected List<StoryDialogConfig> mAllStoryDialogs;
	/// <summary>
	/// After InitBattlePlot this holds the index of the next line to show, because of the
	/// post-increment.
	/// </summary>
	protected int mCurrentIndex;
	//点击后续回调
	private UIEventListener.VoidDelegate mContinueCallback;
	//点击跳过回调
	private UIEventListener.VoidDelegate mSkipCallBack;
	

	public PlotDialogController(LSharpBehavior behavior) {
		mBehavior = behavior;
		mGameObject = mBehavior.gameObject;
		BindUI();
	}

	public static PlotDialogController Create() {
		GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
		NGUIUtility.SetParent(go, UIManager.GetInstance().GetUIAnchor());
		return BaseBehavior.GetControllerObj<PlotDialogController>(go);
	}

	protected void BindUI() {
		mMaskObj = mBehavior.GetCtrl("texture");
		mLeftRole = mBehavior.GetSprite("left_role");
		mRightRole = mBehavior.GetSprite("right_role");
		mLeftContent = mBehavior.GetLabel("left_text");
		mRightContent = mBehavior.GetLabel("right_text");

		mSkipObj = mBehavior.GetCtrl("skip_btn");
		mSkipObj.SetActive(false);

		UIEventListener.Get(mMaskObj).onClick = OnClickContinue;
		UIEventListener.Get(mSkipObj).onClick = OnClickSkip;

		// Show mode 0 hides both portraits, so the panel starts empty.
		Refresh(0, string.Empty, string.Empty);
	}

	public void SetCanSkip(bool canSkip, UIEventListener.VoidDelegate callback = null) {
		mSkipObj.SetActive(canSkip);
		// Passing no callback clears any skip callback set earlier.
		mSkipCallBack = callback;
	}

	public void Refresh(int showMode, string content, string roleImage) {
		mLeftRole.gameObject.SetActive(showMode == 1);
		mRightRole.gameObject.SetActive(showMode == 2);
		// Any mode other than 1 (left) or 2 (right) leaves both sides hidden and does not change
		// the text.
		if (showMode != 1 && showMode != 2) {
			return;
		}

		UISprite showRole = null;
		UILabel showLabel = null;
		if (showMode == 1) {
			showRole = mLeftRole;
			showLabel = mLeftContent;
		} else {
			showRole = mRightRole;
			showLabel = mRightContent;
		}
		showLabel.text = content;
		// If the atlas has no sprite with that name, including an empty name, the portrait falls
		// back to "renwu".
		if (showRole.atlas.GetSprite(roleImage) != null) {
			showRole.spriteName = roleImage;
		} else {
			showRole.spriteName = "renwu";
		}
	}
	/// <summary>
	/// 增加对话框回调方法
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <param name="inType">In type.</param>
	public void AddCallBack(UIEventListener.VoidDelegate callback, int inType=0) {
		// inType 0 sets the continue callback and 1 sets the skip callback. Any other value sets
		// the continue callback and clears the skip callback.
		if(inType==0)
			mContinueCallback = callback;
		else if (inType==1)
			mSkipCallBack = callback;
		else
		{
			mContinueCallback = callback;
			mSkipCallBack = null;
		}
	}
	/// <summary>
	/// 移除对话框回调方法
	/// </summary>
	/// <param name="inType">In type.</param>
	public void RemoveCallBack(int inType=0) {
		if(inType==0)
			mContinueCallback = null;
		else if (inType==1)
			mSkipCallBack = null;
		else
		{
			mContinueCallback = null;
			mSkipCallBack = null;
		}
	}

	public void SetActive(bool active) {
		mGameObject.SetActive(active);
	}
	public bool IsActive() {
		return mGameObject.activeSelf;
	}
	public void Destroy() {
		// The panel is removed at once, and this controller must not be used after that.
		mBehavior.DestroyImmediate(mGameObject);
	}
	//初始化主线对话数据
	public void InitBattlePlot(List<StoryDialogConfig> plotData, bool inCanSkip = true) {
		mAllStoryDialogs = plotData;
		if (mAllStoryDialogs != null && mAllStoryDialogs.Count > 0) {
			mCurrentIndex = 0;
			Refresh(mCurrentIndex++);
		}
		// This also clears the skip callback, so callers set it again afterward.
		SetCanSkip(inCanSkip);
	}
	//刷新当前对话
	protected bool Refresh(int index){
		bool result = false;
		// An index past the end returns false, and that is how OnClickContinue detects that the
		// dialogue is finished.
		if (mAllStoryDialogs != null && mAllStoryDialogs.Count > index) {
			StoryDialogConfig config = mAllStoryDialogs[index];
			Refresh(config.GetDialogPosition(), config.GetDialogContent(), config.GetDialogImage());
			result = true;
		}
		return result;
	}

	protected void OnClickContinue(GameObject o) {
		if (mContinueCallback != null) {
			mContinueCallback(o);
		} else {
			if (!Refresh(mCurrentIndex++)) {
				//所有对话结束
				if (mSkipCallBack != null) {
					mSkipCallBack(o);
				} else {
					Destroy();
				}
			}
		}
	}

	protected void OnClickSkip(GameObject o) {
		// The mask and the skip button are separate objects. A hidden skip button ignores clicks.
		if (!mSkipObj.activeSelf) {
			return;
		}
		
		if (mSkipCallBack != null) {
			mSkipCallBack(o);
		} else {
			Destroy();
		}
	}

	protected void Test() {
		InitBattlePlot(GetTestData(), false);
	}

	//测试数据
	public static List<StoryDialogConfig> GetTestData() {
		string[] dialogs = new string[] { "万恶的CTD，你再也嚣张不了多久了，今天代表月亮消灭你", "那好，你过来呀，我咬死你" };
		List<StoryDialogConfig> list = new List<StoryDialogConfig>();
		// Builds ten lines that alternate sides. Even i uses position 1 and the first string, odd
		// i uses position 2 and the second. The empty image falls back to the default portrait.
		for (int i = 0; i < 10; i++) {
			JsonValue v = JsonValue.Object();
			v.Add("id", i); //主线刷数据用id
			int p = i % 2 == 0 ? 1 : 2;
			string c = dialogs[p - 1];
			v.Add("content", c);
			v.Add("image", string.Empty); //魔方刷数据用image
			v.Add("position", p);
			StoryDialogConfig s = new StoryDialogConfig(v);
			list.Add(s);
		}
		return list;
	}
}
