/*
 * Runs a refreshable store panel for one of two shop types, ShopType.SHOP_EQSTONE or
 * SHOP_ARTIFACT, on top of an LSharpBehavior. Create or CreateArtifact loads the prefab, sets
 * shopType and calls Init, and Init's order matters. ProcessData reads the type's free-refresh
 * cooldown, free cap and refresh costs, then InitModel finds the widgets and uses those costs for
 * the tip, then the click handler is wired and the item list is requested. The initial request and
 * every refresh request both answer through OnGetData, which rebuilds the item infos, counters and
 * StoreItemController views and restarts the countdown timer. isClickRefresh acts as a lock that
 * blocks refresh clicks until a response arrives and a short wait passes.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Base
{
    public class EStoneController
    {
		public const string SHOP_EQUIP_PATH = "ShopEStonePanel";
		public const string SHOP_PATH = "ShopArtifactPanel";


		/// <summary>
		/// Defaults to the stone shop; the factories set it before Init because ProcessData and
		/// InitModel branch on it.
		/// </summary>
		public int shopType = (int)ShopType.SHOP_EQSTONE;

		public LSharpBehavior mBehavior;
        
		public GameObject mStoreItem;
        
		public GameObject mStoreItemGrid;
        
		public UIPanel storeP;
        
		public StoreItemInfo[] mConfigData;
        
		public StoreItemController[] itemCs;
		public int mRemainFreeCount = 0;

		public int mFreeCountMax = 0;

		public int mRefreshStoreCount= 0;

		public long mLastFreeRecTime = 0;//上一次免费刷新时间

		public int mFreeCountRecCd = 0 ;
		public KnapsackItem[] mRefreshCostItems;
		/// <summary>
		/// Starts true, so refresh clicks are ignored until RefreshView runs on the first data,
		/// Show is called, or a refresh fails.
		/// </summary>
		private bool isClickRefresh = true;

		public EStoneController(LSharpBehavior behavior)
        {
            mBehavior = behavior;

           
        }

        //////////////////////////////////////////////////////

        public void Init()
        {
			// ProcessData must run before InitModel, which reads mRefreshCostItems for the tip
			// text.
			ProcessData ();
            InitModel();
            ListenerEvent();
            Request();
        }

        //////////////////////////////////////////////////////
        //通讯部分

		public void Request()
		{
			SocketNetCommand com = new SocketNetCommand(22507, OnGetData);
			com.AddField ("shopType", shopType);
			SocketManager.GetInstance().Send(com);
		}


        public UILabel mBuyCountLab;
        public UILabel mBuyCountValue;

        public UILabel mFreeCountLab;
        public UILabel mFreeCountValue;
		public UILabel mBuyCountTip;
		public UILabel mRefreshMaterialLab;
		public UILabel mRefreshMaterialValue;


        public GameObject mRefreshBtn;
        public UILabel mRefreshBtnLab;
        private Timer mTimer;


        public void OnGetData(JsonValue json)
        {
			RewardManager.GetInstance().ProcessCurrency(json, true, false);

            // Rebuilt on every response, with its length following the "data" array.
            mConfigData = new StoreItemInfo[json.Get("data").GetLength()];




			for(int i = 0; i < json.Get("data").GetLength(); i++)
            {
                mConfigData[i] = new StoreItemInfo(json.Get("data")[i]);
            }
			mRefreshStoreCount = json.Get ("refreshStoreCount").GetInt ();
			// Remaining paid refreshes are the player's ESCanBuyCount minus the refreshes used;
			// for example, 10 allowed and 3 used shows 7.
			mBuyCountValue.text = (PlayerInfo.GetInstance().ESCanBuyCount-mRefreshStoreCount).ToString();

			mRemainFreeCount =  json.Get ("remainFreeRefreshCount").GetInt ();

			// This is the base time for the free-refresh countdown in RefreshTime.
			mLastFreeRecTime = json.Get ("lastFreeRecvTime").GetLong ();
	
			// Shows the held amount of item type 3035, which SendRefreshStore checks before it
			// looks at the configured costs.
			mRefreshMaterialValue.text = KnapsackManager.GetInstance().GetItemNum(3035).ToString();
            RefreshView();
            InitTimre();
        }

		public virtual void ProcessData()
		{
			// Both branches fill the same three fields, each from its own set of global config
			// keys.
			if (shopType == (int)ShopType.SHOP_EQSTONE) {
				mFreeCountRecCd = GlobalConfig.GetInstance().GetGameIntByKey("shopSoulCrystalFreeRefreshCdTime",0);
				JsonValue jsonBuys = JsonUtility.ToObjectFromJS (
					                     GlobalConfig.GetInstance().GetGameValueByKey ("shopSoulCrystalRefreshCostInfo"));
				mFreeCountMax =GlobalConfig.GetInstance().GetGameIntByKey("shopSoulCrystalFreeRefreshMaxCount",0);
				mRefreshCostItems = new KnapsackItem[jsonBuys.GetLength()];
				for(int i=0;i<jsonBuys.GetLength();i++){
					mRefreshCostItems[i] = KnapsackItem.Create(jsonBuys[i]["type"].GetInt(),jsonBuys[i]["num"].GetInt(),jsonBuys[i]["num"].GetInt());
				}
			} else {
				mFreeCountRecCd = GlobalConfig.GetInstance().GetGameIntByKey("shopSoulArtifactCrystalFreeRefreshCdTime",0);
				JsonValue jsonBuys = JsonUtility.ToObjectFromJS (
					GlobalConfig.GetInstance().GetGameValueByKey ("shopSoulArtifactCrystalRefreshCostInfo"));
				mFreeCountMax =GlobalConfig.GetInstance().GetGameIntByKey("shopSoulArtifactCrystalFreeRefreshMaxCount",0);
				mRefreshCostItems = new KnapsackItem[jsonBuys.GetLength()];
				for(int i=0;i<jsonBuys.GetLength();i++){
					mRefreshCostItems[i] = KnapsackItem.Create(jsonBuys[i]["type"].GetInt(),jsonBuys[i]["num"].GetInt(),jsonBuys[i]["num"].GetInt());
				}
			}

		}


        //////////////////////////////////////////////////////
        //model部分

        private void InitModel()
        {
			storeP = mBehavior.GetPanel("store_item_scrollView");

			mStoreItemGrid = mBehavior.GetCtrl("store_item_grid");

			mStoreItem = mBehavior.GetCtrl("store_item");

			mBuyCountLab = mBehavior.GetLabel ("BuyCountLab");
            mBuyCountLab.text = LanguageManager.GetInstance().GetText("E_S_remain_count");

            mBuyCountValue = mBehavior.GetLabel("BuyCountValue");


            mFreeCountLab = mBehavior.GetLabel("FreeCountLab");
            mFreeCountLab.text = LanguageManager.GetInstance().GetText("E_S_free_refresh_count");

            mFreeCountValue = mBehavior.GetLabel("FreeCountValue");



			mBuyCountTip = mBehavior.GetLabel("RefreshCountTipLabel");
			if (shopType == (int)ShopType.SHOP_EQSTONE) {
				// The tip shows the first cost's offset, or 0 when no refresh cost is configured.
				mBuyCountTip.text = string.Format (LanguageManager.GetInstance().GetText("E_S_buy_refresh_tip"), mRefreshCostItems.Length > 0 ? mRefreshCostItems [0].GetOffset () : 0);
			} else {
				mBuyCountTip.text = string.Format (LanguageManager.GetInstance().GetText("Artifact_buy_refresh_tip"), mRefreshCostItems.Length > 0 ? mRefreshCostItems [0].GetOffset () : 0);
			}
			mRefreshMaterialLab = mBehavior.GetLabel("RefreshMaterialLab");
			mRefreshMaterialLab.text = LanguageManager.GetInstance().GetText("E_S_refresh_material");
			mRefreshMaterialValue = mBehavior.GetLabel("RefreshMaterialValue");

			mRefreshBtnLab = mBehavior.GetLabel("RefreshBtnLabel");
			mRefreshBtnLab.text = LanguageManager.GetInstance().GetText("store_upper_middle_refresh_label");

            mRefreshBtn = mBehavior.GetCtrl("RefreshBtn");





        }

        //////////////////////////////////////////////////////
        //事件部分

        private void ListenerEvent()
        {
            UIEventListener.Get(mRefreshBtn).onClick = OnRefreshStore;
        }

       
       

        //////////////////////////////////////////////////////



        public static EStoneController Create(GameObject parent)
        {
          
				GameObject go = AssetBundleLoad.Instance.CreateGameObject(SHOP_EQUIP_PATH);
				NGUIUtility.SetParent(go, parent);
				EStoneController eSilverController = BaseBehavior.GetControllerObj<EStoneController>(go);
				eSilverController.shopType = (int)ShopType.SHOP_EQSTONE;
				eSilverController.Init();
				return eSilverController;
          
        }

		public static EStoneController CreateArtifact(GameObject parent)
		{

			GameObject go = AssetBundleLoad.Instance.CreateGameObject(SHOP_PATH);
			NGUIUtility.SetParent(go, parent);
			EStoneController eSilverController = BaseBehavior.GetControllerObj<EStoneController>(go);
			eSilverController.shopType = (int)ShopType.SHOP_ARTIFACT;
			eSilverController.Init();
			return eSilverController;

		}




        public void Hide()
        {
            mBehavior.gameObject.SetActive(false);
        }

        public void Show()
        {
            mBehavior.gameObject.SetActive(true);
            // Showing the panel also releases the refresh lock.
            isClickRefresh=false;
        }


        public GameObject GetGameObject()
        {
            return mBehavior.gameObject;
        }

        //////////////////////////////////////////////////////

        private void RefreshView()
        {
		    
			// The panel starts transparent and the TweenAlpha below fades it in over 0.4 seconds.
			storeP.alpha = 0;// 控制滚动条的显示

            // itemCs is sized only on first use; later responses fill at most that many slots and
            // reuse each existing controller through Refresh.
            if (itemCs == null)
            {
                itemCs = new StoreItemController[mConfigData.Length];
            }

            mStoreItem.SetActive(false);
            
			mStoreItemGrid.GetComponent<UIGrid>().repositionNow = true;


            for (int i = 0; i < itemCs.Length && i < mConfigData.Length; i++)
            {
                if(itemCs[i] == null)
                {
                    itemCs[i] = StoreItemController.Create(mStoreItem, mStoreItemGrid, mConfigData[i]);
                }
                else
                {
                    itemCs[i].Refresh(mConfigData[i]);
                }
				// These fields are set on every pass, so reused controllers keep the shop type and
				// the buy callback.
				itemCs [i].isEStone = true;
				itemCs [i].shopType = shopType;
				itemCs [i].actBuySuccess = OnBuySuccess;
            }


			TweenAlpha tween = BJUtility.AddComponentIfNull<TweenAlpha>(storeP.gameObject);
			tween.duration = 0.4f;
			tween.from = 0f;
			tween.to = 1f;
			tween.PlayForward ();


			// Unity coroutines need an active object, so an inactive panel releases the refresh
			// lock at once instead of after one second.
			if (mBehavior.gameObject.activeSelf) {
				mBehavior.StartCoroutine (WaitForRefresh ());
			} else {
				isClickRefresh = false;
			}

        }

        void OnBuySuccess()
        {
            // After a purchase in any entry, every existing controller redraws its cost info.
            RefreshAllItemCostInfo();
        }

        void RefreshAllItemCostInfo()
        { 
            for(int i = 0; i < itemCs.Length; i ++)
            {
                if(itemCs[i] != null)
                {
                    itemCs[i].RefreshCostInfo();
                }
            }

        }
        ////////////////////////////////////////////
        ///计时功能

        private void InitTimre()
        {
            // One timer is created on the panel object and restarted on later responses.
            if (mTimer == null)
            {
                mTimer = Timer.Create(mBehavior.gameObject, RefreshTime);
                mTimer.StartTimer();
            }
            else
            {
                mTimer.StartTimer();
            }
        }


        private void RefreshTime(float time)
        {
            mFreeCountValue.text = string.Empty;

            // Times are treated as seconds by TimeSpan.FromSeconds; for example, a 3600 cooldown
            // with 600 elapsed shows the count followed by 00:50:00.
            if (GameManager.GetInstance().GetCurrentTime() - mLastFreeRecTime < mFreeCountRecCd)
            {
                long nextFreeRefreshTime = mFreeCountRecCd - (GameManager.GetInstance().GetCurrentTime() - mLastFreeRecTime);

                TimeSpan t = TimeSpan.FromSeconds(nextFreeRefreshTime);
                mFreeCountValue.text = mRemainFreeCount + string.Format("({0:D2}:{1:D2}:{2:D2})", t.Hours, t.Minutes, t.Seconds); ;



                
            }
            else
            {
  
				// One free refresh is gained per finished cooldown. The base time moves forward by
				// one cooldown rather than to the current time, so several missed cooldowns are
				// credited on successive ticks.
				mRemainFreeCount ++;
				mLastFreeRecTime = mLastFreeRecTime + mFreeCountRecCd;

				// At the cap the count is clamped and the timer stops until the next OnGetData
				// restarts it.
				if(mRemainFreeCount>=mFreeCountMax){
					mRemainFreeCount = mFreeCountMax;
					mFreeCountValue.text = mRemainFreeCount.ToString();
					mTimer.StopTimer();
				}



            }

        }


		private void OnRefreshStore(GameObject go){
			// A confirmation is shown first when IsNeedTip finds an unbought stone tied to the
			// default attack team; confirming calls SendRefreshStore.
			if(IsNeedTip ()){
				ConfirmDlg.CreateConfirm(SendRefreshStore,null,LanguageManager.GetInstance().GetText("E_S_Embattle_tip"));
			}else{
				SendRefreshStore (go);
			}
		}

        public virtual void SendRefreshStore(GameObject go)
        {
			// Drops clicks while a refresh is pending, and every early return below releases the
			// lock again.
			if(isClickRefresh){
				return;
			}

			isClickRefresh = true;

			// Free refreshes skip all checks; otherwise the paid refresh limit is checked first.
			if(mRemainFreeCount==0){
				if(mRefreshStoreCount>=PlayerInfo.GetInstance().ESCanBuyCount){
					WeakTipController.Create(LanguageManager.GetInstance().GetText("E_S_not_count"), true);
					isClickRefresh=false;
					return;
				}

				// The configured refresh costs are checked only when none of item type 3035 is
				// held, and the first cost not covered shows its shortage tip.
				if(KnapsackManager.GetInstance().GetItemNum(3035)==0){
					for (int i = 0; i < mRefreshCostItems.Length; i++) {
						if (!KnapsackManager.GetInstance ().IsItemEnough(this.mRefreshCostItems[i])) {
							Currency.CreateNoEnoughCurrencyTip (this.mRefreshCostItems[i].GetItemType());
							isClickRefresh=false;
							return;
						}
					}
				}

			}


			// Success goes to OnGetData, which redraws the list and, through RefreshView, releases
			// the lock.
			SocketNetCommand com = new SocketNetCommand(22508, OnGetData,OnReFreshFaill);
			com.AddField ("shopType", shopType);
			SocketManager.GetInstance().Send(com);
        }
		public IEnumerator WaitForRefresh(){

			yield return new WaitForSeconds (1.0f);

			isClickRefresh = false;
		}

		public void OnReFreshFaill(JsonValue json){
			isClickRefresh = false;
			// Status 4603 shows the same tip as the local refresh-limit check; any other failure
			// only releases the lock.
			if (json.Get ("sc").GetInt () == 4603) {
				WeakTipController.Create(LanguageManager.GetInstance().GetText("E_S_not_count"), true);
				
			}
		}

		/// <summary>
		/// Returns true when an unbought item with an id in the equipment range maps, through
		/// EidolonManager.GetEidolonIdByStone, to a member of the main position of the default
		/// attack team. Before any data has arrived it returns false.
		/// </summary>
		private bool IsNeedTip(){
			if (mConfigData == null) {
				return false;
			}

			int embattleId = EmbattleManager.GetInstance().GetEmbattleInfo().GetDefauleAttackTeam();

			List<int> listData = EmbattleManager.GetInstance().GetEmbattleInfo().GetEmbattleTeam((int)EmbattleManager.Pos_Type.PosType_Main,embattleId);
			for(int i=0;i< mConfigData.Length;i++){
				if(mConfigData[i].GetItemId()>=KnapsackItem.EQUIP_MIN &&mConfigData[i].GetItemId()<=KnapsackItem.EQUIP_MAX){
					if(listData.Contains(EidolonManager.GetInstance().GetEidolonIdByStone(mConfigData[i].GetItemId()))){
						if(mConfigData[i].GetIsBuy()==0){
							return true;

						}
					}
				}

			}
			return false;


		}
    }
}
