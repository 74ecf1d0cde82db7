using UnityEngine;
using Holoville.HOTween;

namespace Base
{
	/// <summary>
	/// Tip of an item gained or spent: its name and count ("+n", or "-n" in red when a cost),
	/// fading out after showTime. Not shown immediately, it waits its turn in the TipManager.
	/// </summary>
	public class KnapsackTipController
	{
		private const string KNAPSACK_TIP_NAME = "KnapsackTipPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mNameLabel;
		private UILabel mNumLabel;
		private UIPanel mPanel;
		private float mShowTime = 1f;
		private float mFadeTime = 0.3f;
		private System.Action mComplete;

		public KnapsackTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("knapsack_tip_name_label");
			mNumLabel = mBehavior.GetLabel("knapsack_tip_num_label");
			mShowTime = mBehavior.GetFloat("showTime");
			mFadeTime = mBehavior.GetFloat("fadeTime");
		}

		public static GameObject Create(KnapsackItem item, bool isCost, bool isShowImmediately)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(KNAPSACK_TIP_NAME);
			KnapsackTipController controller = go.GetControllerObj<KnapsackTipController>();
			controller.Init(item, isCost, isShowImmediately);
			return go;
		}

		public void Init(KnapsackItem item, bool isCost, bool isShowImmediately)
		{
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			mNameLabel.text = GlobalConfig.GetKnapsackName(item.GetItemType());
			mNumLabel.text = (isCost ? "-" : "+") + item.GetNum();
			mNumLabel.color = isCost ? Color.red : Color.green;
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

		/// <summary>
		/// complete lets the TipManager start the next tip once this one is gone.
		/// </summary>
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
