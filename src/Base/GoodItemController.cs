/*
 * Drives one goods entry in a VIP shop list and its purchase request. The constructor finds the
 * entry's widgets and wires the price button to OnBuy. An owner may call SetBuyToOther to aim the
 * purchase at another account, and must do so before Init, because Init and RefreshFirstPay hide
 * gift text when buying for someone else. OnBuy leads to RequestOrderNumber, which sends an order
 * request whose account and store fields depend on the buy target and the platform. A successful
 * reply goes to GamePlatform.Pay and closes the VIP panel through the controller given to Init.
 */
using GCData;
using UnityEngine;

namespace Base {
	public class GoodItemController {
	    public UILabel titleLabel;
		private bool isBuyMonthCrad = false;
	    public GameObject priceBtn;
	    private GoodsInfo goodsInfo_;
	    public UISprite iconSprite;
	    private bool isMonthCardUser_;
	    /// <summary>
	    /// Prefix for the icon sprite name; Init appends the goods icon number, so icon 7 gives
	    /// "icon_zs_7".
	    /// </summary>
	    private const string ICON_NAME = "icon_zs_";
	    public UILabel extraLabel;
		public UILabel mCardLab;
	    public UILabel priceLabel;
		public BJLanguageTextPair recommendLabel;
		public BJLanguageTextPair remainLabel;
		public GameObject recommendObj;
	    private string orderNumber_;
	    private int price_;
	    private LSharpBehavior behavior_;
	    private VipController mVipController;
		private int targetAccountType = 0;
		private int targetAreaId = 0;
		private string targetGpId = string.Empty;
		private string targetLoginId = string.Empty;
		private string targetRoleName = string.Empty;
		private bool isBuyToOther = false;

		/// <summary>
		/// Set by the first RequestOrderNumber call. While it is true, later calls only show a
		/// too-fast tip and send nothing.
		/// </summary>
		private bool IsClickBuyItem = false;

		public GoodItemController(LSharpBehavior behavior) {
			behavior_ = behavior;
			InitItemInfo(); 
		}

		/// <summary>
		/// Sets isBuyToOther, which also makes RequestOrderNumber send the stored target fields and
		/// add chargerName.
		/// </summary>
		public void SetBuyToOther(string targetGpId, string targetLoginId, int targetAccountType, int targetAreaId, string targetRoleName){
			this.isBuyToOther = true;
			this.targetGpId = targetGpId;
			this.targetLoginId = targetLoginId;
			this.targetAccountType = targetAccountType;
			this.targetAreaId = targetAreaId;
			this.targetRoleName = targetRoleName;
		}

	    void InitItemInfo() {
	        titleLabel = behavior_.GetLabel("vip_good_month_item_title");
	        priceBtn = behavior_.GetCtrl("price_btn");
	        extraLabel = behavior_.GetLabel("vip_good_normal_extra");
	        priceLabel = behavior_.GetLabel("vip_goods_price");
			remainLabel = behavior_.GetTextPair("vip_goods_remaintime");
			recommendLabel = behavior_.GetTextPair ("recommend_label");
	        iconSprite = behavior_.GetSprite("good_item_icon");
			mCardLab = behavior_.GetLabel ("good_item_card_type");
			mCardLab.text = string.Empty; //BJ特有物体
			recommendObj = behavior_.GetCtrl ("recommend_bg");
			this.extraLabel.gameObject.SetActive (false);

	        UIEventListener.Get(priceBtn).onClick = OnBuy;
			this.recommendObj.gameObject.SetActive (true);
	    }
	    public void Start(){
	      
	    }

