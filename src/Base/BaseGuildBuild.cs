using UnityEngine;

namespace Base
{
	/// <summary>
	/// A building tile of the guild main view: its title, the lock icon while the guild's level
	/// has not opened the building's sub module, and a click that enters the building.
	/// </summary>
	public class BaseGuildBuild
	{
		protected LSharpBehavior mBehavior;
		protected UILabel mTitleLab;
		protected GameObject mLockIcon;
		protected int mBuildModule;

		public BaseGuildBuild(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			InitModel();
			ListenerEvent();
			RefreshViewData();
		}

		protected virtual void InitModel()
		{
		}

		protected virtual void ListenerEvent()
		{
			UIEventListener.Get(mBehavior.gameObject).onClick = OnEnter;
		}

		public virtual void RefreshViewData()
		{
		}

		protected virtual void OnEnter(GameObject go)
		{
		}

		/// <summary>
		/// Whether the guild has opened the building's sub module; when not and showTip is set,
		/// a tip tells the guild level that opens it.
		/// </summary>
		protected bool IsUnlockBuild(bool showTip)
		{
			if (GuildManager.GetInstance().HasOpenSubModule(mBuildModule))
			{
				return true;
			}
			if (showTip && GuildManager.GetInstance().GetMinOpenLevel().ContainsKey(mBuildModule))
			{
				string tip = LanguageManager.GetInstance().GetText("guild_build_unlock_level_tip");
				WeakTipController.Create(string.Format(tip, GuildManager.GetInstance().GetMinOpenLevel(mBuildModule)), true);
			}
			return false;
		}
	}
}
