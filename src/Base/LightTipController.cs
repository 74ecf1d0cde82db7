using UnityEngine;
using Holoville.HOTween;

namespace Base
{
	/// <summary>
	/// A short text shown at a point on the top layer that fades out after showTime and is then
	/// destroyed.
	/// </summary>
	public class LightTipController
	{
		private const string LIGHT_TIP_NAME = "LightTipPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mLabel;
		private float mShowTime = 1f;
		private float mFadeTime = 0.3f;

		public LightTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mLabel = mBehavior.GetLabel("light_tip_label");
			mShowTime = mBehavior.GetFloat("showTime");
			mFadeTime = mBehavior.GetFloat("fadeTime");
		}

		/// <summary>
		/// At the centre of the screen, in the view's own font size.
		/// </summary>
		public static GameObject Create(string text)
		{
			return Create(text, Vector3.zero, 0);
		}

		/// <summary>
		/// A fontSize of 0 keeps the view's own.
		/// </summary>
		public static GameObject Create(string text, Vector3 point, int fontSize)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(LIGHT_TIP_NAME);
			LightTipController controller = go.GetControllerObj<LightTipController>();
			controller.Init(text, point, fontSize);
			return go;
		}

		public void Init(string text, Vector3 point, int fontSize)
		{
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			mBehavior.transform.localPosition = point;
			mLabel.text = text;
			if (fontSize > 0)
			{
				mLabel.fontSize = fontSize;
			}
			Sequence fade = new Sequence(new SequenceParms().OnComplete(End));
			fade.Append(HOTween.To(mLabel, mShowTime, new TweenParms()));
			fade.Append(HOTween.To(mLabel, mFadeTime, new TweenParms().Prop("alpha", 0f)));
			fade.Play();
		}

		private void End()
		{
			if (mBehavior != null)
			{
				Object.Destroy(mBehavior.gameObject);
			}
		}
	}
}
