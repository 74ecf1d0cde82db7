/*
 * Drives one entry in a payment-method list. It shows the store's icon and the good's price, and
 * can open a drop-down of alternative payment ways. Create instantiates the row under a parent and
 * calls Init, which binds the click handlers depending on whether alternatives exist. A confirmed
 * click either opens the more-shop panel, when there is no good, or starts one of three order
 * flows chosen by storeId. It then calls the owner's close delegate and broadcasts "PayRefresh".
 */
using UnityEngine;
using SystemDelegate;
using Base;
using static GCData.DiSanFangShop;

namespace Base
{
    public class PayItem
    {
        public LSharpBehavior mBehavior;

        UISprite icon;
        public UILabel content;

        private string storeId_;

        private GoodsInfo goodsInfo_;

        /// <summary>
        /// closeDel_ is supplied by the owner and is called after every confirmed click, with or
        /// without a good.
        /// </summary>
        public GoDelegate closeDel_;

        //点击确定支付的时候查看是否有其它选择

        GameObject payWayObj; // 更换第三方支付方式
        UIGrid payWayGrid; // 更换第三方支付方式
        GameObject payWayItem; // 更换第三方支付方式
        GameObject closePayWayObj; // 关闭更换第三方支付方式

        GameObject continuePay; // 继续支付对象
        UILabel continuePayLab; // 继续支付文本

        // 显示右侧状态
        GameObject changeState;

        public PayItem(LSharpBehavior behavior)
        {
            mBehavior = behavior;

            icon = mBehavior.GetSprite("icon");
            content = mBehavior.GetLabel("content");

            payWayObj = mBehavior.GetCtrl("payWayObj");
            payWayGrid = mBehavior.GetGrid("payWayGrid");
            payWayItem = mBehavior.GetCtrl("payWayItem");

            continuePay = mBehavior.GetCtrl("continuePay");
            continuePayLab = mBehavior.GetLabel("continuePayLab");
            changeState = mBehavior.GetCtrl("changeState");

            closePayWayObj = mBehavior.GetCtrl("closePayWayObj");
        }

        /// <summary>
        /// The prefab copy is activated and parented before Init runs, so Init works on the placed
        /// row.
        /// </summary>
        public static PayItem Create(GameObject prefab, GameObject parent, string storeId, GoodsInfo good, GoDelegate closeDel, JsonValue payWayJson)
        {
            GameObject gameObject = GameObject.Instantiate(prefab) as GameObject;
            gameObject.SetActive(true);

            NGUIUtility.SetParent(gameObject, parent);

            PayItem payItem = BaseBehavior.GetControllerObj<PayItem>(gameObject);
            payItem.Init(storeId, good, closeDel, payWayJson);

            return payItem;
        }

        private void Init(string storeId, GoodsInfo good, GoDelegate closeDel, JsonValue payWayJson)
        {
            storeId_ = storeId;
            goodsInfo_ = good;
            closeDel_ = closeDel;

            // The store id doubles as the icon sprite name.
            NGUIUtility.SetSprite(storeId_, icon.transform);
            // A y scale of 0 collapses the drop-down, and ShowCanPayWay restores it to 1.
            payWayObj.transform.localScale = new Vector3(1, 0, 1);
            // Old pay-way entries are cleared first, so a repeated Init does not duplicate them.
            BJUtility.PurgeChildren(payWayGrid.gameObject, false, false);
            if (good != null)
            {
                // A store id containing "_th" after its first character uses the good's Thai price
                // and passes the store id on for formatting.
                if (storeId.IndexOf("_th") > 0)
                {
                    content.text = GamePlatform.GetInstance().GetDefaultPrice(goodsInfo_.GetTHPrice().ToString(), storeId);
                }
                else
                {
                    content.text = GamePlatform.GetInstance().GetDefaultPrice(goodsInfo_.GetPrice().ToString(), null);
                }
            }

            if (payWayJson != null && payWayJson.GetLength() > 0)
            {
                for (int i = 0; i < payWayJson.GetLength(); i++)
                {
                    // 第三方支付
                    GameObject go = NGUITools.AddChild(payWayGrid.gameObject, payWayItem);
                    go.SetActive(true);

                    // 图标
                    UISprite payWayIcon = go.transform.Find("payWayIcon").GetComponent<UISprite>();
                    // Each pay-way string is used both as the sprite name and as the label text.
                    payWayIcon.spriteName = payWayJson.Get(i).GetString();

                    // 标签
                    UILabel payWayLab = go.transform.Find("payWayLab").GetComponent<UILabel>();
                    payWayLab.text = payWayJson.Get(i).GetString();
                }

                // 关闭
                UIEventListener.Get(closePayWayObj).onClick = CloseCanPayWay;

                // 点击整个下拉框
                UIEventListener.Get(mBehavior.gameObject).onClick = ShowCanPayWay;
                UIEventListener.Get(continuePay).onClick = OnClickItem;
            }
            else
            {
                // 不显示 “换支付风格”
                changeState.SetActive(false);
                // Without alternatives, the arrow is hidden and clicking the row pays at once.
                UIEventListener.Get(mBehavior.gameObject).onClick = OnClickItem;
            }

            payWayGrid.repositionNow = true;
            payWayObj.SetActive(false);

            // 继续支付
            continuePayLab.text = LanguageManager.GetInstance().GetText("continuePayLab");
        }

