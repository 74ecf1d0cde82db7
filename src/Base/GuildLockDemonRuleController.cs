/*
 * Shows the lock-demon rule dialog, titled from guild_title_rule, which closes only through its
 * confirm button.
 */
using Base;
using UnityEngine;

namespace Base
{
	public class GuildLockDemonRuleController {
		private const string GUI_PATH = "GuildLocDemonRulePanel";
		
		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private BaseStandWindowUiController mUiController;
		private GuildStandConfirmBtnController mConfirmController;
		
		public GuildLockDemonRuleController(LSharpBehavior behavior) {
			mBehavior = behavior;
			
			mRoot = mBehavior.gameObject.GetComponent<UIComponent> ();
			mUiController = new BaseStandWindowUiController(mBehavior, 
			                                                GuildLanguageString.GetInstance().guild_title_rule, 
			                                                null);
			// The standard close button is hidden, so the confirm handler wired below is the only
			// path to mRoot.End.
			mUiController.SetCloseBtnState(false);
			mConfirmController = new GuildStandConfirmBtnController(mBehavior, 
			                                                        "dialog_button_enter", 
			                                                        null, string.Empty);
			mConfirmController.actConfirmDown = OnClose;
			Init();
		}
		
		public static GuildLockDemonRuleController Create() {
			GameObject source = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			return BaseBehavior.GetControllerObj<GuildLockDemonRuleController>(source);
		}
		
		/// <summary>
		/// Start and Init are empty; all setup happens in the constructor.
		/// </summary>
		public void Start() {
		}
		
		private void Init() {
		}
		
		private void OnClose() {
			mRoot.End();
		}
	}
}
