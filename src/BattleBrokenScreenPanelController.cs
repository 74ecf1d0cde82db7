using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// The broken-screen effect of a battle blow: the named picture over the whole screen on the
	/// top layer, removed after showTime.
	/// </summary>
	public class BattleBrokenScreenPanelController
	{
		private const string BROKEN_SCREEN_PANEL_NAME = "BattleBrokenScreenPanel";
		protected LSharpBehavior mBehavior;
		private UITexture mTexture;

		public BattleBrokenScreenPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTexture = mBehavior.GetTexture("broken_screen_texture");
		}

		public static GameObject Create(string name)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(BROKEN_SCREEN_PANEL_NAME);
			BattleBrokenScreenPanelController controller = go.GetControllerObj<BattleBrokenScreenPanelController>();
			controller.Init(name);
			return go;
		}

		public void Init(string name)
		{
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			mTexture.mainTexture = AssetBundleLoad.Instance.LoadObject<Texture>(name, ".png");
			Object.Destroy(mBehavior.gameObject, mBehavior.GetFloat("showTime"));
		}
	}
}
