namespace Base
{
	/// <summary>
	/// The unit's information only: its function description and no cost.
	/// </summary>
	public class InfoBuildDetail : BaseBuildShopDetail
	{
		public override string GetDesc()
		{
			return LanguageManager.GetInstance().GetText(mConfig.GetFunctionDesc());
		}

		public override RewardInfo GetCost()
		{
			return null;
		}
	}
}