        // 点击展示可选的支付通道
        void ShowCanPayWay(GameObject go)
        {
            // A second click on the row closes an open drop-down.
            if (payWayObj.activeSelf)
            {
                CloseCanPayWay(go);
                return;
            }

            // 提高支付方式
            icon.depth = 8;

            payWayObj.SetActive(true);

            // The arrow turns 180 degrees while open and resets to 0 on close.
            changeState.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

            payWayObj.transform.localScale = new Vector3(1, 1, 1);
        }
        //收回支付列表
        void CloseCanPayWay(GameObject go)
        {
            // 降低支付方式
            icon.depth = 5;

            payWayObj.SetActive(false);

            changeState.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            payWayObj.transform.localScale = new Vector3(1, 0, 1);
        }
        //点击通道按钮
        private void OnClickItem(GameObject go)
        {
            // With no good, the store id picks the more-shop type and that panel is opened. An
            // unlisted store id leaves the shop type unchanged.
            if (goodsInfo_ == null)
            {
                switch (storeId_)
                {
                    case "p_c_th":
                        BjShopMoreController.SetShopType(Di_san_fang.p_c_th);
                        break;
                    case "p_b_th":
                        BjShopMoreController.SetShopType(Di_san_fang.p_b_th);
                        break;
                    case "p_x":
                        BjShopMoreController.SetShopType(Di_san_fang.p_x_th);
                        break;
                    case "p_m":
                        BjShopMoreController.SetShopType(Di_san_fang.p_m_th);
                        break;
                }
                GameObject shopMore = AssetBundleLoad.Instance.CreateGameObject("BjShopMorePanel");
                closeDel_(go);
            }
            else
            {
                // "p_b_th", "p_c_th" and "p_m" get a server order that returns a URL. "p_x" builds
                // a signed web URL locally. Any other id goes through the platform store and
                // GamePlatform.Pay.
                if (storeId_.Equals("p_b_th") || storeId_.Equals("p_c_th") || storeId_.Equals("p_m"))
                {
                    ThirdRequestOrderNumber();
                }
                else if (storeId_.Equals("p_x"))
                {
                    RequestOrderNumber();
                }
                else
                {
                    RequestStoreOrderNumber();
                }
                // The close delegate and the "PayRefresh" broadcast run in the same call that
                // sends the request, without waiting for its callbacks.
                closeDel_(go);
                EventNotificationCenter.GetInstance().Broadcast<GameObject>("PayRefresh", null);
            }
        }

        void ThirdRequestOrderNumber()
        {
            SocketNetCommand cmd = new SocketNetCommand(
                    (short)ProtocalDefine.PROTOCOL.REQUEST_STORE_ORDER,
                    RequestOrderNumberSuccess, RequestOrderNumberFail);
            cmd.SetHost(PlatformMetaData.Instance.slbHost);
            cmd.SetPort(PlatformMetaData.Instance.slbPort);
            cmd.AddField("loginId", SessionManager.GetInstance().GetLoginId());
            cmd.AddField("areaId", SessionManager.GetInstance().GetCurrentServerId());
            cmd.AddField("accountType", SessionManager.GetInstance().GetAccountType());
            cmd.AddField("goodId", goodsInfo_.GetID());
            cmd.AddField("storeId", storeId_);
            cmd.AddField("roleName", PlayerInfo.GetInstance().GetName());
            // paymentType is always 0 on this path.
            cmd.AddField("paymentType", 0);
            if (GamePlatform.GetInstance().IsUc())
            {
                cmd.AddField("accountId", SessionManager.GetInstance().GetLoginAccount(PlatformMetaData.Instance.SdkType));
            }
            SocketManager.GetInstance().Send(cmd);
        }

