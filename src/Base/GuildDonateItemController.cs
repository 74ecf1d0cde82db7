/*
 * Drives one donation entry of the guild donate panel. Awake hooks the button to OnClickDonate.
 * Init stores the owning GuildDonateController and GuildDonateInfo, then Refresh fills titles,
 * icons and reward values from the donate config and switches to a discount layout when the
 * discount factory returns a controller. A click checks the remaining donate count and the item
 * stock, then sends command 23322 with the donate id. On success currency and GuildManager state
 * are updated before the owner is asked to refresh. SetExAdd and UpdateDonateBtnState are separate
 * public steps that show bonus values and grey out the button from GuildManager's count.
 */
using UnityEngine;
using System;

namespace Base{
    public class GuildDonateItemController : MonoBehaviour
    {
        public const string guild_donate_item_prefix = "guild_donate_item_";
        public const string donate_btn_name = "guild_standconfirm_btn";
        public const string donate_title_name = "guild_item_name_label";
        public const string donate_cost_type_name = "donate_cost_icon_sprite";
        public const string donate_type_name = "donate_item_icon_sprite";
        public const string donate_cost_value_name = "donate_cost_val_label";
        public const string donate_add_value_name = "donate_val_label";
        public const string donate_guild_addexp_name = "guild_exp_value";

        /// <summary>
        /// Prefix joined to the donate id to choose the entry's background sprite.
        /// </summary>
        public const string donate_bg_name = "donate_bg_";
        
        public UISprite mDonateItemBg;
        public UISprite mTypeIconSprite;
        public UISprite mCostIconSprite;
        
        public UILabel mDonateItemTitle;
        public BJLanguageTextPair mGuildAddExpTip;
        public BJLanguageTextPair costText;
        
        public UILabel mDonateActive;
        public UILabel mDonateAddExpVal;
        public UILabel mDonateAddActiveVal;
        public UILabel mDonateAddActiveVal1;
        public UILabel mDonateAddAchieveVal;
        public UILabel mDonateAddAchieveVal1;


        public BJLanguageTextPair mDonateWorthLab;
        public UILabel mDonateWorthValLab;
        public UILabel mDonateWorthValLab1;
        
        public UILabel mGuildDonateValueTip;
        public UILabel mDonateCostTip;

        public GameObject mDonateBtn;
        public UILabel mDonateBtnLab;
        public UILabel mDonateBtnUnLab;

        public GameObject DiscountValObj;
        public GameObject costObj;
        public GameObject discountObj;
        public UILabel discountLab;

        public GuildDonateController mDonateCtrl;
        public GuildDonateInfo mGuildDonateInfo;
        /// <summary>
        /// Set in Refresh from the discount factory; only a non-null result turns on the discount
        /// layout.
        /// </summary>
        DiscountStoreController mDiscVarControl;//捐献折扣类

        public void Awake()
        {
            // The click handler is registered here, but it reads mGuildDonateInfo, so Init must
            // have run before the button is clicked.
            costText.Refresh();
            UIEventListener.Get(mDonateBtn).onClick = OnClickDonate;
        }

        public GuildDonateInfo GetInfo()
        {
            return mGuildDonateInfo;
        }

        //初始化item
        public void Init(GuildDonateController donateCtrl, GuildDonateInfo info)
        {
            // The owner is kept so a successful donation can ask it to redraw the panel and coin
            // display.
            mDonateCtrl = donateCtrl;
            mGuildDonateInfo = info;

            Refresh();
        }

        //设置额外属性
        public void SetExAdd(int devote, int societyWealth, int treasureScore)
        {
            // All three bonus labels are cleared first, so a zero value leaves its label empty;
            // devote 5, societyWealth 0, treasureScore 3 give "+5", "" and "+3".
            mDonateAddAchieveVal1.text = string.Empty;
            mDonateWorthValLab1.text = string.Empty;
            mDonateAddActiveVal1.text = string.Empty;
            
            if (devote != 0)
            {
                mDonateAddAchieveVal1.text = "+" + devote;
            }

            if (societyWealth != 0)
            {
                mDonateWorthValLab1.text = "+" + societyWealth;
            }

            if (treasureScore != 0)
            {
                mDonateAddActiveVal1.text = "+" + treasureScore;
            }
        }

