using UnityEngine;

namespace Base
{
	/// <summary>
	/// Lists the third-party stores as PayItems. With a good each store pays for that good; with
	/// none each opens that store's goods in the more-recharge shop.
	/// </summary>
	public class ChoosePayOffersGiftCtrl
	{
		private const string PATH = "ChoosePayOffersGift";
		// [{"storeId", "payWay": [...]}] in the game values; without it, the stores PayItem knows.
		private const string STORES_KEY = "third_pay_stores";
		private static readonly string[] DEFAULT_STORES = { "p_c_th", "p_b_th", "p_x", "p_m" };

		public LSharpBehavior mBehavior;

		private UIComponent mRoot;
		private UILabel mTitleLabel;
		private UIGrid mGrid;
		private GameObject mPayItemPre;
		private GameObject mCloseBtn;

		public ChoosePayOffersGiftCtrl(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mTitleLabel = mBehavior.GetLabel("info_title_label");
			mGrid = mBehavior.GetGrid("Grid");
			mPayItemPre = mBehavior.GetCtrl("pay_item");
			mCloseBtn = mBehavior.GetCtrl("CloseBtn");
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static ChoosePayOffersGiftCtrl Create(GoodsInfo good, bool isOffersGift)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			ChoosePayOffersGiftCtrl ctrl = BaseBehavior.GetControllerObj<ChoosePayOffersGiftCtrl>(go);
			ctrl.Init(good, isOffersGift);
			return ctrl;
		}

		/// <summary>
		/// The title asks for a way to pay when paying for an offers gift, else for a store.
		/// </summary>
		private void Init(GoodsInfo good, bool isOffersGift)
		{
			mTitleLabel.text = LanguageManager.GetInstance().GetText(isOffersGift ? "choose_pay_way" : "choose_shop_type");
			mPayItemPre.SetActive(false);
			string stores = GlobalConfig.GetInstance().GetGameValueByKey(STORES_KEY);
			if (!string.IsNullOrEmpty(stores))
			{
				JsonValue json = JsonUtility.ToObjectFromJS(stores);
				for (int i = 0; i < json.GetLength(); i++)
				{
					PayItem.Create(mPayItemPre, mGrid.gameObject, json.Get(i).Get("storeId").GetString(), good, OnClose, json.Get(i).Get("payWay"));
				}
			}
			else
			{
				foreach (string storeId in DEFAULT_STORES)
				{
					PayItem item = PayItem.Create(mPayItemPre, mGrid.gameObject, storeId, good, OnClose, null);
					if (good == null)
					{
						// Without a good to price, a store shows its name.
						item.content.text = LanguageManager.GetInstance().GetText("pay_store_" + storeId);
					}
				}
			}
			mGrid.repositionNow = true;
		}

		private void OnClose(GameObject go)
		{
			if (mRoot != null)
			{
				mRoot.End();
				mRoot = null;
			}
		}
	}
}
