using System.Collections;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Shows which round of a grapple fight comes next, then enters that round's battle scene.
	/// </summary>
	public class GrappleRoundsController
	{
		private const string PANEL_NAME = "GrappleRoundsPanel";

		private LSharpBehavior mBehavior;
		private UILabel mRoundLab;
		private HTScene mScene;

		public GrappleRoundsController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoundLab = mBehavior.GetLabel("round_lab");
		}

		public static GrappleRoundsController Create(HTScene scene, int round)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GrappleRoundsController ctrl = go.GetControllerObj<GrappleRoundsController>();
			ctrl.mScene = scene;
			ctrl.mRoundLab.text = round.ToString();
			ctrl.mBehavior.StartCoroutine(ctrl.EnterBattle());
			return ctrl;
		}

		/// <summary>
		/// The round is shown for showTime seconds.
		/// </summary>
		private IEnumerator EnterBattle()
		{
			yield return new WaitForSeconds(mBehavior.GetFloat("showTime"));
			mBehavior.GetComponent<UIComponent>().End();
			HTSceneManager.GetInstance().LoadScene(mScene);
		}
	}
}
