using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// Sums reward lists the way recycling shows them: one entry per item type.
	/// </summary>
	public static class EquipmentRecycleRewardInfo
	{
		/// <summary>
		/// Adds each item of rewards to total: an item type already there grows by the amount,
		/// a new one is appended as a copy, so the lists added stay as they were.
		/// </summary>
		public static void AddReward(List<KnapsackItem> total, List<KnapsackItem> rewards)
		{
			if (rewards == null)
			{
				return;
			}
			foreach (KnapsackItem item in rewards)
			{
				KnapsackItem same = total.Find(t => t.GetItemType() == item.GetItemType());
				if (same != null)
				{
					same.SetOffset(same.GetOffset() + item.GetOffset());
					same.SetNum(same.GetNum() + item.GetNum());
				}
				else
				{
					total.Add(KnapsackItem.Create(item.GetItemType(), item.GetOffset(), item.GetNum()));
				}
			}
		}
	}
}
