using UnityEngine;

namespace Base
{
	/// <summary>
	/// The detail panel of an eidolon, or of the hero: name, level, star and battle value, closed by
	/// its button. With isTransition it opens with its scale tween.
	/// </summary>
	public class EidolonInfoController
	{
		private const string EIDOLON_INFO_NAME = "base_eidolon_info_panel";
		protected LSharpBehavior mBehavior;
		private UILabel mNameLabel;
		private UILabel mLevelLabel;
		private UILabel mStarLabel;
		private UILabel mBattleValLabel;
		private SystemDelegate.VoidDelegate mCloseDel;

		public EidolonInfoController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("eidolon_info_name_label");
			mLevelLabel = mBehavior.GetLabel("eidolon_info_level_label");
			mStarLabel = mBehavior.GetLabel("eidolon_info_star_label");
			mBattleValLabel = mBehavior.GetLabel("eidolon_info_battle_val_label");
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
		}

		/// <summary>
		/// The panel filled for the eidolon and left hidden, for the caller to show.
		/// </summary>
		public static GameObject Create(int eidolonId, bool isTransition)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_INFO_NAME);
			EidolonInfoController controller = go.GetControllerObj<EidolonInfoController>();
			controller.RefreshEidolonInfoNow(eidolonId, isTransition, null);
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// The panel showing the hero.
		/// </summary>
		public static GameObject HeroCreate(bool isTransition)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_INFO_NAME);
			EidolonInfoController controller = go.GetControllerObj<EidolonInfoController>();
			controller.RefreshHeroInfo(isTransition);
			return go;
		}

		/// <summary>
		/// Shows the owned eidolon; closeDel is called when the panel is closed.
		/// </summary>
		public void RefreshEidolonInfoNow(int eidolonId, bool isTransition, SystemDelegate.VoidDelegate closeDel)
		{
			mCloseDel = closeDel;
			EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(eidolonId);
			EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId);
			mNameLabel.text = config != null ? config.GetName() : string.Empty;
			mLevelLabel.text = info != null ? info.GetLevel().ToString() : string.Empty;
			mStarLabel.text = info != null ? BJUtility.CreateQualityStarMini(info.GetStar()) : string.Empty;
			mBattleValLabel.text = info != null ? info.GetBattleCombat().ToString() : string.Empty;
			PlayTransition(isTransition);
		}

		private void RefreshHeroInfo(bool isTransition)
		{
			HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
			mNameLabel.text = PlayerInfo.GetInstance().GetName();
			mLevelLabel.text = hero.GetLevel().ToString();
			mStarLabel.text = BJUtility.CreateQualityStarMini(hero.GetStar());
			mBattleValLabel.text = hero.GetBattleCombat().ToString();
			PlayTransition(isTransition);
		}

		private void PlayTransition(bool isTransition)
		{
			TweenScale tween = mBehavior.GetComponent<TweenScale>();
			if (isTransition && tween != null)
			{
				tween.PlayForward();
			}
		}

		private void OnClose(GameObject go)
		{
			Object.Destroy(mBehavior.gameObject);
			if (mCloseDel != null)
			{
				mCloseDel();
			}
		}
	}
}
