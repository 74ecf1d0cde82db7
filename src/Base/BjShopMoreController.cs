/*
 * Builds the extra recharge shop panel. The constructor looks up the panel's widgets, wires the
 * exit and payment-option buttons, and registers for the "NextFrame" event, which triggers a goods
 * request to the server. The reply is parsed into data_. RefreshDown then clones the hidden item
 * template once per shown goods entry and hands each clone's WebGoodItemController its goods, this
 * controller and the shop type. The shop type and the buy-for-other flag are static, so
 * SetShopType and SetIsOtherBuy can set them outside any instance; they are read when goods are
 * requested or items are built.
 */
using GCData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Base;

namespace Base {
	public class BjShopMoreController  {
	    private List<GoodsInfo> data_ = new List<GoodsInfo>();

	    /// <summary>
	    /// Store choice shared by every instance. It stays at enum value 0 until SetShopType is
	    /// called, and RequestGoods reads it when it builds the request.
	    /// </summary>
	    private static DiSanFangShop.Di_san_fang mShopType = 0;
		private int payType = 1;
	    public UILabel titleLabel;				//标题
	    public UIWidget downContainer;
	    public UIGrid container;
	    public GameObject preMonthCard;
	    public GameObject preNormalItem;
	    private UIComponent root_;
	    private LSharpBehavior behavior_;
	    private Camera mCamera;
	    private GameObject mExitBtn;
	    private GameObject mExitBg;

		//第三方支付的选择
		private UILabel thirdMaiTitleLabel;
		private GameObject maiObj;
		private GameObject maiSelectObj;
		private GameObject cardMaiObj;
		private GameObject cardMaiSelectObj;
		private GameObject otherMaiObj;
		private GameObject otherMaiSelectObj;
		private GameObject trueMaiObj;
		private GameObject trueMaiSelectObj;
		/// <summary>
		/// When true, every item built by RefreshDown is set to buy for the couple partner.
		/// OnDestroy sets it back to false so the static value does not carry into a later panel.
		/// </summary>
		private static bool IsOtherBuy = false;

	    //第一充值特惠领取的控件物体
		private List<GameObject> firstPayRewards_ = new List<GameObject>();
	    private List<WebGoodItemController> goodsControllers_ = new List<WebGoodItemController>();
		public BjShopMoreController(LSharpBehavior behavior) {
			behavior_ = behavior;
			InitStart();
		}
	    public static void SetShopType( DiSanFangShop.Di_san_fang type) {
	        mShopType = type;
	    }
	    /// <summary>
	    /// Widgets must be fetched before the handlers are wired and before OnMai runs, since OnMai
	    /// toggles the selection objects looked up here.
	    /// </summary>
	    public void InitStart()
	    {
	        root_ = behavior_.gameObject.GetComponent<UIComponent>();
	        mCamera = UIManager.GetInstance().camera3D;
	        titleLabel = behavior_.GetLabel("vip_title");
	        titleLabel.text = LanguageManager.GetInstance().GetText("more_recharge_title");
	        downContainer = behavior_.GetWidget("down_container_widget");
	        container = behavior_.GetGrid("down_container_grid");
	        preMonthCard = behavior_.GetCtrl("web_good_obj");
	        mExitBtn = behavior_.GetCtrl("ReturnButton");
	        mExitBg = behavior_.GetCtrl("exit_bg");
			thirdMaiTitleLabel = behavior_.GetLabel("third_mai_title");
			thirdMaiTitleLabel.text = LanguageManager.GetInstance ().GetText ("select_third_mai");
			maiObj = behavior_.GetCtrl("mai_obj");
			maiSelectObj = behavior_.GetCtrl("mai_selected_obj");
			cardMaiObj = behavior_.GetCtrl("card_obj");
			cardMaiSelectObj = behavior_.GetCtrl("card_selected_obj");
			otherMaiObj = behavior_.GetCtrl("other_obj");
			otherMaiSelectObj = behavior_.GetCtrl("other_selected_obj");
			trueMaiObj = behavior_.GetCtrl("true_obj");
			trueMaiSelectObj = behavior_.GetCtrl("true_selected_obj");
			UIEventListener.Get(mExitBtn).onClick = OnExit;
	        UIEventListener.Get(mExitBg).onClick = OnExit;
			UIEventListener.Get(maiObj).onClick = OnMai;
			UIEventListener.Get(cardMaiObj).onClick = OnCardMai;
			UIEventListener.Get(trueMaiObj).onClick = OnTrueMai;
			UIEventListener.Get(otherMaiObj).onClick = OnOtherMai;
			Init();
			// Selects the default option, so one marker is shown and payType is 1 before any tap.
			OnMai (null);
	    }
	    void Init()
	    {
	        // The listener is keyed by this behaviour's instance ID. Goods are requested only once
	        // the event fires, not during construction.
	        root_.AddEventListener("NextFrame", NextFrame, behavior_.GetInstanceID().ToString());
	    }

	    private void NextFrame(GameObject go)
	    {
	        RequestGoods();
	    }

