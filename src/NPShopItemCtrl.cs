/*
 * Fills one entry of a new-player shop from NewPlayerShopData and handles its purchase. Init shows
 * a single reward with its original and discounted price, while InitHalfData shows all cost and
 * reward items in reusable grids. Both then set the button state and bind OnBuy. OnBuy checks
 * remaining stock, currency and the day gate before sending a request with the item id. Success
 * applies the reply and refreshes stock, Fail shows a tip, and isCanClick blocks new requests
 * until a reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Base;

public class NPShopItemCtrl : MonoBehaviour
{
    /// <summary>
    /// Socket command id for the purchase request.
    /// </summary>
    private const short NewPlayerShopBuyCmd = 22509;

    public UILabel discountedLab;
    public UILabel costLab;
    public UILabel discountedCostLab;
    public UILabel costValue;
    public UILabel discountedValue;
    public UILabel tipLab;
    public UILabel ableBtnLab;
    public UILabel unableBtnLab;
    public GameObject ableBtn;
    public GameObject unableBtn;
    public GameObject knapsackItem;

    public GameObject parentG;

    private NewPlayerShopData data_;

    List<KnapsackItemController> costItems = new List<KnapsackItemController>();
    List<KnapsackItemController> rewardItems = new List<KnapsackItemController>();
    public UIGrid costItemGrid;
    public UIGrid rewardItemGrid;
    /// <summary>
    /// Cleared when a request is sent and set again by Success or Fail, so clicks during a pending
    /// request send nothing.
    /// </summary>
    bool isCanClick = true;
    /// <summary>
    /// Set only by InitHalfData and not reset by Init. It selects the button label texts in
    /// RefreshBtn.
    /// </summary>
    bool isHalf;
    public delegate bool IsCanBuy(int day);
    /// <summary>
    /// Optional day check supplied by the owner. When it is null, OnBuy skips the day test.
    /// </summary>
    public IsCanBuy isCanBuy = null;

    public void Init(NewPlayerShopData data)
    {
        unableBtnLab.text = LanguageManager.GetInstance().GetText("store_item_buyed_label");
        ableBtnLab.text = LanguageManager.GetInstance().GetText("growth_fund_btn_lab");
        costLab.text = LanguageManager.GetInstance().GetText("super_gift_nor_price");
        discountedCostLab.text = LanguageManager.GetInstance().GetText("super_gift_now_price");
        data_ = data;
        isCanClick = true;
        // The discount factor times 10 is formatted into the label, e.g. 0.8 shows 8.
        discountedLab.text = string.Format(LanguageManager.GetInstance().GetText("act_discount_unit_discount"), GlobalConfig.GetInstance().newPlayerShopDiscount * 10);
        costValue.text = data.costInfo[0].GetOffset().ToString();
        // The discounted price rounds up: 99 at 0.8 is 79.2, shown as 80. Only the first cost
        // entry is used.
        discountedValue.text =Mathf.CeilToInt( data.costInfo[0].GetOffset() * GlobalConfig.GetInstance().newPlayerShopDiscount).ToString();
        // The remaining count is the limit minus the purchases already recorded for this id.
        tipLab.text = string.Format(LanguageManager.GetInstance().GetText("remain_number_lab"), data.limitCount - ActivityDataManager.instance.GetShopBuyCount(data.id));
        // Clears old children of parentG so that refreshing the entry leaves a single reward view.
        BJUtility.PurgeChildren(parentG, false, false);
        GameObject newGo = NGUITools.AddChild(parentG, knapsackItem);
        newGo.SetActive(true);
        KnapsackItemController kic = BaseBehavior.GetControllerObj<KnapsackItemController>(newGo);
        kic.Refresh(data.rewardInfo[0], false, false);

        ItemPriceConfig priceCfg = WarehouseManager.GetInstance().GetItemPriceConfig(data.rewardInfo[0].GetItemType());
        // Quality stays 0 when the reward type has no price config.
        int quality = 0;
        if (priceCfg != null)
        {
            quality = priceCfg.GetQuality();
        }
        Color qualityColor = GlobalConfig.GetInstance().GetQualityColor(quality);
        kic.RefreshNameColor( qualityColor);

        RefreshBtn();
        UIEventListener.Get(ableBtn).onClick = OnBuy;
    }

    public void InitHalfData(NewPlayerShopData data)
    {
        isHalf = true;
        unableBtnLab.text = LanguageManager.GetInstance().GetText("mainzone_exchange_lab");
        ableBtnLab.text = LanguageManager.GetInstance().GetText("mainzone_exchange_lab");
        
        data_ = data;
        isCanClick = true;
        for (int i = 0; i < data.costInfo.Count; i++)
        {
            // Controllers are created only when the list is shorter than the data, so grid
            // children are reused across calls. Child index i is assumed to belong to the i-th
            // controller.
            if (costItems.Count <= i)
            {
                
                var newGo = NGUITools.AddChild(costItemGrid.gameObject, knapsackItem);
                KnapsackItemController kic = BaseBehavior.GetControllerObj<KnapsackItemController>(newGo);
                costItems.Add(kic);
            }
            
            costItemGrid.transform.GetChild(i).gameObject.SetActive(true);
            costItems[i].Refresh(data.costInfo[i] ,false, false);
        }
        // Hides extra children left from a longer previous list.
        for (int i = data.costInfo.Count; i < costItemGrid.transform.childCount; i++)
        {
            costItemGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        
        
        for (int i = 0; i < data.rewardInfo.Count; i++)
        {
            if (rewardItems.Count <= i)
            {

                var newGo = NGUITools.AddChild(rewardItemGrid.gameObject, knapsackItem);
                KnapsackItemController kic = BaseBehavior.GetControllerObj<KnapsackItemController>(newGo);
                rewardItems.Add(kic);
            }

            rewardItemGrid.transform.GetChild(i).gameObject.SetActive(true);
            rewardItems[i].Refresh(data.rewardInfo[i], false, false);

            // When the item view has no sprite, the icon view is refreshed by item type and sized
            // to 120x120.
            if (rewardItems[i].GetIconView().icon_.GetAtlasSprite() == null)
            {
                rewardItems[i].GetIconView().Refresh(data.rewardInfo[i].GetItemType(),true);
                rewardItems[i].GetIconView().icon_.width =120;
                rewardItems[i].GetIconView().icon_.height = 120;
            }
        }
        for (int i = data.rewardInfo.Count; i < rewardItemGrid.transform.childCount; i++)
        {
            rewardItemGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        tipLab.text = string.Format(LanguageManager.GetInstance().GetText("remain_number_lab"), data.limitCount - ActivityDataManager.instance.GetShopBuyCount(data.id));

        RefreshBtn();
        UIEventListener.Get(ableBtn).onClick = OnBuy;
    }

    void OnBuy(GameObject go)
    {
        // Stops when no purchases remain for this id.
        if (data_.limitCount - ActivityDataManager.instance.GetShopBuyCount(data_.id) == 0)
        {
            Base.WeakTipController.Create(LanguageManager.GetInstance().GetText("store_aready_bought"), true);
            return;
        }
         
        // Compares the held amount of the first cost item against the rounded-up discounted price,
        // the same value Init displays.
        if (KnapsackManager.GetInstance().GetItemNum(data_.costInfo[0].GetItemType()) < Mathf.CeilToInt(data_.costInfo[0].GetOffset() * GlobalConfig.GetInstance().newPlayerShopDiscount))
        {
            Base.WeakTipController.Create(LanguageManager.GetInstance().GetText("knapsack_item_1002_not_enough_tip"), true);
            return;
        }
        if (isCanBuy != null && !isCanBuy(data_.day))
        {
            Base.WeakTipController.Create(LanguageManager.GetInstance().GetText("buy_day_tip"), Color.red);
            return;
        }
        if (isCanClick)
        {
            isCanClick = false;
            // Success and Fail receive the server reply.
            SocketNetCommand com = new SocketNetCommand(NewPlayerShopBuyCmd, new SystemDelegate.NetDelegate(Success), new SystemDelegate.NetDelegate(Fail));
            com.AddField("id", data_.id);
            SocketManager.GetInstance().Send(com);
        }
    }

    void Success(JsonValue json)
    {
        // Processes currency from the reply, then updates the shop buy counts from the same reply
        // before the remaining text is recomputed.
        RewardManager.GetInstance().ProcessCurrency(json,true,false);

        ActivityDataManager.instance.UpdateNewPlayerShopInfo(json);
        tipLab.text = string.Format(LanguageManager.GetInstance().GetText("remain_tip_label"), data_.limitCount - ActivityDataManager.instance.GetShopBuyCount(data_.id));

        RefreshBtn();
        isCanClick = true;
    }

    void RefreshBtn()
    {
        // When nothing remains, the disabled button is shown instead of the active one. In half
        // mode, the label uses the exchange text either way.
        if (data_.limitCount - ActivityDataManager.instance.GetShopBuyCount(data_.id) == 0)
        {
            ableBtn.SetActive(false);
            unableBtn.SetActive(true);
            if (isHalf)
            {
                unableBtnLab.text = LanguageManager.GetInstance().GetText("mainzone_exchange_lab");
            }
            else
            {
                unableBtnLab.text = LanguageManager.GetInstance().GetText("store_item_buyed_label");
            }
        }
        else
        {
            ableBtn.SetActive(true);
            unableBtn.SetActive(false);
            if (isHalf)
            {
                unableBtnLab.text = LanguageManager.GetInstance().GetText("mainzone_exchange_lab");
            }
            else
            {
                unableBtnLab.text = LanguageManager.GetInstance().GetText("growth_fund_btn_lab");
            }
        }
    }

    /// <summary>
    /// Re-enables clicking so another purchase request can be sent.
    /// </summary>
    void Fail(JsonValue json)
    {
        int sc = json.Get("sc").GetInt();
        Base.WeakTipController.Create(LanguageManager.GetInstance().GetText("guild_tip_buy_fail"), true);
        isCanClick = true;
    }
}