        //刷新显示
        protected void Refresh()
        {
            mDonateBtnLab.text = LanguageManager.GetInstance().GetText("guild_donate_btn_label");
            // Both button labels hold the same text; UpdateDonateBtnState only swaps which one is
            // visible.
            mDonateBtnUnLab.text = mDonateBtnLab.text;
            mDonateWorthLab.key = "guild_weath_label";
            mDonateWorthLab.Refresh(String.Empty);
            // The title key is the prefix plus the donate id; id 2 gives "guild_donate_item_2".
            mDonateItemTitle.text = LanguageManager.GetInstance().GetText(guild_donate_item_prefix + mGuildDonateInfo.GetDonateId());
            mDonateItemBg.spriteName = donate_bg_name + mGuildDonateInfo.GetDonateId().ToString();
            // The type icon and the cost icon further down both use the cost type as their sprite
            // name.
            mTypeIconSprite.spriteName = mGuildDonateInfo.GetDonateConfig().GetCostType().ToString();
            mGuildAddExpTip.Refresh();
            mGuildDonateValueTip.text = LanguageManager.GetInstance().GetText("knapsack_item_1003");
            mDonateCostTip.text = mGuildDonateInfo.GetDonateConfig().GetCostNum().ToString();
            mCostIconSprite.spriteName = mGuildDonateInfo.GetDonateConfig().GetCostType().ToString();
            
            //捐献道具折扣对应的itemId
            int shopItemId = 0;
            // Donate ids 1, 2 and 3 each map to a fixed shop item id; any other id leaves
            // shopItemId at 0.
            if(mGuildDonateInfo.GetDonateConfig().GetGuildDonateId() == 1){
                shopItemId = 1019;        
            }else if(mGuildDonateInfo.GetDonateConfig().GetGuildDonateId() == 2){
                shopItemId = 1020;        
            }else if(mGuildDonateInfo.GetDonateConfig().GetGuildDonateId() == 3){
                shopItemId = 1021;        
            }

            // The factory gets the holder object, the shop item id, a fixed 150, and the cost
            // amount and type.
            mDiscVarControl = DisCountActivityFactory.GetInstance().CreateDiscountStoreValObj(DiscountValObj
                                                                                              , shopItemId
                                                                                              , 150
                                                                                              , mGuildDonateInfo.GetDonateConfig().GetCostNum()
                                                                                              , mGuildDonateInfo.GetDonateConfig().GetCostType());
            // In discount layout the cost icon becomes 44x44, the cost text turns red, the cost
            // block moves to y = -100 and the discount label shows the factory's string; only
            // donate id 1 also resizes the factory's type sprite.
            if(mDiscVarControl != null){
                mCostIconSprite.width = 44;
                mCostIconSprite.height = 44;
                mDonateCostTip.color = Color.red;
                Vector3 pos1 = costObj.transform.localPosition;
                pos1.y = -100;
                costObj.transform.localPosition = pos1;
                if(mGuildDonateInfo.GetDonateConfig().GetGuildDonateId() == 1){
                    mDiscVarControl.typeSprite.width = 44;
                    mDiscVarControl.typeSprite.height = 44;
                }
                discountObj.SetActive(true);
                discountLab.text = DisCountActivityFactory.GetDiscountStr(shopItemId);
            }

            mDonateActive.text = LanguageManager.GetInstance().GetText("guild_donate_active_lab");
            // The same guild wealth value is written to both the exp label and the worth label.
            mDonateAddExpVal.text = mGuildDonateInfo.GetDonateConfig().GetAddGuildWeath().ToString();
            mDonateWorthValLab.text = mDonateAddExpVal.text;
            mDonateAddActiveVal.text = mGuildDonateInfo.GetDonateConfig().GetTreasureScore().ToString();
            mDonateAddAchieveVal.text = mGuildDonateInfo.GetDonateConfig().GetGuildDonateValue().ToString();
        }

        //每天的捐献数用完之后将捐献cell设为灰
        public void UpdateDonateBtnState()
        {
            // A count of zero or less counts as used up: grey sprite plus the alternate label.
            if (GuildManager.GetInstance().GetDonateCount() <= 0)
            {
                mDonateBtn.GetComponent<UISprite>().spriteName = "btn_gray";
                mDonateBtnLab.gameObject.SetActive(false);
                mDonateBtnUnLab.gameObject.SetActive(true);
            }
            else
            {
                mDonateBtn.GetComponent<UISprite>().spriteName = "btn_huang_1";
                mDonateBtnLab.gameObject.SetActive(true);
                mDonateBtnUnLab.gameObject.SetActive(false);
            }
        }

        //捐献
        public void OnClickDonate(GameObject obj)
        {
            // The checks run in order: remaining donate count first, then item stock, and either
            // failure only shows a tip and sends nothing.
            if (GuildManager.GetInstance().GetDonateCount() <= 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("guid_donate_money_no_enought"), true);
                return;
            }
            
            int itemType = mGuildDonateInfo.GetDonateConfig().GetCost().GetItemType();
            // When the cost exceeds the held amount, e.g. a cost of 100 with 80 held, the tip key
            // is built from the item type.
            if (mGuildDonateInfo.GetDonateConfig().GetCostNum() > KnapsackManager.GetInstance().GetItemNum(itemType))
            {
                string itemName = String.Format("knapsack_item_{0}_not_enough_tip", itemType);
                WeakTipController.Create(LanguageManager.GetInstance().GetText(itemName), true);
                return;
            }

            OnYesCallBack();
        }
        
        void OnYesCallBack()
        {
            // The donation request is owned by this component and carries the donate id as
            // "devoteId".
            GuildNetCommand command = new GuildNetCommand(this, (short)23322, OnDonateSuccess, OnDonateFail);
            NetCommand cmd = command.GetCommand();
            cmd.AddField("devoteId", mGuildDonateInfo.GetDonateId());
            command.SendCommand();
        }

        protected void OnDonateSuccess(JsonValue data)
        {
            //先增加物品再做捐献后的增加EXP,否则会出现道具数量不够的问题
            RewardManager.GetInstance().ProcessCurrency(data, true, false);
            
            //先修改一下玩家当前的捐献次数和剩余联盟经验值
            GuildManager.GetInstance().HanlderDonate(mGuildDonateInfo, true);

            // The local count drops by one here, so UpdateDonateBtnState greys the button once it
            // reaches zero.
            GuildManager.GetInstance().ReduceDonateCount();
            // Guild activity is replaced with the response's "treasureScore" value.
            GuildManager.GetInstance().SetGuildActive(data.Get("treasureScore").GetInt());
            //刷新ui
            mDonateCtrl.RefreshDonateUIPanel();
            // The owner redraws only after all GuildManager state has changed, so it reads the new
            // values.
            mDonateCtrl.RefreshGuildCoin();
        }

        protected void OnDonateFail(JsonValue data)
        {
            // Only status code 3063 produces a tip; any other failure ends without a message.
            if (data.Get("sc").GetInt() == 3063)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("Guild_Donat_Max_Person"), true);
            }
        }

    }
}
