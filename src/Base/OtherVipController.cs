/*
 * Runs a VIP shop for buying on behalf of another account. InitTargetInfo stores the target, and
 * RefreshDown passes it to each GoodItemController through SetBuyToOther before Init, so every
 * entry orders for that target. Goods from the reply are stored in VipManager, then read back,
 * sorted and filtered before the entries are built. OnMore sets BjShopMoreController's static
 * buy-for-other flag before opening the base panel, and OnDestroy clears it.
 */
using System.Collections.Generic;
using GCData;
using Base;
using UnityEngine;

namespace Base {
	public class OtherVipController : VipController {
		private int targetAccountType = 0;
		private int targetAreaId = 0;
		private string targetGpId = string.Empty;
		private string targetLoginId = string.Empty;
		private string targetRoleName = string.Empty;

		public OtherVipController(LSharpBehavior behavior) : base(behavior) {
			
		}

		public void InitTargetInfo(string targetGpId, string targetLoginId, int targetAccountType, int targetAreaId, string targetRoleName) {
			this.targetGpId = targetGpId;
			this.targetLoginId = targetLoginId;
			this.targetAccountType = targetAccountType;
			this.targetAreaId = targetAreaId;
			this.targetRoleName = targetRoleName;
		}

		/// <summary>
		/// The goods are kept in VipManager instead of a local list, so RefreshDown reads them back
		/// from there.
		/// </summary>
		protected override void RequestGoodsSuccess(JsonValue jsonData) {
			RefreshTablePos();
			VipManager.GetInstance().SetGoods(jsonData.Get ("goods"));
			RefreshDown();
		}

		protected override void RefreshDown()
		{
			BJUtility.ClearChild(container.gameObject);
			goodsControllers_.Clear();
			preMonthCard.SetActive(false);
			List<GoodsInfo> goodsInfoList = VipManager.GetInstance().GetGoods();
			// Bubble sort over adjacent pairs: type 2 items move to the front, type 3 items
			// follow, and the rest are ordered by rising price. Items of the same card type keep
			// their relative order. For example, [normal at price 30, type 3, type 2] ends as
			// [type 2, type 3, normal].
			for (int i = 0; i < goodsInfoList.Count; i++)  
			{  
				for (int j = 0; j < goodsInfoList.Count - 1; j++)  
				{  
					if (goodsInfoList[j].GetType() != 2) {
						if (goodsInfoList[j + 1].GetType () == 2) {
							GoodsInfo temp = goodsInfoList [j + 1];  
							goodsInfoList [j + 1] = goodsInfoList [j];  
							goodsInfoList [j] = temp;  
						} else if (goodsInfoList [j].GetType () != 3) {
							if (goodsInfoList [j + 1].GetType () == 3) {
								GoodsInfo temp = goodsInfoList [j + 1];  
								goodsInfoList [j + 1] = goodsInfoList [j];  
								goodsInfoList [j] = temp;  
							} else {
								if(goodsInfoList[j].GetPrice() > goodsInfoList[j + 1].GetPrice()) {
									GoodsInfo temp = goodsInfoList [j + 1];  
									goodsInfoList [j + 1] = goodsInfoList [j];  
									goodsInfoList [j] = temp;  
								}
							}
						}
					}
				}  
			}
			foreach (GoodsInfo goodInfo in goodsInfoList) {
				// Same filtering as BjShopMoreController.RefreshDown, except that card types 2 and
				// 3 are hidden entirely when the session is marked for QA.
				if (goodInfo.GetType() > 1000) continue;
				if (goodInfo.GetType() == 2 || goodInfo.GetType() == 3) {
					if (SessionManager.GetInstance().IsForQA()) {
						continue;
					}
					if (int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("diamond_card_is_open")) == 0) {
						continue;
					}
					//月卡
					if (goodInfo.GetType() == 2 && VipManager.GetInstance().HasCard(CardType.monthCard) && int.Parse(VipManager.GetInstance().GetMonthCardInfo().GetEndTime()) > 3) {
						continue;
					}
					//终身
					if (goodInfo.GetType() == 3 && VipManager.GetInstance().HasCard(CardType.finalCard) ) {
						continue;
					}
				}
				GameObject controllerObj = NGUITools.AddChild(container.gameObject, preMonthCard);
				controllerObj.SetActive(true);
				GoodItemController monCtrl = BaseBehavior.GetControllerObj<GoodItemController>(controllerObj);
				monCtrl.SetBuyToOther(targetGpId, targetLoginId, targetAccountType, targetAreaId, targetRoleName);
				monCtrl.Init(goodInfo, this);
				goodsControllers_.Add(monCtrl);
			}
			container.Reposition();
		}

		public override void OnMore(GameObject go = null) {
			BjShopMoreController.SetIsOtherBuy (true);
			base.OnMore (go);
		}

		public void OnDestroy(){
			BjShopMoreController.SetIsOtherBuy (false);
		}
	}
}
