using UnityEngine;
using Holoville.HOTween;

namespace Base
{
	/// <summary>
	/// Tip of the experience an eidolon gained: its name and "+exp", fading out after showTime.
	/// Not shown immediately, it waits its turn in the TipManager.
	/// </summary>
	public class EidolonExpTipController
	{
		private const string EIDOLON_EXP_TIP_NAME = "EidolonExpTipPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mNameLabel;
		private UILabel mExpLabel;
		private UIPanel mPanel;
		private float mShowTime = 1f;
		private float mFadeTime = 0.3f;
		private System.Action mComplete;

		public EidolonExpTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("eidolon_exp_name_label");
			mExpLabel = mBehavior.GetLabel("eidolon_exp_val_label");
			mShowTime = mBehavior.GetFloat("showTime");
			mFadeTime = mBehavior.GetFloat("fadeTime");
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
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(eidolonId);
			mNameLabel.text = config != null ? config.GetName() : string.Empty;
			mExpLabel.text = "+" + expVal;
			mPanel = mBehavior.gameObject.GetComponent<UIPanel>();
			mPanel.alpha = 0f;
			if (isShowImmediately)
			{
				Show(null);
			}
			else
			{
				TipManager.GetInstance().OnTip(mBehavior.gameObject, Show);
			}
		}

		private void Show(System.Action complete)
		{
			mComplete = complete;
			mBehavior.gameObject.SetActive(true);
			mPanel.alpha = 1f;
			Sequence fade = new Sequence(new SequenceParms().OnComplete(End));
			fade.Append(HOTween.To(mPanel, mShowTime, new TweenParms()));
			fade.Append(HOTween.To(mPanel, mFadeTime, new TweenParms().Prop("alpha", 0f)));
			fade.Play();
		}

		private void End()
		{
			Object.Destroy(mBehavior.gameObject);
			if (mComplete != null)
			{
				mComplete();
			}
		}
	}
}
