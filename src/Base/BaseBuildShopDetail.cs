namespace Base
{
	/// <summary>
	/// What the build detail panel shows of a unit and what its button does: the unit's name,
	/// description (the texts of the config's keys) and cost, and the button delegate (none hides
	/// the button).
	/// </summary>
	public class BaseBuildShopDetail
	{
		protected UnitConfig mConfig;
		protected SystemDelegate.VoidDelegate mBtnDel;

		public void SetUnitConfig(UnitConfig config)
		{
			mConfig = config;
		}

		public UnitConfig GetUnitConfig()
		{
			return mConfig;
		}

		public void SetBtnDel(SystemDelegate.VoidDelegate btnDel)
		{
			mBtnDel = btnDel;
		}

		public SystemDelegate.VoidDelegate GetBtnDel()
		{
			return mBtnDel;
		}

		public virtual string GetTitle()
		{
			return LanguageManager.GetInstance().GetText(mConfig.GetName());
		}

		public virtual string GetDesc()
		{
			return LanguageManager.GetInstance().GetText(mConfig.GetDesc());
		}

		/// <summary>
		/// The cost shown with the button: the upgrade (build) cost.
		/// </summary>
		public virtual RewardInfo GetCost()
		{
			return mConfig.GetCostInfo();
		}
	}
}
