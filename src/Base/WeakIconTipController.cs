/*
 * Shows a floating item tip with an icon, a "+N" count and a caption, using the animation of
 * WeakTipController. The constructor binds the sprite and labels and keeps the panel invisible.
 * Create instantiates the prefab and passes the values to Init. Init fills the widgets and then
 * either plays the rise-and-fade at once or hands it to TipManager to run later.
 */
using UnityEngine;

namespace Base{
/// <summary>
/// 物品提示器
/// </summary>
public class WeakIconTipController : WeakTipController {
	private const string WEAK_TIP_NAME = "WeakIconTipPanel";
	//------------------------
	private UISprite iconSprite;	//icon
	private UILabel numLabel ; 
	private UILabel textLabel ; 

	private LSharpBehavior mBehavior;

	public WeakIconTipController(LSharpBehavior behavior) : base(behavior) {
		mBehavior = behavior;

		iconSprite = mBehavior.GetSprite ("weaktip_icon_sprite");
		numLabel = mBehavior.GetLabel ("weaktip_num_label") ; 
		textLabel = mBehavior.GetLabel ("weaktip_text_label") ; 

		panel_ = behavior_.gameObject.GetComponent<UIPanel>();
		// The panel stays at alpha 0 until the animation makes it visible, which covers the time
		// the tip waits in the TipManager queue.
		panel_.alpha = 0;
	}

	//static---------------------------
	public static GameObject Create(int iconId, int num, string content, bool isShowImmediately = true) {
		GameObject go = AssetBundleLoad.Instance.CreateGameObject(WEAK_TIP_NAME);
		WeakIconTipController tool = BaseBehavior.GetControllerObj<WeakIconTipController>(go);
		tool.Init(iconId, num, content, isShowImmediately);
		return go;
	}
	//inner methods------------------
	public void Init(int iconId, int num, string content, bool isShowImmediately) {
		// The sprite name is the icon id written in decimal, so iconId 1005 selects the sprite
		// named "1005" in the widget's atlas.
		iconSprite.spriteName = ("" + iconId);
		numLabel.text = "+" + num.ToString ();
		textLabel.text = content;
		// A caption equal to the crit label formatted with 1 is hidden, and only the icon and the
		// count show.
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
