/*
 * Pops up a text tip that rises and fades and then destroys itself. The constructor reads the
 * timing from the behavior and moves the object onto the top UI layer. Create loads the prefab and
 * calls Init, which sets the text, colour and callback. Init then either plays the animation at
 * once or hands OnPlayAnimation to TipManager so that tips are shown in turn. OnPlayAnimation
 * drives a timeline: it starts the tween, calls the callback, and then signals completion. When
 * the tween sequence finishes, End destroys the object, and OnDestroy kills the sequence if it is
 * still running.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Other;


namespace Base{

/// <summary>
/// 弱引导提示器
/// </summary>
public class WeakTipController {
	private const string WEAK_TIP_NAME = "WeakTipPanel";
	//------------------------
	protected LSharpBehavior behavior_;		
	protected UILabel labelSprite;
	protected UIPanel panel_;
	protected bool isShowImmediately_;
	protected SystemDelegate.GoDelegate callback_;
	/// <summary>
	/// These default values are overwritten by GetFloat in the constructor.
	/// </summary>
	protected float mUpTime = 2f;
	protected float mFadeTime = 0.3f;
	protected Sequence action_;

	public WeakTipController() {
	}

	public WeakTipController(LSharpBehavior behavior) {
		behavior_ = behavior;

		// Subclasses bind the same label name, so this base reference also points at their
		// caption.
		labelSprite = behavior_.GetLabel("weaktip_text_label");

		// 渐隐时间参数
		mUpTime = behavior_.GetFloat("upTime");
		mFadeTime = behavior_.GetFloat("fadeTime");
		// InitStart runs last, after the fields are bound, because it moves the transform that the
		// later tweens read.
		InitStart();

	}

	//static---------------------------
	public static GameObject Create(string content, bool isShowImmediately = true) {
		// The overloads only fill in defaults: white text, no callback, and immediate display
		// unless the caller asks otherwise.
		return Create(content, null, Color.white, isShowImmediately);
	}

	public static GameObject Create(string content, Color colorVal) {
		return Create(content, null, colorVal, true);
	}

	public static GameObject Create(string content, SystemDelegate.GoDelegate callback) {
		return Create(content, callback, Color.white, true);
	}
		
	public static GameObject Create(string content, SystemDelegate.GoDelegate callback, Color colorVal, bool isShowImmediately) {
		GameObject go = AssetBundleLoad.Instance.CreateGameObject(WEAK_TIP_NAME);
		WeakTipController tool = BaseBehavior.GetControllerObj<WeakTipController>(go);
		tool.Init(content, callback, colorVal, isShowImmediately);
		return go;
	}
	//inner methods------------------

	/// <summary>
	/// 开启脚本的初始化
	/// </summary>
	protected void InitStart() {
		// Zeroing the x rotation keeps the tip flat toward the camera. z = -10000 puts it in front
		// of other UI on the top layer.
		Vector3 localEulerAngles = behavior_.transform.localEulerAngles;
		localEulerAngles.x = 0f;
		behavior_.transform.localEulerAngles = localEulerAngles;
		UIManager.GetInstance ().CreateTopLayer (behavior_.transform);
		Vector3 localPosition = behavior_.transform.localPosition;
		localPosition.z = -10000f;
		behavior_.transform.localPosition = localPosition;
	}

	public void Init(string content, SystemDelegate.GoDelegate callback, Color colorVal, bool isShowImmediately) {
		isShowImmediately_ = isShowImmediately;
		callback_ = callback;

		labelSprite.text = content;
		labelSprite.color = colorVal;

		// The panel is made invisible here. The tween alone makes it visible, so a queued tip does
		// not show before its turn.
		panel_ = behavior_.gameObject.GetComponent<UIPanel>();
		panel_.alpha = 0;

		if (!isShowImmediately_) {
			TipManager.GetInstance().OnTip(behavior_.gameObject, OnPlayAnimation);
		} else {
			OnPlayAnimation(null);
		}
	}

	/// <summary>
	/// 弹出提示
	/// </summary>
	protected void StartTip() {

	}

	/// <summary>
	/// The steps run in this order: the tween, then the callback after a 0.5-second step, and then
	/// complete. TipManager passes complete in so that it can continue its queue.
	/// </summary>
	protected void OnPlayAnimation(System.Action complete) {
		TimerLineMgr.Inst.AddLine(new TimerLine()
			.AddFrame(new TimerLineFrame(2, OnPlayAnimationTween))
			.AddFrame(new TimerLineSec(0.5f, OnPlayAnimationCallback))
			.AddFrame(new TimerLineFrame(0, complete)));
		TimerLineMgr.Inst.Tick();
	}

	protected void OnPlayAnimationTween() {
		Vector3 localEulerAngles = behavior_.transform.localEulerAngles;
		localEulerAngles.x = 0f;
		behavior_.transform.localEulerAngles = localEulerAngles;
		panel_.alpha = 1;

		Vector3 originPos = behavior_.transform.localPosition;
		Sequence playAction = new Sequence(
			                      new SequenceParms().OnComplete(
				new TweenDelegate.TweenCallback(End)));
		// The tip rises 175 units over mUpTime and then fades to alpha 0 over mFadeTime. With the
		// defaults that is 2 s plus 0.3 s, after which End runs.
		playAction.Append(HOTween.To(behavior_.transform, mUpTime, new TweenParms().Prop("localPosition", new Vector3(originPos.x, originPos.y + 175f, originPos.z))));
		playAction.Append(HOTween.To(panel_, mFadeTime, new TweenParms().Prop("alpha", 0)));
		playAction.Play();
		// The sequence is kept so that OnDestroy can kill it if the object is destroyed before it
		// finishes.
		action_ = playAction;
	}

	protected void OnPlayAnimationCallback() {
		if (callback_ != null) {
			callback_(behavior_.gameObject);
		}
	}

	/// <summary>
	/// This coroutine follows the same steps as the timeline. In Unity, yielding an int waits a
	/// single frame.
	/// </summary>
	protected IEnumerator PlayAnimation() {
		yield return 2;

		Vector3 localEulerAngles = behavior_.transform.localEulerAngles;
		localEulerAngles.x = 0f;
		behavior_.transform.localEulerAngles = localEulerAngles;

		panel_.alpha = 1;

		Vector3 originPos = behavior_.transform.localPosition;
		Sequence playAction = new Sequence(
			                      new SequenceParms().OnComplete(
				new TweenDelegate.TweenCallback(End)));
		playAction.Append(HOTween.To(behavior_.transform, mUpTime, new TweenParms().Prop("localPosition", new Vector3(originPos.x, originPos.y + 175f, originPos.z))));
		playAction.Append(HOTween.To(panel_, mFadeTime, new TweenParms().Prop("alpha", 0)));
		playAction.Play();
		action_ = playAction;

		yield return new WaitForSeconds(0.5f);

		if (callback_ != null) {
			callback_(behavior_.gameObject);
		}
	}

	public void End() {
		// Destroy takes effect at the end of the frame, so the object is detached first to remove
		// it from its parent at once.
		behavior_.transform.parent = null;
		UnityEngine.Object.Destroy(behavior_.gameObject);
		action_ = null;
	}

	public void OnDestroy() {
		// Killing the sequence stops the tweens from touching a destroyed transform or panel.
		// After End this field is already null.
		if (action_ != null) {
			action_.Kill();
			action_ = null;
		}
	}
}
}
