/*
 * Shows one property-change label and animates it away. Create instantiates the prefab and takes
 * its controller, then Init places the object, sets text and colour, and runs a HOTween sequence
 * that moves it up, then fades its panel, then destroys it.
 */
using UnityEngine;
using Holoville.HOTween;

namespace Base
{
	/// <summary>
	/// A hero property change ("attack +10"), green when it rises and red when it falls, rising 100
	/// units over upTime and then fading out. It sits under the given parent, or on the top layer.
	/// </summary>
	public class HeroPropWeakTipController
	{
		private const string HERO_PROP_TIP_NAME = "HeroPropWeakTipPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mLabel;
		private UIPanel mPanel;
		/// <summary>
		/// These defaults are replaced in the constructor by the behavior's upTime and fadeTime
		/// values.
		/// </summary>
		private float mUpTime = 1f;
		private float mFadeTime = 0.3f;

		public HeroPropWeakTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mLabel = mBehavior.GetLabel("hero_prop_tip_label");
			mUpTime = mBehavior.GetFloat("upTime");
			mFadeTime = mBehavior.GetFloat("fadeTime");
		}

		public static GameObject Create(string content, Transform parentTh, bool isIncrease)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(HERO_PROP_TIP_NAME);
			HeroPropWeakTipController controller = go.GetControllerObj<HeroPropWeakTipController>();
			controller.Init(content, parentTh, isIncrease);
			return go;
		}

		public void Init(string content, Transform parentTh, bool isIncrease)
		{
			if (parentTh != null)
			{
				NGUIUtility.SetParentToIdentity(mBehavior.gameObject, parentTh.gameObject);
			}
			else
			{
				UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			}
			mLabel.text = content;
			mLabel.color = isIncrease ? Color.green : Color.red;
			mPanel = mBehavior.gameObject.GetComponent<UIPanel>();
			// Read after reparenting, so the 100-unit rise is in the new parent's local space: y
			// 20 ends at 120.
			Vector3 pos = mBehavior.transform.localPosition;
			Sequence play = new Sequence(new SequenceParms().OnComplete(End));
			play.Append(HOTween.To(mBehavior.transform, mUpTime, new TweenParms().Prop("localPosition", new Vector3(pos.x, pos.y + 100f, pos.z))));
			play.Append(HOTween.To(mPanel, mFadeTime, new TweenParms().Prop("alpha", 0f)));
			play.Play();
		}

		/// <summary>
		/// Runs when the sequence completes, after upTime plus fadeTime, so the object returned by
		/// Create is gone by then.
		/// </summary>
		private void End()
		{
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
