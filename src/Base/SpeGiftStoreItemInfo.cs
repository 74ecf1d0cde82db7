/*
 * Builds a gift store entry from a VipConfig. The level becomes the id, the rewards become the
 * items, and the first normal cost item gives the original price and currency type. The first item
 * of the normal cost info gives the discounted price. The entry is marked bought when the level is
 * in the player's bought-gift list.
 */
using System;
using Newtonsoft.Json;
using ProtoBuf;
using UnityEngine;

namespace Base {
	public class SpeGiftStoreItemInfo : GiftStoreItemInfo {
		/// <summary>
		/// data must be a VipConfig with non-empty cost lists, since the cast result and element 0
		/// are used without checks.
		/// </summary>
		public SpeGiftStoreItemInfo(object data) {
			VipConfig config = data as VipConfig;
			this.mId = config.GetLevel();//id等级
			this.mItems = config.GetRewardInfo().GetItems();//奖品信息
			this.mCurrency = config.GetCostInfo().GetVipGiftNormalCostItems()[0].GetOffset();//原价
			this.mCurrencyType = config.GetCostInfo().GetVipGiftNormalCostItems()[0].GetItemType();//款项
			this.mDiscCurrency = config.GetNormalCostInfo().GetVipGiftCostItems()[0].GetOffset();//现价
			this.mIsBuy = PlayerInfo.GetInstance().GetBuyGiftList().IndexOf(this.mId) >= 0 ? 1 : 0;
		}

		public override string GetItemName() {
			return LanguageManager.GetInstance().GetText("_leve_vip_gift_bag_title");
		}

		public override string GetGiftBagIconName() {
			return "ayd_bx2";
		}
	}
}
