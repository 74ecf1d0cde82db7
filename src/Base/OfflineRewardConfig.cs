/*
 * Holds one offline-reward row read from JSON: its id, type, required offline time, coin and money
 * costs, and its reward.
 */
using UnityEngine;

namespace Base
{
    public class OfflineRewardConfig
    {
		int id;
		int type;
		int offlineTime;
		int costCoin;
		int costMoney;
		RewardInfo offlineRewardInfo_;

		public OfflineRewardConfig(JsonValue json)
		{
			id = json.Get("id").GetInt();
			type = json.Get("type").GetInt();
			offlineTime = json.Get("offlineTime").GetInt();
			costCoin = json.Get("costCoin").GetInt();
			costMoney = json.Get("costMoney").GetInt();
			// RewardInfo is given the whole row rather than a sub-object, so the reward fields sit
			// beside the config fields in the same JSON.
			offlineRewardInfo_ = new RewardInfo(json);
		}

		public int GetId()
		{
			return id;
		}
			
		public int GetRewardType()
		{
			return type;
		}

		public int GetOfflineTime()
		{
			return offlineTime;
		}

		public int GetCostCoin()
		{
			return costCoin;
		}

		public int GetCostMoney()
		{
			return costMoney;
		}			

		public RewardInfo GetOfflineRewardInfo()
		{
			return offlineRewardInfo_;
		}
    }
}