	    public void Init(GoodsInfo goodsInfo, VipController vipController) {
	        this.goodsInfo_ = goodsInfo;
			this.mVipController = vipController;
	        // Type 2 is shown as a month card, 3 as a final card and 1 as a first-pay item. Any
	        // other type shows its money gift line only when the gift is non-zero and the entry is
	        // for the player's own account.
	        if (goodsInfo_.GetType() == 2) {
	            RefreshMonthCard();
	        } else if (goodsInfo_.GetType() == 3) {
	            RefreshFinalCard();
	        } else if (goodsInfo_.GetType() == 1) {
				RefreshFirstPay();
			} else {
				if(goodsInfo_.GetMoneyGift() != 0 && !isBuyToOther) {
					this.remainLabel.label.text = string.Format(LanguageManager.GetInstance().GetText("goodInfoMoneyGiftLab"), goodsInfo_.GetMoneyGift());
				}else {
					this.remainLabel.label.gameObject.SetActive(false);
				}
			}
	        titleLabel.text = LanguageManager.GetInstance().GetText(goodsInfo_.GetName());
	        // The default price built from the goods price is replaced by the platform's localized
	        // price for the IAP id whenever that string is non-empty.
	        priceLabel.text = GamePlatform.GetInstance().GetDefaultPrice(goodsInfo_.GetPrice().ToString());
			string localizedPrice = GamePlatform.GetInstance().GetLocalizedPrice(goodsInfo.GetIapId());
			if (!string.IsNullOrEmpty (localizedPrice)) {
				priceLabel.text = localizedPrice;
			}
			recommendLabel.Refresh();
			iconSprite.spriteName = ICON_NAME + goodsInfo_.GetIcon().ToString();
	    }

		private void RefreshFirstPay() {
			// A first-pay item the player already bought, matched by its local IAP id, falls back
			// to the money gift line like a normal item. Otherwise it shows the first-pay bonus
			// text with GetMoney, which is hidden when buying for someone else.
			if (VipManager.GetInstance().GetBoughtGoodIds().Contains(goodsInfo_.GetLocalIap())) {
				//已经购买
				if(goodsInfo_.GetMoneyGift() != 0 && !isBuyToOther) {
					this.remainLabel.label.text = string.Format(LanguageManager.GetInstance().GetText("goodInfoMoneyGiftLab"), goodsInfo_.GetMoneyGift());
				}else {
					this.remainLabel.label.gameObject.SetActive(false);
				}
			} else {
				string goodDesc = string.Empty;
				if (goodsInfo_.GetDesc () != string.Empty) {
					goodDesc = "+" + goodsInfo_.GetDesc();
				} else {
					goodDesc = goodsInfo_.GetDesc();
				}
				if(isBuyToOther) {
					this.remainLabel.label.gameObject.SetActive(false);
				}else {
					this.remainLabel.label.text = string.Format(LanguageManager.GetInstance().GetText("first_pay_send_lab"), goodsInfo_.GetMoney());
					this.remainLabel.label.gameObject.SetActive(true);
				}
				extraLabel.gameObject.SetActive(false);
			}
	    }

		private void RefreshMonthCard() {
			remainLabel.label.gameObject.SetActive (false);
			extraLabel.gameObject.SetActive(false);
			// The card text uses the money and gift of the month card goods from VipManager, not
			// this entry's own goods values.
			mCardLab.text = string.Format (LanguageManager.GetInstance ().GetText ("diamond_card_reward_message"), VipManager.GetInstance ().GetGoodInfo (ShopGoodsType.MonthCard).GetMoney ().ToString (), VipManager.GetInstance ().GetGoodInfo (ShopGoodsType.MonthCard).GetMoneyGift ().ToString ());
	        if (VipManager.GetInstance().GetGiftInfo() != null) {
	            //已经购买月卡
	            isMonthCardUser_ = true;
			}

	    }

	    private void RefreshFinalCard() {
			remainLabel.label.gameObject.SetActive (false);
			extraLabel.gameObject.SetActive(false);
			mCardLab.text = string.Format (LanguageManager.GetInstance ().GetText ("diamond_card_reward_message"), VipManager.GetInstance ().GetGoodInfo (ShopGoodsType.FinalCard).GetMoney ().ToString (), VipManager.GetInstance ().GetGoodInfo (ShopGoodsType.FinalCard).GetMoneyGift ().ToString ());
	    }

	    public GoodsInfo GetGoodsInfo() {
	        return goodsInfo_;
	    }

	    public void OnBuy(GameObject go) {
			// On BJHome, AliOrWXPayCtrl is created with RequestOrderNumber as its callback;
			// elsewhere the order is requested at once.
			if (GamePlatform.GetInstance ().IsBJHome ()) {
				AliOrWXPayCtrl.Create (RequestOrderNumber);
			} else {
				RequestOrderNumber ();
			}
	    }

