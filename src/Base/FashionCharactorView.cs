using UnityEngine;

namespace Base
{
	/// <summary>
	/// The hero's model in the costumes worn, under the costume panel's character parent.
	/// </summary>
	public class FashionCharactorView
	{
		private GameObject mParent;

		/// <summary>
		/// Drops the model shown before, so the parent holds only the current one.
		/// </summary>
		public static FashionCharactorView Create(GameObject parent)
		{
			NGUIUtility.ClearChildren(parent);
			FashionCharactorView view = new FashionCharactorView();
			view.mParent = parent;
			return view;
		}

		/// <summary>
		/// Loads the dressed model and titles the panel with the number of costumes owned.
		/// </summary>
		public void Refresh(UILabel titleLabel)
		{
			HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
			HeroModel model = CharactorFactory.GetInstance().LoadHero(hero.GetCharactorId(), hero.GetFashions(), mParent);
			CharactorFactory.GetInstance().AdaptToUIShow(model.gameObject, true);
			titleLabel.text = string.Format(LanguageManager.GetInstance().GetText("fashion_detail_title"),
				FashionManager.GetInstance().GetFashionInfoMap().Count);
		}
	}
}
