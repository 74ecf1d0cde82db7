/*
 * Shows a floating "+N" tip with an optional caption on top of the shared WeakTipController
 * animation. The constructor binds the labels, fills the fixed value title and keeps the panel
 * invisible. Create instantiates the prefab and hands the values to Init, which fills the labels
 * and then either plays the rise-and-fade at once or queues it with TipManager.
 */
using UnityEngine;

namespace Base{
public class WeakDragonTrainTipController : WeakTipController {
	private const string WEAK_TIP_NAME = "WeakDragonTrainTipPanel";
	//------------------------
	private UILabel mDsLabel;	//武功值文本
	private UILabel numLabel ; 
	private UILabel textLabel ; 

	private LSharpBehavior mBehavior;

	public WeakDragonTrainTipController(LSharpBehavior behavior) : base(behavior) {
		mBehavior = behavior;

		mDsLabel = mBehavior.GetLabel("weaktip_ds_label");
		// The title label gets a fixed localized text and does not depend on the values passed to
		// Init.
		mDsLabel.text = LanguageManager.GetInstance().GetText("dragon_train_value");

		numLabel = mBehavior.GetLabel ("weaktip_num_label") ; 
		textLabel = mBehavior.GetLabel ("weaktip_text_label") ; 

		panel_ = behavior_.gameObject.GetComponent<UIPanel>();
		// The panel stays at alpha 0 until OnPlayAnimationTween sets it to 1, so nothing shows
		// while the tip waits in the TipManager queue.
		panel_.alpha = 0;
	}
		
	//static---------------------------
	public static GameObject Create(int num, string content, bool isShowImmediately = true) {
		GameObject go = AssetBundleLoad.Instance.CreateGameObject(WEAK_TIP_NAME);
		WeakDragonTrainTipController tool = BaseBehavior.GetControllerObj<WeakDragonTrainTipController>(go);
		tool.Init(num, content, isShowImmediately);
		return go;
	}
	//inner methods------------------
	public void Init(int num, string content, bool isShowImmediately) {
		// For num = 5 the label reads "+5".
		numLabel.text = "+" + num.ToString ();
		textLabel.text = content;
		// A caption equal to the crit label formatted with 1 is hidden, so only the "+N" number
		// shows.
		if (content == string.Format (LanguageManager.GetInstance ().GetText ("buy_coin_crit_label"), 1)) {
			textLabel.gameObject.SetActive (false);
		}
		if (!isShowImmediately) {
			TipManager.GetInstance().OnTip(behavior_.gameObject, OnPlayAnimation);
		} else {
			OnPlayAnimation(null);
		}
	}

}
}
