using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// A row of the costume level table: what raising a costume of that type and quality to the
	/// level costs. The cost is stored as {"cost": [{"type", "num"}]}.
	/// </summary>
	public class FashionLevelConfig
	{
		public int type;
		public int quality;
		public int level;
		public List<KnapsackItem> cost;

		/// <summary>
		/// Called once after loading: a row without a cost costs nothing.
		/// </summary>
		public void Init()
		{
			if (cost == null)
			{
				cost = new List<KnapsackItem>();
			}
		}

		public List<KnapsackItem> GetCostInfo()
		{
			return cost;
		}
	}
}