        /// <summary>
        /// Builds a "root" object of player, area and good data, then adds an MD5 sign of the
        /// serialized data with a fixed key appended. The whole object is serialized,
        /// Base64-encoded, URL-escaped and inserted into bjWebUrlFormat, and the resulting page is
        /// opened.
        /// </summary>
        void RequestOrderNumber()
        {
            var jsonobject = JsonValue.Object();
            var data = JsonValue.Object();
            data.Add("gpId", PlayerInfo.GetInstance().GetGpId());
            data.Add("gpName", PlayerInfo.GetInstance().GetName());
            data.Add("loginId", SessionManager.GetInstance().GetLoginId());
            data.Add("gameId", 20002);
            data.Add("areaId", SessionManager.GetInstance().GetLastAreaId());
            data.Add("areaName", SessionManager.GetInstance().GetCurrentServerName());
            data.Add("goodId", goodsInfo_.GetID());
            // goodType is fixed at 1, and goodNum carries the good's money amount.
            data.Add("goodType", 1);
            data.Add("goodNum", goodsInfo_.GetMoney());
            data.Add("price", goodsInfo_.GetPrice());
            data.Add("time", GameManager.GetInstance().GetCurrentTime());
            jsonobject.Add("root", data);
            string signStr = Md5Sum.Encode(JsonUtility.ToString(data) + "SIGN_KEY_PLACEHOLDER");
            jsonobject.Add("sign", signStr);

            string encodestr = BJUtility.EncodeBase64(JsonUtility.ToString(jsonobject));
            string urlstr = WWW.EscapeURL(encodestr);

            Debug.Log("sign----:" + signStr + "----json--------:" + JsonUtility.ToString(jsonobject) + "UrlEncode-----:" + urlstr);

            string urlPath = string.Format(GlobalConfig.GetInstance().bjWebUrlFormat, urlstr);
            MobileSDK.GoURL(urlPath);
        }

        void RequestOrderNumberSuccess(JsonValue json)
        {
            // An empty openUrl means nothing is opened.
            string queryUrl = json.Get("openUrl").GetString();
            if (string.IsNullOrEmpty(queryUrl))
            {
                return;
            }
            MobileSDK.GoURL(queryUrl);
        }

        void RequestOrderNumberFail(JsonValue json)
        {
            int result = json.Get("sc").GetInt();
        }

        void RequestStoreOrderNumber()
        {
            SocketNetCommand cmd = new SocketNetCommand(
           (short)ProtocalDefine.PROTOCOL.REQUEST_STORE_ORDER,
               RequestStoreOrderNumberSuccess, RequestStoreOrderNumberFail);
            cmd.SetHost(PlatformMetaData.Instance.slbHost);
            cmd.SetPort(PlatformMetaData.Instance.slbPort);
            cmd.AddField("loginId", SessionManager.GetInstance().GetLoginId());
            cmd.AddField("areaId", SessionManager.GetInstance().GetCurrentServerId());
            cmd.AddField("accountType", SessionManager.GetInstance().GetAccountType());
            cmd.AddField("goodId", goodsInfo_.GetID());
            // Unlike ThirdRequestOrderNumber, this sends the platform's store id rather than this
            // row's storeId_.
            cmd.AddField("storeId", GamePlatform.GetInstance().GetStoreId());
            cmd.AddField("roleName", PlayerInfo.GetInstance().GetName());
            if (GamePlatform.GetInstance().IsUc())
            {
                cmd.AddField("accountId", SessionManager.GetInstance().GetLoginAccount(PlatformMetaData.Instance.SdkType));
            }
            SocketManager.GetInstance().Send(cmd);
        }

        void RequestStoreOrderNumberSuccess(JsonValue json)
        {
            GamePlatform.GetInstance().Pay(json, goodsInfo_);
        }

        void RequestStoreOrderNumberFail(JsonValue json)
        {
            int result = json.Get("sc").GetInt();
            // Only status 10011 shows the account-cannot-pay tip.
            if (result == 10011)
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("account_can_not_pay"), true);
        }
    }
}
