using Holoville.HOTween;

namespace Base
{
	/// <summary>
	/// Shared part of the tips that stand on the top layer for showTime and then fade out in
	/// fadeTime: shown at once, or waiting their turn in the TipManager, which starts the next tip
	/// once this one is gone.
	/// </summary>
	public class FadeTipController
	{
		protected LSharpBehavior mBehavior;
		private UIPanel mPanel;
		private float mShowTime;
		private float mFadeTime;
		private System.Action mComplete;

		public FadeTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mShowTime = mBehavior.GetFloat("showTime");
			mFadeTime = mBehavior.GetFloat("fadeTime");
		}

		protected void ShowOnTop(bool isShowImmediately)
		{
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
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
			UnityEngine.Object.Destroy(mBehavior.gameObject);
			if (mComplete != null)
			{
				mComplete();
			}
		}
	}
}
