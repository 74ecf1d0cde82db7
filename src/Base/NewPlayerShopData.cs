using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// A row of the new player shop: on which day and in which shop (type 1 the full shop, others
	/// the half-price one) it is sold, how often, for what and at what cost.
	/// </summary>
	public class NewPlayerShopData
	{
		public int id;
		public int type;
		public int day;
		public int limitCount;
		public List<KnapsackItem> rewardInfo;
		public List<KnapsackItem> costInfo;

		public NewPlayerShopData(JsonValue json)
		{
			id = json.Get("id").GetInt();
			type = json.Get("type").GetInt();
			day = json.Get("day").GetInt();
			limitCount = json.Get("limitCount").GetInt();
			RewardInfo info = new RewardInfo(json);
			rewardInfo = info.GetItems();
			costInfo = info.GetCostItems();
		}
	}
}
