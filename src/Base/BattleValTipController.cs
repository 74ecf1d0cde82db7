using UnityEngine;
using Holoville.HOTween;

namespace Base
{
	/// <summary>
	/// The battle value after a change and the difference ("+120" green, "-40" red), shown on the
	/// top layer for showTime and then faded out.
	/// </summary>
	public class BattleValTipController
	{
		private const string BATTLE_VAL_TIP_NAME = "BattleValTipPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mValLabel;
		private UILabel mChangeLabel;
		private UIPanel mPanel;
		private float mShowTime = 1.5f;
		private float mFadeTime = 0.3f;

		public BattleValTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mValLabel = mBehavior.GetLabel("battle_val_label");
			mChangeLabel = mBehavior.GetLabel("battle_val_change_label");
			mShowTime = mBehavior.GetFloat("showTime");
			mFadeTime = mBehavior.GetFloat("fadeTime");
		}

		public static GameObject Create(int oldVal, int newVal)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(BATTLE_VAL_TIP_NAME);
			BattleValTipController controller = go.GetControllerObj<BattleValTipController>();
			controller.Init(oldVal, newVal);
			return go;
		}

		public void Init(int oldVal, int newVal)
		{
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			int change = newVal - oldVal;
			mValLabel.text = newVal.ToString();
			mChangeLabel.text = (change >= 0 ? "+" : string.Empty) + change;
			mChangeLabel.color = change >= 0 ? Color.green : Color.red;
			mPanel = mBehavior.gameObject.GetComponent<UIPanel>();
			Sequence fade = new Sequence(new SequenceParms().OnComplete(End));
			fade.Append(HOTween.To(mPanel, mShowTime, new TweenParms()));
			fade.Append(HOTween.To(mPanel, mFadeTime, new TweenParms().Prop("alpha", 0f)));
			fade.Play();
		}

		private void End()
		{
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
