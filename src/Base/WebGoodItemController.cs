using GCData;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// A good of a third-party store in the more-recharge shop. Buying asks the shop server for an
	/// order in that store, paid the way picked in the shop, and opens the page it answers with.
	/// </summary>
	public class WebGoodItemController
	{
		private const string ICON_NAME = "icon_zs_";

		private LSharpBehavior mBehavior;
		private UILabel mTitleLabel;
		private UILabel mPriceLabel;
		private UISprite mIconSprite;
		private GameObject mBuyBtn;
		private GoodsInfo mGoodsInfo;
		private BjShopMoreController mShop;
		private DiSanFangShop.Di_san_fang mShopType;
		private string mToOtherGpId = string.Empty;

		public WebGoodItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLabel = mBehavior.GetLabel("good_item_title");
			mPriceLabel = mBehavior.GetLabel("good_item_price");
			mIconSprite = mBehavior.GetSprite("good_item_icon");
			mBuyBtn = mBehavior.GetCtrl("good_item_buy_btn");
		}

		/// <summary>
		/// Buys for that player (the gpId) rather than for oneself.
		/// </summary>
		public void SetBuyToOther(string gpId)
		{
			mToOtherGpId = gpId;
		}

		public void Init(GoodsInfo goodsInfo, BjShopMoreController shop, DiSanFangShop.Di_san_fang shopType)
		{
			mGoodsInfo = goodsInfo;
			mShop = shop;
			mShopType = shopType;
			mTitleLabel.text = LanguageManager.GetInstance().GetText(goodsInfo.GetName());
			mPriceLabel.text = GamePlatform.GetInstance().GetDefaultPrice(goodsInfo.GetPrice().ToString(), shopType.ToString());
			mIconSprite.spriteName = ICON_NAME + goodsInfo.GetIcon();
			UIEventListener.Get(mBuyBtn).onClick = OnBuy;
		}

		private void OnBuy(GameObject go)
		{
			SocketNetCommand command = new SocketNetCommand(302, RequestOrderSuccess, RequestOrderFail);
			command.SetHost(PlatformMetaData.Instance.slbHost);
			command.SetPort(PlatformMetaData.Instance.slbPort);
			command.AddField("goodId", mGoodsInfo.GetID());
			command.AddField("storeId", mShopType.ToString());
			command.AddField("payType", mShop.GetPayType());
			command.AddField("gpId", string.IsNullOrEmpty(mToOtherGpId) ? PlayerInfo.GetInstance().GetGpId() : mToOtherGpId);
			if (!string.IsNullOrEmpty(mToOtherGpId))
			{
				command.AddField("chargerName", PlayerInfo.GetInstance().GetName());
			}
			SocketManager.GetInstance().Send(command);
		}

		private void RequestOrderSuccess(JsonValue json)
		{
			string url = json.Get("openUrl").GetString();
			if (!string.IsNullOrEmpty(url))
			{
				MobileSDK.GoURL(url);
			}
		}

		private void RequestOrderFail(JsonValue json)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("guild_tip_buy_fail"), true);
		}
	}
}
