/*
 * Content panel that lists gift store entries. Create and CreateVIP load one of two prefabs under
 * a parent and call Init. Refresh stores the data and store type, updates the refresh label and
 * rebuilds the list. ShowContent clears the old entries and creates daily gift or mall item
 * controllers by store type; any other type shows an empty list. Every entry's purchase callback
 * goes to OnBuySuccess, which notifies refreshTab and refreshes the cost display of all listed
 * entries so affordability colours follow the new balance.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;

namespace Base {
	public class StoreGiftBagContentController : GStoreBaseContentController {
		private const string GUI_PATH = "store_giftBag_content_panel";
		private const string VIP_PATH = "vip_daily_content_panel";
		public GameObject storeItemParent;
		public GameObject mPreItem;
		private GiftBasicStore mStoreData;
		//刷新
		public UILabel mRefreshLabel;
		//VIP等级
		public UILabel vipLab;
		//通知外部刷新界面
		public SystemDelegate.VoidDelegate refreshTab = null;

		/// <summary>
		/// Holds the controllers created by ShowContent and is cleared together with the child
		/// objects, so only live entries get cost refreshes.
		/// </summary>
		private List<GiftStoreItemBaseController> mStoreItemCatch = new List<GiftStoreItemBaseController>();

		public static StoreGiftBagContentController Create(GameObject parent, GiftBasicStore storeData, GStoreType shopType) {
			GameObject srcObj = AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab");
			GameObject go = NGUITools.AddChild(parent, srcObj);
			// Only this path renames the instance to the prefab path.
			go.name = GUI_PATH;
			StoreGiftBagContentController storeCtrl = go.GetComponent<StoreGiftBagContentController>();
			storeCtrl.Init(storeData, shopType);
			return storeCtrl;
		}

		public static StoreGiftBagContentController CreateVIP(GameObject parent, GiftBasicStore storeData, GStoreType shopType) {
			GameObject srcObj = AssetBundleLoad.Instance.LoadObject<GameObject>(VIP_PATH, ".prefab");
			GameObject go = NGUITools.AddChild(parent, srcObj);
			StoreGiftBagContentController storeCtrl = go.GetComponent<StoreGiftBagContentController>();
			storeCtrl.Init(storeData, shopType);
			return storeCtrl;
		}

		private List<GBStoreItemController> mGBStoreItemCatch = new List<GBStoreItemController>();

		private void Init(GiftBasicStore storeData, GStoreType shopType) {
			// The template stays hidden so that only its clones appear in the grid.
			this.mPreItem.SetActive(false);
			// vipLab is optional and is written only when assigned.
			if(vipLab) {
				this.vipLab.text = LanguageManager.GetInstance().GetText("gift_store_cur_vip") + VipManager.GetInstance().GetVipLevel();
			}
			this.Refresh(storeData, shopType);
		}

		public void Refresh(GiftBasicStore storeData, GStoreType storeType) {
			this.mStoreType = storeType;
			this.mStoreData = storeData;
			this.RefreshLanguageLabel();
			this.RefreshStoreItems();
			this.gameObject.SetActive(true);
		}

		private void RefreshStoreItems() {
			ShowContent();
		}

		private void ShowContent() {
			// Old entries are destroyed before the list is cleared and rebuilt, so a Refresh never
			// leaves duplicates.
			BJUtility.PurgeChildren(this.storeItemParent, true, true);
			this.mStoreItemCatch.Clear();
			switch (this.mStoreType) {
				case GStoreType.mei_ri:
					CreateDailyGiftItems();
					break;
				case GStoreType.mall:
					CreateDailyMallItems();
					break;
				default:
					break;
			}
			// The grid repositions once, after all entries for either type are added.
			this.storeItemParent.GetComponent<UIGrid>().repositionNow = true;
		}

		private GameObject GetPreItem() {
			return this.mPreItem;
		}

		public bool CloseItemEffect() {
			for (int i = 0; i < mGBStoreItemCatch.Count; i++) {
				mGBStoreItemCatch[i].ShowTQEffect(false);
			}
			return true;
		}

		private void CreateDailyGiftItems() {
			Dictionary<int, GiftStoreItemInfo> itemConfigs = this.mStoreData.GetItemsInfo();
			if (itemConfigs == null) {
				return;
			}
			foreach (KeyValuePair<int, GiftStoreItemInfo> kv in itemConfigs) {
				DailyGBStoreItemController ctrl = DailyGBStoreItemController.Create(this.GetPreItem(), this.storeItemParent, kv.Value);
				ctrl.actBuySuccess = OnBuySuccess;
				this.mStoreItemCatch.Add(ctrl);
			}
			// Scrolls the list to a position set by the VIP level, at y = -50 + 180 × level. For
			// example, level 3 gives (101, 490).
			SpringPanel springPanel = BJUtility.AddComponentIfNull<SpringPanel>(storeSv.gameObject);
			springPanel.target = new Vector3(101, -50 + 180 * PlayerInfo.GetInstance().GetVipLevel(), 0);
			springPanel.enabled = true;
		}

		private void CreateDailyMallItems() {
			Dictionary<int, GiftStoreItemInfo> itemConfigs = this.mStoreData.GetItemsInfo();
			if (itemConfigs == null) {
				return;
			}
			foreach (KeyValuePair<int, GiftStoreItemInfo> kv in itemConfigs) {
				// Mall entries also receive the dictionary key.
				DailyMallStoreItemController ctrl = DailyMallStoreItemController.Create(this.GetPreItem(), this.storeItemParent, kv.Value, kv.Key);
				ctrl.actBuySuccess = OnBuySuccess;
				this.mStoreItemCatch.Add(ctrl);
			}
		}

		private bool IsShow(HSstoreItemInfo item) {
			return true;
		}

		private void OnBuySuccess() {
			if(refreshTab != null) {
				refreshTab();
			}
			this.RefreshAllItemCostInfo();
		}

		private void RefreshAllItemCostInfo() {
			for (int i = 0; i < mStoreItemCatch.Count; i++) {
				if (this.mStoreItemCatch[i] != null) {
					mStoreItemCatch[i].RefreshCostInfo();
				}
			}
		}

		private void RefreshLanguageLabel() {
			// An empty or null refresh string hides the label rather than showing blank text.
			if (string.IsNullOrEmpty(this.mStoreData.RefreshLabelString)) {
				this.mRefreshLabel.gameObject.SetActive(false);
			} else {
				this.mRefreshLabel.text = this.mStoreData.RefreshLabelString;
				this.mRefreshLabel.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Hide and Show check the object first, so they are harmless after it has been destroyed.
		/// </summary>
		public void Hide() {
			if (this.gameObject) {
				this.gameObject.SetActive(false);
			}
		}

		public void Show() {
			if (this.gameObject) {
				this.gameObject.SetActive(true);
			}
		}
	}
}
