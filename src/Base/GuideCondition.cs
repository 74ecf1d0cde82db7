using Phantom;

namespace Base
{
	/// <summary>
	/// Checks the unlock conditions of navigation steps; with isTip an unmet one is told in a tip.
	/// </summary>
	public static class GuideCondition
	{
		public static bool IsFulfil(NavConditionConfig condition, bool isTip = false)
		{
			if (condition == null)
			{
				return true;
			}
			return IsLevel(condition.level, isTip) && IsStoryId(condition.storyId, isTip);
		}

		public static bool IsLevel(int level, bool isTip)
		{
			if (HeroManager.GetInstance().GetHeroInfo().GetLevel() >= level)
			{
				return true;
			}
			if (isTip)
			{
				WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText("no_level"), level), true);
			}
			return false;
		}

		public static bool IsStoryId(int storyId, bool isTip)
		{
			if (storyId <= 0 || StoryUIManager.GetInstance().IsStoryPassed(storyId))
			{
				return true;
			}
			if (isTip)
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("trials_not_story_tip"), true);
			}
			return false;
		}
	}
}
