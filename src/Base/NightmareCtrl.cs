/*
 * Opens the nightmare panel from its bundle and ends it through its UIComponent when the close
 * button is clicked. Create only instantiates the panel and returns the controller its behavior
 * built.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The nightmare dungeon panel that a couple task leads to.
	/// </summary>
	public class NightmareCtrl
	{
		private const string PATH = "NightmarePanel";

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private GameObject mCloseBtn;

		public NightmareCtrl(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mCloseBtn = mBehavior.GetCtrl("CloseBtn");
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static NightmareCtrl Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			return BaseBehavior.GetControllerObj<NightmareCtrl>(go);
		}

		private void OnClose(GameObject go)
		{
			mRoot.End();
		}
	}
}
