using UnityEngine;

namespace Base
{
	/// <summary>
	/// The level-up effect of an eidolon showing its new level, on the top layer; it removes itself
	/// after showTime.
	/// </summary>
	public class EidolonLvEffectController
	{
		private const string EIDOLON_LV_EFFECT_NAME = "EidolonLvEffectPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mLevelLabel;

		public EidolonLvEffectController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mLevelLabel = mBehavior.GetLabel("eidolon_lv_label");
		}

		public static GameObject Create(int level)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_LV_EFFECT_NAME);
			EidolonLvEffectController controller = go.GetControllerObj<EidolonLvEffectController>();
			controller.Init(level);
			return go;
		}

		public void Init(int level)
		{
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			mLevelLabel.text = level.ToString();
			Object.Destroy(mBehavior.gameObject, mBehavior.GetFloat("showTime"));
		}
	}
}