	    private void RequestGoods(){
			SocketNetCommand command = new SocketNetCommand(301, RequestGoodsSuccess);
			command.SetHost(PlatformMetaData.Instance.slbHost);
			command.SetPort(PlatformMetaData.Instance.slbPort);
			command.UseSign();
	        // The p_x_th store is sent as "web"; every other store is sent by its enum name from
	        // ToString.
	        if (mShopType == DiSanFangShop.Di_san_fang.p_x_th) {
	            command.AddField("storeId", "web");
	        } else {
	            command.AddField("storeId", mShopType.ToString());
	        }
			SocketManager.GetInstance().Send(command);
	    }
	    private void RequestGoodsSuccess(JsonValue jsonData) {
			// Starts a coroutine that disables downContainer one frame later, after the items
			// below have been added in this same call.
			RefreshTablePos();
	        JsonValue goodsObj = jsonData.Get("goods");
	        for (int i = 0; i < goodsObj.GetLength(); i++) {
	            GoodsInfo goodsInfo = new GoodsInfo();
	            goodsInfo.Init(goodsObj.Get(i));
	            data_.Add(goodsInfo);
	        }
	        RefreshDown();
	    }

	    private void RefreshDown() {
	        // Old clones and their controllers are dropped first, so each refresh rebuilds the
	        // list from data_.
	        BJUtility.ClearChild(container.gameObject);
	        goodsControllers_.Clear();
	        // The template is hidden, so clones made from it start inactive and are switched on
	        // one by one.
	        preMonthCard.SetActive(false);
	        foreach (GoodsInfo goodInfo in data_) {
	            // Types above 1000 are never shown. Card types 2 and 3 are both hidden when
	            // diamond_card_is_open parses to 0. Type 2 is also hidden while the player holds a
	            // month card whose end time parses above 3 (for example "5" hides it and "2" keeps
	            // it). Type 3 is hidden while the player holds a final card.
	            if (goodInfo.GetType() > 1000) continue;
	            if (goodInfo.GetType() == 2 || goodInfo.GetType() == 3) {
	                if (int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("diamond_card_is_open")) == 0) {
	                    continue;
	                }
	                //月卡
	                if (goodInfo.GetType() == 2 && VipManager.GetInstance().HasCard(CardType.monthCard) && int.Parse(VipManager.GetInstance().GetMonthCardInfo().GetEndTime()) > 3) {
	                    continue;
	                }
	                //终身
	                if (goodInfo.GetType() == 3 && VipManager.GetInstance().HasCard(CardType.finalCard)) {
	                    continue;
	                }
	            }
	            
	            GameObject controllerObj = NGUITools.AddChild(container.gameObject, preMonthCard);
	            controllerObj.SetActive(true);
	            WebGoodItemController monCtrl = BaseBehavior.GetControllerObj<WebGoodItemController>(controllerObj);
				// The buy-for-other target, taken from MarriageManager's couple value as text, is
				// set before Init.
				if (IsOtherBuy) {
					monCtrl.SetBuyToOther(MarriageManager.GetInstance().mCouple.ToString());
				}
	            monCtrl.Init(goodInfo, this, mShopType);
	            goodsControllers_.Add(monCtrl);
	        }
	        container.Reposition();
	    }

		public static void SetIsOtherBuy(bool tga) {
			IsOtherBuy = tga;
		}

	    public void ExitPanel() {
			root_.End ();
	    }

		public void OnDestroy(){
			IsOtherBuy = false;
		}

	    private void RefreshTablePos(){
			behavior_.StartCoroutine (DelayCloseContainer ());
	    }

		IEnumerator DelayCloseContainer(){
			// Waits one frame before turning off the container widget.
			yield return 1;
			downContainer.enabled = false;
		}
	    private void OnExit(GameObject go) {
	        root_.End();
	    }

		/// <summary>
		/// Each option handler sets payType to its own value and shows only its own selection
		/// marker, so exactly one marker is visible.
		/// </summary>
		private void OnMai(GameObject go){
			payType = 1;
			maiSelectObj.gameObject.SetActive (true);
			cardMaiSelectObj.gameObject.SetActive (false);
			trueMaiSelectObj.gameObject.SetActive (false);
			otherMaiSelectObj.gameObject.SetActive (false);
		}

		private void OnCardMai(GameObject go){
			payType = 341;
			maiSelectObj.gameObject.SetActive (false);
			cardMaiSelectObj.gameObject.SetActive (true);
			trueMaiSelectObj.gameObject.SetActive (false);
			otherMaiSelectObj.gameObject.SetActive (false);
		}

		private void OnTrueMai(GameObject go){
			payType = 340;
			maiSelectObj.gameObject.SetActive (false);
			cardMaiSelectObj.gameObject.SetActive (false);
			trueMaiSelectObj.gameObject.SetActive (true);
			otherMaiSelectObj.gameObject.SetActive (false);
		}

		private void OnOtherMai(GameObject go){
			payType = 331;
			maiSelectObj.gameObject.SetActive (false);
			cardMaiSelectObj.gameObject.SetActive (false);
			trueMaiSelectObj.gameObject.SetActive (false);
			otherMaiSelectObj.gameObject.SetActive (true);
		}

		/// <summary>
		/// Returns the value set by the last option tapped, or 1 from the OnMai call made during
		/// setup.
		/// </summary>
		public int GetPayType(){
			return payType;
		}
	}
}