	    private void RequestOrderNumber(){
			if (IsClickBuyItem) {
				WeakTipController.Create(LanguageManager.GetInstance().GetText("tip_click_to_fast", "点击速度过快，请稍后再试！"), true);
				return;
			}
			else {
				IsClickBuyItem = true;
			}

	        SocketNetCommand command = new SocketNetCommand(302, RequestOrderNumberSuccess, RequestOrderNumberFail);
			command.SetHost(PlatformMetaData.Instance.slbHost);
			command.SetPort(PlatformMetaData.Instance.slbPort);
			command.AddField("goodId", goodsInfo_.GetID ());
			// Buying for another account sends the stored target fields plus the buyer's name as
			// chargerName. Otherwise login, server, account type and role come from the current
			// session and player.
			if (isBuyToOther) {
				command.AddField("targetGpId", targetGpId);
				command.AddField("loginId", targetLoginId);
				command.AddField("areaId", targetAreaId);
				command.AddField("accountType", targetAccountType);
				command.AddField("roleName", targetRoleName);
				command.AddField("chargerName", PlayerInfo.GetInstance ().GetName ());
			}
			else {
				command.AddField ("loginId", SessionManager.GetInstance ().GetLoginId ());
				command.AddField ("areaId", SessionManager.GetInstance ().GetCurrentServerId ());
				command.AddField ("accountType", SessionManager.GetInstance ().GetAccountType ());
				command.AddField ("roleName", PlayerInfo.GetInstance ().GetName ());
			}

			// The UC account id is added on top of whichever store branch follows.
			if (GamePlatform.GetInstance().IsUc()) {
				command.AddField("accountId", SessionManager.GetInstance().GetLoginAccount(PlatformMetaData.Instance.SdkType));
			}
	        // The first matching branch sets the store fields. Indonesia UC sends the platform
	        // store id with "_uc" appended. The Tencent build sends "yingyongbao" plus the
	        // session's login keys, with the server as zoneId. BJHome sends "vx" for session
	        // payType 1, "ali" for 2, and no storeId for other values. All other platforms send
	        // the plain store id.
	        if (PlatformMetaData.Instance.isIndonesiaUC && GamePlatform.GetInstance().IsIndonesia()) {
	            command.AddField("storeId", GamePlatform.GetInstance().GetStoreId() + "_uc");
	        } else if (PlatformMetaData.Instance.IsMXWTencent) {
	            command.AddField("storeId", "yingyongbao");
	            command.AddField("type", SessionManager.GetInstance().type);
				command.AddField("openId", SessionManager.GetInstance().openId);
				command.AddField("openKey", SessionManager.GetInstance().openKey);
				command.AddField("txpf", SessionManager.GetInstance().pf);
				command.AddField("pfKey", SessionManager.GetInstance().pfkey);
				command.AddField("zoneId", SessionManager.GetInstance().GetCurrentServerId());
			} else if (GamePlatform.GetInstance().IsBJHome()) {
				if(SessionManager.GetInstance().payType == 1) {
					command.AddField("storeId", "vx");
				}else if(SessionManager.GetInstance().payType == 2) {
					command.AddField("storeId", "ali");
				}
			}
			else {
				command.AddField("storeId", GamePlatform.GetInstance().GetStoreId());
			}
			 SocketManager.GetInstance().Send(command);
	    }
	    private void RequestOrderNumberSuccess(JsonValue json) {
	        // Hands the order reply and goods to the platform payment, then closes the VIP panel.
	        GamePlatform.GetInstance().Pay(json, goodsInfo_);
	        mVipController.ExitPanel();
	    }
	    private void RequestOrderNumberFail(JsonValue json) {
	        // Only status 10011 is handled here: it shows the cannot-pay tip and closes the panel.
	        // Other codes do nothing in this method.
	        int statusCode = json.Get("sc").GetInt();
	        if (statusCode == 10011) {
	            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("account_can_not_pay"), true);
	            mVipController.ExitPanel();
	        }
	    }
	}
}
