using UnityEngine;

namespace Base
{
	/// <summary>
	/// Tip of the experience an eidolon gained: its name and "+exp", fading out after showTime.
	/// Not shown immediately, it waits its turn in the TipManager.
	/// </summary>
	public class EidolonExpTipController : FadeTipController
	{
		private const string EIDOLON_EXP_TIP_NAME = "EidolonExpTipPanel";
		private UILabel mNameLabel;
		private UILabel mExpLabel;

		public EidolonExpTipController(LSharpBehavior behavior) : base(behavior)
		{
			mNameLabel = mBehavior.GetLabel("eidolon_exp_name_label");
			mExpLabel = mBehavior.GetLabel("eidolon_exp_val_label");
		}

		public static GameObject Create(int expVal, int eidolonId, bool isShowImmediately)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_EXP_TIP_NAME);
			EidolonExpTipController controller = go.GetControllerObj<EidolonExpTipController>();
			controller.Init(expVal, eidolonId, isShowImmediately);
			return go;
		}

		public void Init(int expVal, int eidolonId, bool isShowImmediately)
		{
			EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(eidolonId);
			mNameLabel.text = config != null ? config.GetName() : string.Empty;
			mExpLabel.text = "+" + expVal;
			ShowOnTop(isShowImmediately);
		}
	}
}
