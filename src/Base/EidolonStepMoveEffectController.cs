/*
 * Moves an instantiated effect from one transform's position to another's with a HOTween position
 * tween, and destroys the effect when the tween completes. Create instantiates the effect and
 * calls Init, which places it and starts the tween.
 */
using UnityEngine;
using Holoville.HOTween;

namespace Base
{
	/// <summary>
	/// An effect flying from one object to another over moveTime, removed when it arrives.
	/// </summary>
	public class EidolonStepMoveEffectController
	{
		private const string EIDOLON_STEP_MOVE_EFFECT_NAME = "EidolonStepMoveEffect";
		protected LSharpBehavior mBehavior;

		public EidolonStepMoveEffectController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}

		public static GameObject Create(Transform from, Transform to)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_STEP_MOVE_EFFECT_NAME);
			EidolonStepMoveEffectController controller = go.GetControllerObj<EidolonStepMoveEffectController>();
			controller.Init(from, to);
			return go;
		}

		public void Init(Transform from, Transform to)
		{
			// The effect is parented beside the source with worldPositionStays false, then placed
			// at the source's world position, so both tween endpoints are world positions; the
			// duration is the behaviour's "moveTime" float.
			mBehavior.transform.SetParent(from.parent, false);
			mBehavior.transform.position = from.position;
			HOTween.To(mBehavior.transform, mBehavior.GetFloat("moveTime"),
				new TweenParms().Prop("position", to.position).OnComplete(End));
		}

		private void End()
		{
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
