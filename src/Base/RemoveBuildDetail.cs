namespace Base
{
	/// <summary>
	/// The dismantling of a unit: its cost is the removal cost.
	/// </summary>
	public class RemoveBuildDetail : BaseBuildShopDetail
	{
		public override RewardInfo GetCost()
		{
			return mConfig.GetRemoveCostInfo();
		}
	}
}
