/*
 * Lists purchasable summer gift packs. The event reply's shopGoodJa array becomes SupperGoodInfo
 * entries keyed by good id, and Refresh creates an item for each good whose buy count is zero or
 * less. An item's buy click calls back with the good id, which starts an order request (command
 * 302) to the host from PlatformMetaData. On success, the reply and the stored goods info go to
 * GamePlatform.Pay, and CloseActDel is called with null.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Base
{
    /// <summary>
    /// Pairs the goods data with its reward items, both built from the same shop JSON entry.
    /// </summary>
    public class SupperGoodInfo{
        
        public GoodsInfo mGoodInfo;
        public List<KnapsackItem> mItemDatas;
        public SupperGoodInfo(JsonValue json){
            mGoodInfo = new GoodsInfo();
            mGoodInfo.Init(json);

            mItemDatas = new RewardInfo(json).GetItems();
        }
        
    }

    public class SummerSupperBagContentCtrl : OtherActContentBaseCtrl
    {
        private const int DEFAULT_FIRST_DATY_INDEX = 1;
        private const string GUI_PATH = "SummerSupperBagContentObj";


        private UIGrid mGrid;
        private GameObject mGiftBagItem;
        
        protected JsonValue mData;
        public SystemDelegate.GoDelegate CloseActDel;
        private JsonValue mShopGoodData;

        private Dictionary<int, SummerSupperBagItemCtrl> mItemDic;
        /// <summary>
        /// Cleared and refilled on each successful reply; a repeated good id makes Add throw.
        /// </summary>
        private Dictionary<int, SupperGoodInfo> mSupperGoodDic = new Dictionary<int, SupperGoodInfo>();

        /// <summary>
        /// Goods being ordered, kept for the success handler, which receives only the reply JSON.
        /// </summary>
        private GoodsInfo mBuyGoodInfo;

        public SummerSupperBagContentCtrl(LSharpBehavior behavior) : base(behavior)
        {
            mOActType = ActThemeType_.summerAct;
            apn = 5;
            mGiftBagItem = mBehavior.GetCtrl("activityContentItem");
            mGiftBagItem.SetActive(false);
            mGrid = mBehavior.GetGrid("activityContentGrid");
        }

        public static SummerSupperBagContentCtrl Create(GameObject parent)
        {
            GameObject go = AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab");
            GameObject tmpGo = NGUITools.AddChild(parent, go);
            SummerSupperBagContentCtrl ctrl = BaseBehavior.GetControllerObj<SummerSupperBagContentCtrl>(tmpGo);
            ctrl.Init();

            return ctrl;
        }

        private void Init()
        {
            RequestEventData();
        }

        private void RequestEventData()
        {
            SocketNetCommand command = new SocketNetCommand(23012, HandlerData);
            command.AddField("holidayType", (int)mOActType);
            command.AddField("eventId", apn);
            SocketManager.GetInstance().Send(command);
        }

        private void HandlerData(JsonValue json)
        {
            if (json.Get("sc").GetInt() == 0)
            {
                mData = json.Get("eventJo");
                mShopGoodData = mData.Get("shopGoodJa");
                // Clearing first keeps goods from an earlier reply from lingering.
                mSupperGoodDic.Clear();
                for (int i = 0; i < mShopGoodData.GetLength(); i++)
                {
                    SupperGoodInfo supperGoodDatas = new SupperGoodInfo(mShopGoodData.Get(i));
                    mSupperGoodDic.Add(supperGoodDatas.mGoodInfo.GetID(), supperGoodDatas);
               
                }
               
                Refresh();
            }
        }
        /// <summary>
        /// Inserts a 0 after the first two digits: 1234 has width 4, so the loop runs twice and
        /// ends with 12034; for a two-digit id the loop body never runs and 0 is returned.
        /// </summary>
        int ComputeModId(int mModId)
        {
            int mResultId = 0;
            int mTenValue = 0;
            int mMul10 = 1;
            int mModIdWide = 0;
            int i = 0;
            mResultId = mModId;
            while (mResultId != 0)
            {
                mResultId = mResultId / 10;
                mModIdWide++;
            }
            mResultId = mModId;
            while (i != mModIdWide - 2)
            {
                mResultId = mResultId / 10;
                i++;
                mMul10 = mMul10 * 10;

                mTenValue = 10 * mResultId * mMul10 + mModId - mResultId * mMul10;

            }
            return mTenValue;
        }
        

        private void Refresh()
        {
            // The dictionary is recreated on each call; goods with a buy count above zero get no
            // item.
            mItemDic = new Dictionary<int, SummerSupperBagItemCtrl>();
            foreach (KeyValuePair<int, SupperGoodInfo> good in mSupperGoodDic)
            {
                if (good.Value.mGoodInfo.GetBuyTimes() <= 0)
                {
                    SummerSupperBagItemCtrl tmpCtrl = SummerSupperBagItemCtrl.Create(mGrid.gameObject, mGiftBagItem, good.Value,OnClickBuyDel);
                    mItemDic.Add(good.Value.mGoodInfo.GetID(),tmpCtrl);
                    
                }
            }
            mGrid.repositionNow = true;
            // Reposition lays out the new items right away rather than waiting for the next
            // update.
            mGrid.Reposition();
        }

        private void RequestOrderNumber(GoodsInfo info)
        {
            mBuyGoodInfo = info;
            SocketNetCommand command = new SocketNetCommand(302, RequestOrderNumberSuccess, RequestOrderNumberFail);
            // The request is directed to the host and port taken from PlatformMetaData.
            command.SetHost(PlatformMetaData.Instance.slbHost);
            command.SetPort(PlatformMetaData.Instance.slbPort);
            command.AddField("loginId", SessionManager.GetInstance().GetLoginId());
            command.AddField("areaId", SessionManager.GetInstance().GetCurrentServerId());
            command.AddField("accountType", SessionManager.GetInstance().GetAccountType());
            command.AddField("goodId", mBuyGoodInfo.GetID());
            command.AddField("storeId", GamePlatform.GetInstance().GetStoreId());
            command.AddField("roleName", PlayerInfo.GetInstance().GetName());
            // accountId is added only on the platform where IsUc returns true.
            if (GamePlatform.GetInstance().IsUc())
            {
                command.AddField("accountId", SessionManager.GetInstance().GetLoginAccount(PlatformMetaData.Instance.SdkType));
            }
            SocketManager.GetInstance().Send(command);
        }

        private void RequestOrderNumberSuccess(JsonValue json)
        {
            GamePlatform.GetInstance().Pay(json, mBuyGoodInfo);
          
            if (CloseActDel != null)
            {
                GameObject tmpGo = null;
                // The close delegate is always invoked with a null GameObject.
                CloseActDel(tmpGo);
            }
        }

        private void RequestOrderNumberFail(JsonValue json)
        {
            int sc = json.Get("sc").GetInt();
          
            // Only sc 10011 shows a tip; other failure codes pass silently.
            if (sc == 10011)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("account_can_not_pay"));
	        }
        }

        private void OnClickBuyDel(int id) {
            // Ids that are not in mSupperGoodDic are ignored.
            if (mSupperGoodDic.ContainsKey(id)){
                RequestOrderNumber(mSupperGoodDic[id].mGoodInfo);
            }
        }

        public void OnDestroy()
        {

        }
    }
}
