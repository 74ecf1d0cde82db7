/*
 * Builds a gift store panel with three tabs, each of which empties the shared content_pos holder
 * before filling it. The daily and mall tabs build a GiftBasicStore from local config rows and
 * hand it to StoreGiftBagContentController, while the hero story tab asks the server and fills a
 * fresh grid from the reply in OnHSStore. The constructor binds the tab and close buttons and then
 * opens the daily tab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The gift stores, a tab each: the VIP daily gift bags of the current daily store
	/// (GameConfigDailyGift), the daily mall (GameConfigDailyMallGift) and the hero story store,
	/// whose rows and today's purchases the server gives.
	/// </summary>
	public class GiftStorePanelController
	{
		private const string DAILY_GIFT_CONFIG_PATH = "GameConfigDailyGift";
		private const string HS_ITEM_PATH = "HSstoreItem";
		private const short HS_STORE_COMMAND = 22502;
		private const int HS_SHOP_TYPE = 3;
		/// <summary>
		/// Added to a mall gift's config index to find its own box in the mall name and icon map;
		/// for example index 5 gives key 90005.
		/// </summary>
		private const int BOX_KEY_BASE = 90000;

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private GameObject mContentPos;

		public GiftStorePanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.GetComponent<UIComponent>();
			mContentPos = mBehavior.GetCtrl("content_pos");
			UIEventListener.Get(mBehavior.GetCtrl("daily_tab")).onClick = OnDailyTab;
			UIEventListener.Get(mBehavior.GetCtrl("mall_tab")).onClick = OnMallTab;
			UIEventListener.Get(mBehavior.GetCtrl("hs_tab")).onClick = OnHSTab;
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
			// Null is passed because OnDailyTab never reads its argument, so the panel opens on
			// the daily tab.
			OnDailyTab(null);
		}

		private void OnDailyTab(GameObject go)
		{
			// Clearing first keeps the views of the tab shown before from staying under the
			// holder.
			NGUIUtility.ClearChildren(mContentPos);
			Dictionary<int, GiftStoreItemInfo> bags = new Dictionary<int, GiftStoreItemInfo>();
			JsonValue rows = BJUtility.LoadJsonConfig(DAILY_GIFT_CONFIG_PATH).Get("root");
			for (int i = 0; i < rows.GetLength(); i++)
			{
				DailyGiftConfig config = new DailyGiftConfig(rows.Get(i));
				// Only rows of the current daily store index are kept, and a later row with an id
				// already seen replaces the earlier one.
				if (config.GetIndex() == StoreManager.GetInstance().GetCurDailyGiftStoreIndex())
				{
					DailyGiftStoreItemInfo info = new DailyGiftStoreItemInfo(config);
					bags[info.GetId()] = info;
				}
			}
			StoreGiftBagContentController.CreateVIP(mContentPos, new GiftBasicStore(bags, LanguageManager.GetInstance().GetText("gift_store_refresh_tip")), GStoreType.mei_ri);
		}

		/// <summary>
		/// A mall gift shows as the box of its index when the box names hold one, else as its first
		/// reward.
		/// </summary>
		private void OnMallTab(GameObject go)
		{
			NGUIUtility.ClearChildren(mContentPos);
			Dictionary<int, GiftStoreItemInfo> gifts = new Dictionary<int, GiftStoreItemInfo>();
			foreach (DailyGiftConfig config in StoreManager.GetInstance().GetCurDailyMallGfitBagConfigs(KeyConfig.TYPE_MALL_DAY_GIFT).Values)
			{
				// For example index 3 gives key 90003; if the map lacks it, the key becomes the
				// first reward's item type, and a later gift with the same key replaces the
				// earlier one.
				int key = BOX_KEY_BASE + config.GetIndex();
				if (!StoreManager.GetInstance().GetMallItemNameIconMaps().ContainsKey(key))
				{
					key = config.GetRewardItems()[0].GetItemType();
				}
				gifts[key] = new DailyMallGiftStoreItemInfo(config);
			}
			StoreGiftBagContentController.Create(mContentPos, new GiftBasicStore(gifts, LanguageManager.GetInstance().GetText("gift_store_refresh_tip")), GStoreType.mall);
		}

		private void OnHSTab(GameObject go)
		{
			NGUIUtility.ClearChildren(mContentPos);
			// The reply to this request goes to OnHSStore.
			SocketNetCommand cmd = new SocketNetCommand(HS_STORE_COMMAND, OnHSStore);
			cmd.AddField("shopType", HS_SHOP_TYPE);
			SocketManager.GetInstance().Send(cmd);
		}

		/// <summary>
		/// The rows come with how many of each were bought today ("hasBuyCount").
		/// </summary>
		private void OnHSStore(JsonValue json)
		{
			GameObject pre = AssetBundleLoad.Instance.LoadObject<GameObject>(HS_ITEM_PATH, ".prefab");
			// A new grid is cloned from the hs_grid template for each reply, and every row's item
			// is created under it.
			GameObject grid = NGUITools.AddChild(mContentPos, mBehavior.GetCtrl("hs_grid"));
			grid.SetActive(true);
			JsonValue rows = json.Get("items");
			for (int i = 0; i < rows.GetLength(); i++)
			{
				HSstoreItemInfo info = new HSstoreItemInfo(HS_SHOP_TYPE, rows.Get(i));
				int bought = StoreManager.GetInstance().GetHsItemBuyCount(HS_SHOP_TYPE, info.GetItemIndex());
				StoreManager.GetInstance().SetHsItemBuyCount(HS_SHOP_TYPE, info.GetItemIndex(), rows.Get(i).Get("hasBuyCount").GetInt() - bought);
				HSstoreItemController.Create(pre, grid, info);
			}
			// Repositioning is asked once, after all rows are added, so the grid lays them out
			// together.
			grid.GetComponent<UIGrid>().repositionNow = true;
		}

		private void OnClose(GameObject go)
		{
			mRoot.End();
		}
	}
}
