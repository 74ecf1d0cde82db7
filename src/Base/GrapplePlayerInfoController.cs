using UnityEngine;

namespace Base
{
	/// <summary>
	/// Loads the player info panel. Init does not fill anything in yet.
	/// </summary>
	public class GrapplePlayerInfoController
	{
		const string GUI_PATH = "GrapplePlayerInfoPanel";
		private LSharpBehavior mBehavior;
		public GrapplePlayerInfoController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}


		public static GrapplePlayerInfoController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject (GUI_PATH);
			GrapplePlayerInfoController ctrl = BaseBehavior.GetControllerObj<GrapplePlayerInfoController> (go);
			ctrl.Init ();
			return ctrl;
		}
		private void Init()
		{
		}
	}
}
