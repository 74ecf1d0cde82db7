using UnityEngine;

namespace Base
{
	/// <summary>
	/// The effect played on an eidolon's step (attendant) slot, under that slot; it removes itself
	/// after showTime.
	/// </summary>
	public class EidolonStepEffectController
	{
		private const string EIDOLON_STEP_EFFECT_NAME = "EidolonStepEffect";
		protected LSharpBehavior mBehavior;

		public EidolonStepEffectController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}

		public static GameObject Create(GameObject parent)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_STEP_EFFECT_NAME);
			EidolonStepEffectController controller = go.GetControllerObj<EidolonStepEffectController>();
			controller.Init(parent);
			return go;
		}

		public void Init(GameObject parent)
		{
			NGUIUtility.SetParentToIdentity(mBehavior.gameObject, parent);
			Object.Destroy(mBehavior.gameObject, mBehavior.GetFloat("showTime"));
		}
	}
}
