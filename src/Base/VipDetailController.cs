/*
 * Drives the VIP detail panel, a MonoBehaviour whose Awake wires the buttons and shows the
 * player's current VIP level. The previous and next buttons step mSelectedLevel between 0 and
 * VipManager's max level, and each step rebuilds the right side: privilege rows, reward icons, two
 * price grids, the eidolon model, the buy button and the required experience. Buying checks
 * locally for a reached level, a gift not yet bought and enough cost items, then sends socket
 * command 21807. On success the level goes into PlayerInfo's bought list, which also drives the
 * previous/next tip icons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	public class VipDetailController : MonoBehaviour
	{
		public BJLanguageTextPair titleLabel;
		public GameObject vipInfoItem;
		/// <summary>
		/// Privilege rows now in rightOneUIGrid; its count decides whether ClearSubItems clears the
		/// grid.
		/// </summary>
		public List<VIPListSubItemController> listSubItems_ = new List<VIPListSubItemController>();
		public UIMoveToItemAction moveAction;
		public GameObject preTipIcon;
		public GameObject nextTipIcon;

		public UITable rightOneUIGrid;
		public UIGrid rightTwoUIGrid;
		public GameObject vipListSubItemPre;

		public GameObject rightBtn;

		public GameObject upside;
		public BJLanguageTextPair firTitleLabel;
		public BJLanguageTextPair secTitleLabel;
		public BJLanguageTextPair mTrdTitleLabel;

		/// <summary>
		/// Reward icons now shown; its count also gates the clearing of both price grids in
		/// ClearGiftItems.
		/// </summary>
		public List<GameObject> giftItems_ = new List<GameObject>();

		public UIComponent root_;
	
		public GameObject preVipBtn;
		public GameObject nextVipBtn;
		public UILabel preVipLabel;
		public UILabel nextVipLabel;
		
		/// <summary>
		/// The level whose details are shown, kept between 0 and VipManager.GetMaxLevel() by the
		/// previous and next handlers.
		/// </summary>
		public int mSelectedLevel = 0;
		
		public GameObject preIconParent;
		public GameObject preIconSprite;
		
		public GameObject eidolonModelParent;
		public UILabel eidolonInfoName;
		public UILabel eidolonInfoStar;
		public GameObject eidolonParent;
		public GameObject buyGiftBtn;
		public UILabel buyBtnLabel;
	
		
		public GameObject turnPageBtn;
		
		public UIMoveToItemAction mMoveAction;
		public const string BUY_BTN_ICON = "btn_huang_1";
		/// <summary>
		/// Number of items treated as one page by OnTurnPage.
		/// </summary>
		public const int pageItemCount = 6;

		public int realEidolonNum_ = 0;

		public GameObject preGiftPriceObj;
		public UIGrid oldGiftPriceGrid;
		public UIGrid newGiftPriceGrid;
		public List<GameObject> oldObjs = new List<GameObject>();
		public List<GameObject> newObjs = new List<GameObject>();

		public UISprite  redLine;
		/// <summary>
		/// Base red-line width read from the sprite in InitStart. Each normal-price item adds 120,
		/// so a base of 40 with two items gives 280.
		/// </summary>
		public  int  redLineLength = 0;
		public const int   oldObjWidth = 120;
		
		public GameObject rightObj;
		
		public BJLanguageTextPair needText;
		public UILabel needNum;
	    
		public UIScrollView prerogativeScrollView;
		public UnityEngine.Camera mCamera;
        public GameObject mExitBtn;
        public GameObject mExitBg;
		public VipDetailController()
		{

		}

        public void Awake()
		{
			this.InitStart();
		}

		/// <summary>
		/// Handlers are wired before the first refresh, and the selected level starts at the
		/// player's current VIP level.
		/// </summary>
		public void InitStart()
		{
			mCamera = UIManager.GetInstance().camera3D;
			if(redLine!=null)
			{
				redLineLength = redLine.width;
			}
			UIEventListener.Get(this.rightBtn).onClick = this.OnShowVip;
			UIEventListener.Get(this.preVipBtn).onClick = this.OnPreBtn;
			UIEventListener.Get(this.nextVipBtn).onClick = this.OnNextBtn;
			UIEventListener.Get(this.buyGiftBtn).onClick = this.OnBuyGift;
            UIEventListener.Get(this.mExitBtn).onClick = this.OnExit;
            UIEventListener.Get(this.mExitBg).onClick = this.OnExit;

			this.RefreshUppre();

			int vipLv=VipManager.GetInstance().GetVipLevel();
			this.mSelectedLevel = vipLv;
			this.RefreshRight(mSelectedLevel);
			RefreshTipIcon();
		}

		private void CreateVipView()
		{
			VipInfoView infoView = BaseBehavior.GetControllerObj<VipInfoView>(this.vipInfoItem);
			infoView.Init(false);
		}

		private void RefreshUppre()
		{
			this.titleLabel.Refresh();
			CreateVipView();
		}
		

		/// <summary>
		/// 刷新右侧的图文
		/// </summary>
		public void RefreshRight(int vipLv)
		{
			// rightObj is shown again here, because OnPreBtn and OnNextBtn hide it before they
			// refresh.
			rightObj.SetActive(true);
			
			firTitleLabel.Refresh(vipLv.ToString());
			this.secTitleLabel.Refresh();
			this.mTrdTitleLabel.Refresh();

			RefreshRightPrerogative(vipLv);
			this.RefreshRightGift(vipLv);
			SetPreNextBtnState(vipLv);
			RefreshNeedText(vipLv);
		}
		
		private void RefreshNeedText(int vipLv)
		{
			needText.Refresh();
			// Shows the experience at which the selected level starts.
			needNum.text = VipManager.GetInstance().GetVipConfigByLv(vipLv).GetStartExp().ToString();
		}

		/// <summary>
		/// 刷新右侧的特权
		/// </summary>
		private void RefreshRightPrerogative(int vipLv)
		{
			// Rows are numbered from 1 in the order VipManager returns them.
			int i = 1;
			this.ClearSubItems();

            foreach (VipItemConfig vipItemConfig in VipManager.GetInstance().GetVipItemConfigs(vipLv))
			{
				GameObject vipListSubItem = NGUITools.AddChild(this.rightOneUIGrid.gameObject, this.vipListSubItemPre);
				vipListSubItem.SetActive(true);
				VIPListSubItemController vipListSubItemController = BaseBehavior.GetControllerObj<VIPListSubItemController>(vipListSubItem);
				vipListSubItemController.Init(vipItemConfig, i);

				this.listSubItems_.Add(vipListSubItemController);
				++i;
			} 

			this.rightOneUIGrid.Reposition();
			// The grid is laid out at once, then again after one frame plus 0.3 s through
			// repositionNow.
			this.StartCoroutine(this.RepostionWait());		
		}

		private System.Collections.IEnumerator RepostionWait()
		{
			yield return 0;
			yield return new WaitForSeconds(0.3f);
			this.rightOneUIGrid.repositionNow = true;
		}
		
		
		private void RefreshEquipStar(KnapsackItem item, GameObject itemObj)
		{
			KnapsackItemController itemController = BaseBehavior.GetControllerObj<KnapsackItemController>(itemObj);
			int itemId = item.GetItemType();
			if(GlobalConfig.GetInstance().IsEquipmentById(itemId))
			{
				HeroEquipmentConfig equip = HeroManager.GetInstance().GetEquipmentByType(itemId); 
				// For equipment the icon shows stars instead of a count, so the number holder is
				// hidden.
				itemController.RefreshEquipmentStar(equip.GetStar(), "xx|");
				itemObj.transform.Find("num_parent").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 刷新右侧的奖励
		/// </summary>
		private void RefreshRightGift(int vipLv)
		{
			this.ClearGiftItems();
			int eidolonId = 0;
			// An eidolon id of 0 makes ShowEidolonModel hide the model area.
			eidolonId = VipManager.GetInstance().GetVipConfigByLv(vipLv).GetGiftEidolonId();
			foreach(KnapsackItem item in VipManager.GetInstance().GetVipConfigByLv(vipLv).GetRewardInfo().GetItems())
			{
				GameObject itemObj = KnapsackItemController.Create(this.preIconParent, this.rightTwoUIGrid.gameObject,item, false, false);
			    RefreshEquipStar(item, itemObj);
				SetGiftIcon(itemObj);
				this.giftItems_.Add(itemObj);
			}
			// Each price grid hides when its list is empty. Both grids are shown first, so a later
			// level with prices shows them again.
			newGiftPriceGrid.gameObject.SetActive(true);
			oldGiftPriceGrid.gameObject.SetActive(true);
			if (VipManager.GetInstance().GetVipConfigByLv(vipLv).GetCostInfo().GetVipGiftCostItems().Count == 0)
			{
				newGiftPriceGrid.gameObject.SetActive(false);
			}
			if (VipManager.GetInstance().GetVipConfigByLv(vipLv).GetNormalCostInfo().GetVipGiftNormalCostItems().Count == 0)
			{
				oldGiftPriceGrid.gameObject.SetActive(false);
			}
			foreach (KnapsackItem item in VipManager.GetInstance().GetVipConfigByLv(vipLv).GetCostInfo().GetVipGiftCostItems())
			{
				GameObject itemObj = KnapsackItemController.Create(this.preGiftPriceObj, this.newGiftPriceGrid.gameObject, item, false, false);
				KnapsackItemController itemController = BaseBehavior.GetControllerObj<KnapsackItemController>(itemObj);
				itemController.RefreshSmallAtlas();
				// A cost item with offset ≤ 0 is hidden but still added to newObjs.
				if (itemController.GetItem().GetOffset() <= 0)
				{
					itemObj.SetActive(false);
				}
				this.newObjs.Add(itemObj);
			}
			
			foreach (KnapsackItem item in VipManager.GetInstance().GetVipConfigByLv(vipLv).GetNormalCostInfo().GetVipGiftNormalCostItems())
			{
				GameObject itemObj = KnapsackItemController.Create(this.preGiftPriceObj, this.oldGiftPriceGrid.gameObject, item, false, false);
				KnapsackItemController itemController = BaseBehavior.GetControllerObj<KnapsackItemController>(itemObj);
				
				
				// The number label of each normal-price item is forced to white.
				foreach (Transform tf in itemObj.transform)
				{
					if (tf.name == "knapsack_item_num_lab")
					{
						tf.gameObject.GetComponent<UILabel>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
					}
				}
				
				itemController.RefreshSmallAtlas();
				if (itemController.GetItem().GetOffset() <= 0)
				{
					// Hidden normal-price items still count in oldObjs, so they still lengthen the
					// red line below.
					itemObj.SetActive(false);
				}
				this.oldObjs.Add(itemObj);
			}
			// The line grows by oldObjWidth for each normal-price item, on top of the base width.
			redLine.width = redLineLength + (oldObjWidth * oldObjs.Count);
			this.rightTwoUIGrid.repositionNow = true;
			this.oldGiftPriceGrid.repositionNow = true;
			this.newGiftPriceGrid.repositionNow = true;

			this.ShowEidolonModel(eidolonId);	
			this.RefreshBuyBtnState();
		}

		private void SetGiftIcon(GameObject iconView)
        {
            KnapsackItemController kc = BaseBehavior.GetControllerObj<KnapsackItemController>(iconView);
            // Group 7001 and 800001 icons call SetIconKuangAndNumState(false, true), and group
            // 70001 calls (false, false); icons of any other group are left unchanged.
            if (kc.GetItem().GetGroupId() == 7001)
            {
                kc.SetIconKuangAndNumState(false, true);
            }
            else if (kc.GetItem().GetGroupId() == 70001)
            {
                kc.SetIconKuangAndNumState(false, false);
            }
            else if (kc.GetItem().GetGroupId() == 800001)
            {
                kc.SetIconKuangAndNumState(false, true);
            }
		}

		/// <summary>
		/// 显示Boss显示
		/// </summary>
		/// <param name="id">Boss Id</param>
		private void ShowEidolonModel(int id)
		{
			// With id 0 the area is hidden and the method returns, leaving any earlier model
			// children in place.
			if (id == 0)
				{
					this.eidolonParent.SetActive(false);
					return;
				}
			// Object.Destroy takes effect at the end of the frame, so childCount stays fixed while
			// this loop walks the children by index.
			for (int i = 0; i < this.eidolonModelParent.transform.childCount; ++i)
			{
				Object.Destroy(this.eidolonModelParent.transform.GetChild(i).gameObject);
			}
			// The model loads asynchronously on GameManager's coroutine runner, and the callback
			// fits it for UI display. The name and star text are set at once and do not wait for
			// the load.
			GameManager.GetInstance().StartCoroutine(CharactorFactory.GetInstance().LoadCharactorAsync(id, this.eidolonModelParent,(GameObject chGo) =>{
				CharactorFactory.GetInstance().AdaptToUIShow(chGo, true);
			}));
			
			EidolonConfig eidolonConfig = EidolonManager.GetInstance().GetEidolonConfig(id);
			this.eidolonInfoStar.text = BJUtility.CreateQualityStar(1, false);
			this.eidolonInfoName.text = eidolonConfig.GetEidolonTitle();
			this.eidolonParent.SetActive(true);	
		}


		/// <summary>
		/// 滚动到当前vip界面
		/// </summary>
		private void MoveToCurrentVIP()
		{
			// Nothing moves at VIP level 0; above that the list moves to index level + 1.
			if (VipManager.GetInstance().GetVipLevel() > 0)
			{
				// 数据层的索引和模型层的索引要少一个
				this.moveAction.MoveToIndex(VipManager.GetInstance().GetVipLevel() + 1, false, 1);
			}
		}
		
		public void OnPay()
		{
			Debug.Log("[OnPay]");
		}
		


		/// <summary>
		/// Returns early when there are no rows, so the grid is cleared only when rows are tracked.
		/// </summary>
		private void ClearSubItems()
		{
			if(0 == this.listSubItems_.Count)
			{
				return;
			}
			BJUtility.ClearChild(this.rightOneUIGrid.gameObject);
			this.listSubItems_.Clear();
		}
		
		private void ClearGiftItems()
		{
			if(0 == this.giftItems_.Count)
			{
				return;
			}
			BJUtility.ClearChild(this.rightTwoUIGrid.gameObject);
			BJUtility.ClearChild(this.newGiftPriceGrid.gameObject);
			BJUtility.ClearChild(this.oldGiftPriceGrid.gameObject);
			this.giftItems_.Clear();
			oldObjs.Clear();
			newObjs.Clear();
		}
		
		
		/// <summary>
		/// Closes this panel at once and creates VipPanel after one frame in a coroutine started on
		/// GameManager.
		/// </summary>
		public void OnShowVip(GameObject go)
		{
            root_.CloseImmediately(false);
			GameManager.GetInstance().StartCoroutine(WaitCreat());
		}
		
		private System.Collections.IEnumerator WaitCreat()
		{
			yield return 0;
			
			GameObject obg = AssetBundleLoad.Instance.CreateGameObject("VipPanel");
		}
		
		/// <summary>
		/// 向前一级按钮事件
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnPreBtn(GameObject go)
		{
			// The right side is hidden before the bound check, and at level 0 it returns before
			// RefreshRight could show it again.
			rightObj.SetActive(false);
			if (mSelectedLevel == 0)
			{
				return;
			}
			mSelectedLevel--;
			this.RefreshRight(mSelectedLevel);
			prerogativeScrollView.ResetPosition();
			
			RefreshTipIcon();
		}

		/// <summary>
		/// 向后一级按钮事件
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnNextBtn(GameObject go)
		{
			rightObj.SetActive(false);
			// The upper bound is VipManager's max level; at that level the method returns after
			// hiding the right side.
			if (this.mSelectedLevel == VipManager.GetInstance().GetMaxLevel())
			{
				return;
			}
			mSelectedLevel++;
			this.RefreshRight(mSelectedLevel);
			prerogativeScrollView.ResetPosition();
			
			RefreshTipIcon();
		}
		
		///根据当前选中的level 和已经花费的level判断提示头顶动画
		public void RefreshTipIcon()
		{
			// preTip is set if any level from 0 to min(selected−1, VIP level) is not bought, and
			// nextTip if any level from selected+1 to the VIP level is not bought. For example,
			// with VIP 5, selected 3 and bought {0,1,2,4}, pre is false and next is true because
			// level 5 is unbought.
			bool preTip = false;
			bool nextTip = false;
			
			for (int i = 0; i < mSelectedLevel && i <= VipManager.GetInstance().GetVipLevel(); i++)
			{
				preTip |= !PlayerInfo.GetInstance().GetBuyGiftList().Contains(i);
			}
			
			for (int i = mSelectedLevel + 1; i <= VipManager.GetInstance().GetVipLevel(); i++)
			{
				nextTip |= !PlayerInfo.GetInstance().GetBuyGiftList().Contains(i);
			}
			
			preTipIcon.SetActive(preTip);
			nextTipIcon.SetActive(nextTip);
		}
		
		//设置按钮状态
		private void SetPreNextBtnState(int selectedLevel)
		{
			int maxLevel = VipManager.GetInstance().GetMaxLevel();
			// The previous label formats vip_level_intro with selected−1, and the next label reads
			// "VIP." plus selected+1.
			preVipLabel.text = string.Format(LanguageManager.GetInstance().GetText("vip_level_intro"),selectedLevel-1);
			string nextLvStr = "VIP."+(selectedLevel+1).ToString();
			nextVipLabel.text = nextLvStr;
			// Each early return changes only one button and leaves the other as it was.
			if (selectedLevel == 0)
			{
				this.preVipBtn.SetActive(false);
				return;
			}
			if (selectedLevel == maxLevel)
			{
				this.nextVipBtn.SetActive(false);
				return;
			}
			this.preVipBtn.SetActive(true);
			this.nextVipBtn.SetActive(true);
		}
		
		/// <summary>
		/// 购买礼包
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnBuyGift(GameObject go)
		{
			// Checks run in order: level reached, gift not bought, cost items enough. Each failure
			// shows its own weak tip.
			if (VipManager.GetInstance().GetVipLevel() < mSelectedLevel)
			{
				BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("vip_gift_no_enough_level"),true);
				return;
			}
			if (IsBuy(mSelectedLevel))
			{	
			 	BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("vip_gift_has_buy"),true);
				return;
			}
			if (!IsEnoughCostItem(mSelectedLevel))
			{
				string message = string.Empty;
				bool isFirst = true;
				
				// The names of the short items are joined with "、" into the message.
				foreach (KnapsackItem knapsackItem in GetNotEnoughItems(mSelectedLevel))
				{
					if (isFirst)
					{
						message += KnapsackManager.GetInstance().GetItemName(knapsackItem.GetItemType());
						isFirst = false;
					}
					else
					{
						message += "、" + KnapsackManager.GetInstance().GetItemName(knapsackItem.GetItemType());
					}
				}
				
				BasicWidgetFactory.GetInstance().CreateWeakTip( string.Format(LanguageManager.GetInstance().GetText("vip_gift_no_enough_money"),message),true);
				return;
			}
	        // The request sends the player's gpId and the selected level; the replies go to
	        // BuySucceed or BuyFaile.
	        SocketNetCommand _cmd = new SocketNetCommand((short)21807, BuySucceed, BuyFaile);
			_cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());		
			_cmd.AddField("buyVipLevel", this.mSelectedLevel);//付给服务器索引就是等级
            SocketManager.GetInstance().Send(_cmd);
		}
		
		private void RefreshBuyBtnState()
		{
			// Below the level the button is gray with the "no_buy" text, once bought it is gray
			// with "has_buy", and otherwise it uses BUY_BTN_ICON with white text.
			if (VipManager.GetInstance().GetVipLevel()  < this.mSelectedLevel)
			{
				this.buyGiftBtn.GetComponent<UISprite>().spriteName = "btn_gray";
				this.buyBtnLabel.effectColor = new Color(146f/255,142f/255,133f/255,1);
				this.buyBtnLabel.color = new Color(70f/255,67f/255,60f/255,1);
				this.buyGiftBtn.GetComponent<UIButton>().normalSprite = "btn_gray";
				this.buyBtnLabel.text = LanguageManager.GetInstance().GetText("vip_gift_btn_no_buy");
			}
			else if (IsBuy(this.mSelectedLevel))
			{
				this.buyGiftBtn.GetComponent<UISprite>().spriteName = "btn_gray";
				this.buyBtnLabel.effectColor = new Color(146f/255,142f/255,133f/255,1);
				this.buyBtnLabel.color = new Color(70f/255,67f/255,60f/255,1);
				this.buyGiftBtn.GetComponent<UIButton>().normalSprite = "btn_gray";
				this.buyBtnLabel.text = LanguageManager.GetInstance().GetText("vip_gift_btn_has_buy");
			}
			else{
				this.buyGiftBtn.GetComponent<UISprite>().spriteName = BUY_BTN_ICON;
				this.buyBtnLabel.effectColor = new Color(195f/255,97f/255,0,1);
				this.buyBtnLabel.color = Color.white;
				this.buyGiftBtn.GetComponent<UIButton>().normalSprite = BUY_BTN_ICON;
				this.buyBtnLabel.text = LanguageManager.GetInstance().GetText("vip_gift_btn_no_buy");
			}
		}
		
		private void BuySucceed(JsonValue json)
		{
			BJDebug.Log("buy vip gift succeed");
			RewardManager.GetInstance().ProcessCurrency (json, true, false);
			// After the currency in the reply is processed, the level is recorded as bought and
			// the button is redrawn.
			PlayerInfo.GetInstance().SetBuyGiftList(mSelectedLevel);
			RefreshBuyBtnState();
		}
		
		private void BuyFaile(JsonValue json)
		{
			// The failure reply's "er" field is only logged.
			BJDebug.Log("buy vip gift faile:" + json.Get("er").GetString());
		}
		
		private bool IsBuy(int lv)
		{
			return PlayerInfo.GetInstance().GetBuyGiftList().Contains(lv);
		}
		
		/// <summary>
		/// True when no cost item is short, including when the level has no cost items. Only the
		/// new-price cost list is checked.
		/// </summary>
		private bool IsEnoughCostItem(int lv)
		{
			bool isEnough = true;
			if (GetNotEnoughItems(lv).Count > 0)
			{
				isEnough = false;
			}
			return isEnough;
		}
		
		private List<KnapsackItem> GetNotEnoughItems(int lv)
		{
			List<KnapsackItem> items = new List<KnapsackItem>();
			foreach (KnapsackItem item in VipManager.GetInstance().GetVipConfigByLv(lv).GetCostInfo().GetVipGiftCostItems())
			{
				if (!KnapsackManager.GetInstance().IsItemEnough(item))
				{
					items.Add(item);
				}
			}
			return items;
		}
		
		/// <summary>
		/// nowIndex is the truncated local y divided by itemSize, plus 1 (1 when itemSize is 0).
		/// The target moves a page ahead but is clamped near the end. For example, with 20 items
		/// and itemSize 100, y 450 gives 5 and moves to 11, while y 850 gives 9 and 15 ≥ 14 clamps
		/// to 15.
		/// </summary>
		private void OnTurnPage(GameObject go)
		{
			int allItemCount = realEidolonNum_;
			int nowIndex = 1;
			if (this.mMoveAction.itemSize != 0)
			{
				nowIndex = (int)((mMoveAction.transform.localPosition.y)/(this.mMoveAction.itemSize)) + 1;
			}
			
			int turnTo = nowIndex + pageItemCount;
			
			if ( (nowIndex + pageItemCount ) >= (allItemCount - pageItemCount))
			{
				turnTo = allItemCount - pageItemCount + 1;
			}
			this.mMoveAction.MoveToIndex(turnTo, false, 1);
		}

		private void OnExit(GameObject go)
		{
			// Ends the UIComponent found on this GameObject rather than the root_ field.
			this.gameObject.GetComponent<UIComponent>().End();
		}
	
	}
}
