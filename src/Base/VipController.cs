/*
 * Runs the VIP purchase panel. The constructor finds the panel's controls through the
 * LSharpBehavior, wires their click handlers, places the buttons, and listens for the root's
 * "NextFrame" event. On that event it sends socket command 301 for the store's goods. The reply
 * builds the VIP info view, stores the goods in VipManager and rebuilds the goods grid, sorted and
 * filtered, from a card prefab. The detail button closes this panel and opens VipDetailPanel a
 * frame later, and state such as goods and tip flags is shared through the VipManager singleton.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using static GCData.DiSanFangShop;


namespace Base
{
	/// <summary>
	/// This is a plain class rather than a MonoBehaviour, so coroutines and lookups run through the
	/// LSharpBehavior it is given.
	/// </summary>
	public class VipController
	{
		public BJLanguageTextPair titleLabel;
		public GameObject vipInfoItem;
		public UIScrollView scrollView;
		public UIWidget downContainer;
		public UIGrid container;
        public GameObject preMonthCard;
		public GameObject preMonthCardCopy;
        public GameObject preNormalItem;
		public GameObject upper;
		public GameObject rightBtn;
		public GameObject preVipDetailItem;
		private UIComponent root_;
		
		private LSharpBehavior behavior_;
        protected List<GameObject> firstPayRewards_ = new List<GameObject>();
		
		/// <summary>
		/// Holds one controller per card now in the grid; RefreshDown clears it and refills it on
		/// each rebuild.
		/// </summary>
		protected List<GoodItemController> goodsControllers_ = new List<GoodItemController>();
		/// <summary>
		/// All setup runs from here, and behavior_ must be assigned first because every control
		/// lookup goes through it.
		/// </summary>
		public VipController(LSharpBehavior behavior)
		{
			behavior_ = behavior;
			InitStart();
		}
		
        public void InitStart()
		{	
			// In copy/QA sessions the "copy_" grid and card are preferred. If the copy card is not
			// found, both the grid and the card fall back to the normal ones, so the two always
			// come from the same set.
			if (SessionManager.GetInstance().IsCopyAndQa())
			{
				this.preMonthCard = behavior_.GetCtrl("copy_month_card_obj");
				this.container = behavior_.GetGrid ("copy_grid");
				
				if (!preMonthCard)
				{
					this.container = behavior_.GetGrid("down_container_grid");
					this.preMonthCard = behavior_.GetCtrl ("pre_month_card_obj");
				}
			}
			else
			{
				this.container = behavior_.GetGrid("down_container_grid");
				this.preMonthCard = behavior_.GetCtrl ("pre_month_card_obj");
			}
			
			// root_ must be set before Init, which registers the NextFrame listener on it.
			this.root_ = this.behavior_.gameObject.GetComponent<UIComponent>();
			mCamera = UIManager.GetInstance().camera3D;
			this.tipIcon = behavior_.GetCtrl("tipIcon");
			this.titleLabel = behavior_.GetTextPair("vip_title");
			this.titleLabel.Refresh();
			this.vipInfoItem = behavior_.GetCtrl("vip_info_item");
			this.downContainer = behavior_.GetWidget("down_container_widget");
			this.upper = behavior_.GetCtrl("vip_upper");
			this.rightBtn = behavior_.GetCtrl ("vip_own_info_right_btn");
			mExitBtn = behavior_.GetCtrl("ReturnButton");
			mExitBg = behavior_.GetCtrl("exit_bg");
            moreBtn = behavior_.GetCtrl("more_btn");

			vipUpperObj = behavior_.GetCtrl ("vip_upper");
			vipDownObj = behavior_.GetCtrl ("vip_down");
			
			mofangMoreBtnLabel = behavior_.GetLabel("mofang_more_btn_label");
			mofangMoreBtnLabel.text = LanguageManager.GetInstance().GetText("mofang_more_btn_label");
			
			 UIEventListener.Get(rightBtn).onClick = OnShowVipDetail;
             UIEventListener.Get(mExitBtn).onClick = OnExit;
             UIEventListener.Get(mExitBg).onClick = OnExit;
			UIEventListener.Get(moreBtn).onClick = this.OnMore;
			
			Init ();
			
			// Clears the outside tip flag and broadcasts notif_ui 10065 as false. The in-panel tip
			// icon still follows VipManager.inTip, which OnShowVipDetail clears.
			VipManager.GetInstance().outTip = false;
			EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10065, false);
			
			tipIcon.SetActive(VipManager.GetInstance().inTip);
		}
		
		private void CreateVipView()
		{
			VipInfoView infoView = BaseBehavior.GetControllerObj<VipInfoView>(this.vipInfoItem);
			infoView.Init(true);
		}
		
		private void Init ()
		{
			// The goods request waits for the root's "NextFrame" event, and the listener is keyed
			// by this behavior's instance id.
			this.root_.AddEventListener("NextFrame", NextFrame, this.behavior_.GetInstanceID().ToString());
			
			Vector3 moheLocalPosition = rightBtn.transform.localPosition;
			// The more button shows only on Indonesia, BJThailand or Benjie, with hero level ≥
			// moreBtnOpenLevel, outside QA and with moreBtnAndroidOpen == 1. In that case the
			// detail button sits at x=440, otherwise at 520. For example, level 30 with open level
			// 20 but flag 0 hides the button and uses 520.
			if (GamePlatform.GetInstance().IsIndonesia() || 
			    GamePlatform.GetInstance().IsBJThailand() || 
			    GamePlatform.GetInstance().IsBenjie())
			{
            	if (GlobalConfig.GetInstance().moreBtnOpenLevel <= HeroManager.GetInstance().GetHeroInfo().GetLevel() && !SessionManager.GetInstance().IsForQA())
				{
				   moreBtn.SetActive(true);
				   moheLocalPosition.x = 440;
				   if (GlobalConfig.GetInstance().moreBtnAndroidOpen == 1)
					{
						moreBtn.SetActive(true);
						moheLocalPosition.x = 440;
					}
				   else
					{
						moreBtn.SetActive(false);
						moheLocalPosition.x = 520;
					}
				}
			    else
				{
					moreBtn.SetActive(false);
					moheLocalPosition.x = 520;
				}
			}
			else
			{
				moreBtn.SetActive(false);
				moheLocalPosition.x = 520;
			}
			rightBtn.transform.localPosition = moheLocalPosition;
			
			// Copy/QA sessions use their own fixed positions for the upgrade-info block and the
			// bottom block.
			if (SessionManager.GetInstance().IsCopyAndQa())
			{
				vipUpperObj.transform.localPosition = new Vector3(580,-780,0);
				vipDownObj.transform.localPosition = new Vector3(660,-370,0);
			}
			else
			{
				vipUpperObj.transform.localPosition = new Vector3(580,-100,0);
				vipDownObj.transform.localPosition = new Vector3(660,-510,0);
			}
			
		}
		
		private void NextFrame(GameObject go)
		{
			this.RequestGoods();
		}
		
		private void RequestGoods()
		{
			// The request goes to the SLB host and port, is signed, and carries the platform's
			// store id. The reply arrives in RequestGoodsSuccess.
			SocketNetCommand _cmd = new SocketNetCommand((short)301, RequestGoodsSuccess);
			_cmd.SetHost(PlatformMetaData.Instance.slbHost);
            _cmd.SetPort(PlatformMetaData.Instance.slbPort);
			_cmd.UseSign();
			_cmd.AddField("storeId", GamePlatform.GetInstance().GetStoreId());
			SocketManager.GetInstance().Send(_cmd);
		}
		
		/// <summary>
		/// The view is built first, then the container disable is scheduled, and the goods are
		/// stored in VipManager before RefreshDown reads them back.
		/// </summary>
		protected virtual void RequestGoodsSuccess(JsonValue jsonData)
		{
            CreateVipView();
			this.RefreshTablePos();
			
			VipManager.GetInstance().SetGoods(jsonData.Get("goods"));
			RefreshDown();
		}
		
		protected virtual void RefreshDown()
		{
			// Old cards and their controllers are removed, and the prefab itself is hidden so that
			// only its clones show.
			BJUtility.ClearChild(this.container.gameObject);
			this.goodsControllers_.Clear();
			this.preMonthCard.SetActive(false);
			
			List<GoodsInfo> goods = VipManager.GetInstance().GetGoods();
			// Repeated adjacent swaps order the list in place: type 2 first, then type 3, then the
			// rest by rising price. For example, [type1 $60, type3, type2, type1 $30] becomes
			// [type2, type3, $30, $60] after two passes.
			for (int i = 0; i < goods.Count; i++)
			{
				for (int j = 0; j < goods.Count - 1; j++)
				{
					if (goods[j].GetType() == 2)
					{
						continue;
					}
					else if (goods[j+1].GetType() == 2)
					{
						GoodsInfo goodTmp = goods[j+1];
						goods[j+1] = goods[j];
						goods[j] = goodTmp;
					}
					else if (goods[j].GetType() == 3)
					{
						continue;
					}
					else if (goods[j+1].GetType() == 3)
					{
						GoodsInfo goodTmp = goods[j+1];
						goods[j+1] = goods[j];
						goods[j] = goodTmp;
					}
					else if (goods[j].GetPrice() > goods[j+1].GetPrice())
					{
						GoodsInfo goodTmp = goods[j+1];
						goods[j+1] = goods[j];
						goods[j] = goodTmp;
					}
				}
			}
			
			foreach (GoodsInfo goodsInfo in goods)
			{
				// Goods whose type is above 1000 never get a card.
				if(goodsInfo.GetType () > 1000)
				{
					continue;
				}
				
				// Type 2 and 3 cards are skipped in QA, or when diamond_card_is_open parses to 0
				// (int.Parse throws on a non-numeric value). Because && binds tighter than ||,
				// type 2 is also skipped when a month card is owned and its parsed end time is
				// above 3, and type 3 whenever a final card is owned.
				if (goodsInfo.GetType () == 2 || goodsInfo.GetType () == 3)
				{					
					if (SessionManager.GetInstance().IsForQA())
					{
						continue;
					}
					if (int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("diamond_card_is_open")) == 0)
					{
						continue;
					}
					if (goodsInfo.GetType () == 2
						&& VipManager.GetInstance().HasCard(CardType.monthCard)
						&& int.Parse(VipManager.GetInstance().GetMonthCardInfo().GetEndTime()) > 3
					    || goodsInfo.GetType () == 3
						&& VipManager.GetInstance().HasCard(CardType.finalCard))
					{
						continue;
					}
				}
				
				// Each kept good is cloned from the prefab under the grid and given this
				// controller as owner. Reposition then lays out every card at once.
				GameObject goodObj =  NGUITools.AddChild(this.container.gameObject, this.preMonthCard);
				goodObj.SetActive(true);
				GoodItemController goodController = BaseBehavior.GetControllerObj<GoodItemController> (goodObj);
				goodController.Init(goodsInfo, this);
				this.goodsControllers_.Add(goodController);
			}
			
			this.container.Reposition();
		}
		
		public void ExitPanel()
		{
			this.root_.End ();
		}
		
		public void RefreshTablePos()
		{	
			behavior_.StartCoroutine(this.DelayCloseContainer());
		}
		
		/// <summary>
		/// yield return 1 only waits one frame; the bottom container widget is then disabled.
		/// </summary>
		private IEnumerator DelayCloseContainer()
		{
			yield return 1;
			this.downContainer.enabled = false;
		}
		
		/// <summary>
		/// The detail panel is created a frame after this one closes, in a coroutine started on
		/// GameManager rather than behavior_. Opening the detail view also clears the in-panel tip
		/// flag.
		/// </summary>
		public void OnShowVipDetail(GameObject go)
		{
            root_.CloseImmediately(false);
			Debug.Log("[OnShowVipDetail]");
			GameManager.GetInstance().StartCoroutine(WaitCreat());
			VipManager.GetInstance().inTip = false;
		}
		
		private IEnumerator WaitCreat()
		{
			yield return 0;

			GameObject obg = AssetBundleLoad.Instance.CreateGameObject("VipDetailPanel");
		}
		
		private void OnExit(GameObject go)
		{
			this.root_.End();
		}
		
		/// <summary>
		/// Set to the UI manager's 3D camera in InitStart.
		/// </summary>
		Camera mCamera;
		GameObject mExitBtn;
		GameObject mExitBg;
	 
		GameObject moreBtn;					
		UILabel mofangMoreBtnLabel;					

		GameObject tipIcon;
		GameObject vipUpperObj; //用来存放vip升级信息的 Obj
		GameObject vipDownObj;  //用来存放底部n个项目图片的 Obj
		
		public ChoosePayOffersGiftCtrl choosePayOffersGiftCtrl;
		
		/// <summary>
		//印尼充值
		/// </summary>
		public ChoosePayFormCtrl choosePayFormCtrl;
		/// <summary>
		/// Thailand and every platform other than Indonesia open the offers-gift form; Indonesia
		/// opens the payment form. Each call stores the created controller in its field.
		/// </summary>
		public virtual void OnMore(GameObject go = null)
		{
			if(GamePlatform.GetInstance().IsBJThailand())
			{
				choosePayOffersGiftCtrl = ChoosePayOffersGiftCtrl.Create(null, false);
			}
			else if(GamePlatform.GetInstance().IsIndonesia())
			{
				choosePayFormCtrl = ChoosePayFormCtrl.Create();
			}
			else
			{
				choosePayOffersGiftCtrl = ChoosePayOffersGiftCtrl.Create(null, false);
			}
		}
		
		/// <summary>
		/// 准备跨品牌版
		/// P_C商城
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnPC(GameObject go)
		{
			BjShopMoreController.SetShopType(Di_san_fang.p_c);
			GameObject temp = AssetBundleLoad.Instance.CreateGameObject("BjShopMorePanel");
		}

        /// <summary>
		/// 准备跨品牌版
		/// P_U商城
		/// </summary>
		/// <param name="go">Go.</param>
        private void OnPU(GameObject go)
		{
			BjShopMoreController.SetShopType(Di_san_fang.p_u);
			GameObject temp = AssetBundleLoad.Instance.CreateGameObject("BjShopMorePanel");
		}
		

		 /// <summary>
		/// 准备跨品牌版
		/// P_B商城
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnPB(GameObject go)
		{
			BjShopMoreController.SetShopType(Di_san_fang.p_b);
			GameObject temp = AssetBundleLoad.Instance.CreateGameObject("BjShopMorePanel");
		}
		
	}
}
