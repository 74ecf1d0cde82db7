/*
 * Receives string messages from the native mobile SDK on a persistent Unity object and turns them
 * into game actions. Most handlers parse the payload with ToJsonValue, stop when it is null, and
 * then update session, login or shop state or send socket commands. Payment handling runs two
 * separate timed loops: one resends the stored payment JSON as command 305 after failures, and one
 * sends command 20001 every 15 seconds to refresh the server time. The Samsung path walks the
 * owned-product list one item at a time, and each command 310 reply triggers the next request.
 * GetInstance returns null until Awake has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileSDKPlatformMsgHandler : MonoBehaviour
{
    private const string ORDER_NO_FIELD = "orderNo";
    private const string ORDER_TOKEN_FIELD = "orderToken";
    private const string PACKAGE_NAME_FIELD = "packageName";
    private const string PRODUCT_ID_FIELD = "productId";
    private const string STORE_ORDER_NO_FIELD = "storeOrderNo";
    /// <summary>
    /// Polls left for the buy-notify loop; PullBuyInfo sets it to MAX_COUNT and each coroutine step
    /// lowers it by one, so it ends at -1.
    /// </summary>
    private int count_;
    private const int MAX_COUNT = 10;
    /// <summary>
    /// Seconds between polls; with MAX_COUNT at 10 the loop sends ten commands over about 150
    /// seconds.
    /// </summary>
    private const int TIME_STEP = 15;
    private const int MAX_GALROTRA_PAY_RETRY_COUNT = 10;
    /// <summary>
    /// Seconds waited before each resend of the payment request after a failure.
    /// </summary>
    private const int GALROTRA_PAY_RETRY_TIME_STEP = 10;
    /// <summary>
    /// Value of the cmd field in a kResultNotification payload that opens the exit dialog.
    /// </summary>
    private const int CMD_CONFIRM_EXIT = 10001;
    private const int CMD_FACEBOOK_SHARE_SUCCESS = 10002;
    /// <summary>
    /// Attempts left for the current payment request; each success notification resets it to
    /// MAX_GALROTRA_PAY_RETRY_COUNT and each failure lowers it.
    /// </summary>
    private int galrotraPayRetryCount_;
    /// <summary>
    /// Payload of the latest payment notification, kept so every delayed retry resends the same
    /// fields; a newer notification replaces it.
    /// </summary>
    private JsonValue galrotraPayJsonData_;

    // dont distroy this gameobject
    public void Awake()
    {
        // Keeps the handler alive across scene loads so SDK messages still reach it; the last
        // object whose Awake runs becomes the instance.
        GameObject.DontDestroyOnLoad(gameObject);
        instance_ = this;
    }


    private static MobileSDKPlatformMsgHandler instance_;
    public static MobileSDKPlatformMsgHandler GetInstance()
    {
        return instance_;
    }




    /// <summary>
    /// Dispatches generic SDK results on the integer cmd field; only CMD_CONFIRM_EXIT is acted on
    /// and other values are ignored.
    /// </summary>
    public void kResultNotification(string val)
    {
        PrintMsgLog("[kResultNotification] : " + val);
        JsonValue jsonData = ToJsonValue(val);

        // ToJsonValue returns the JsonNull placeholder for empty input, so an empty string also
        // stops here.
        if (jsonData.IsNull())
        {
            return;
        }

        int cmd = jsonData.Get("cmd").GetInt();

        if (cmd == CMD_CONFIRM_EXIT)
        {
            kNdExitBox();
        }
    }


    /// <summary>
    /// Shows a confirm dialog with the localized is_quit_game text; only the confirm callback leads
    /// to kNdGameCenterExit, and cancel only logs.
    /// </summary>
    public void kNdExitBox()
    {
        ExitBoxControl.CreateConfirmDlg((go)=>{
            Debug.Log("Game Exit"); 
                kNdGameCenterExit(); 
            },
            (go)=>{
                 Debug.Log("no Exit");
            },LanguageManager.GetInstance().GetText("is_quit_game"));
    }
    public void kNdGameCenterExit()
    {
        
              // On these two platforms the SDK is told to confirm the exit and an ExitGame stat is
              // sent before quitting; other platforms quit directly.
              if (GamePlatform.GetInstance().IsTXXiao7() || GamePlatform.GetInstance().IsMzyw())
              {
                  MobileSDK.ConfirmExit(1);
                  StatManager.GetInstance().OnStat(StatType.ExitGame);
              }
              Application.Quit();
    }


    public void kSDKInitFinishNotification(string val)
    {
        PrintMsgLog("[kSDKInitFinishNotification] : " + val);

        // The flag is set before parsing, so it is set even when the payload is empty or has no
        // channel.
        GamePlatform.GetInstance().SetInitSDK(true);

        JsonValue jsonData = ToJsonValue(val);

        if (jsonData.IsNull())
        {
            return;
        }

        string channel = jsonData.Get("channel").GetString();

        // An empty channel keeps whatever channel GamePlatform already holds.
        if (!string.IsNullOrEmpty(channel))
        {
            GamePlatform.GetInstance().SetChannel(channel);
        }
    }

    /// <summary>
    /// Routes an SDK login result by payload and scene: an empty payload means no login data, an
    /// empty userId finishes login, and otherwise userId, userName and accountType go to an account
    /// switch, binding or first login.
    /// </summary>
    public void kLoginNotification(string val)
    {
        PrintMsgLog("[kLoginNotification]");

        JsonValue jsonData = ToJsonValue(val);

        // On this build the login credentials are stored in SessionManager, where
        // CallTencentPaySuccess later reads them to build and sign the pay request.
        if (PlatformMetaData.Instance.IsMXWTencent)
        {
            SessionManager.GetInstance().type = jsonData.Get("type").GetString();
            SessionManager.GetInstance().openId = jsonData.Get("openId").GetString();
            SessionManager.GetInstance().openKey = jsonData.Get("openKey").GetString();
            SessionManager.GetInstance().pf = jsonData.Get("txpf").GetString();
            SessionManager.GetInstance().pfkey = jsonData.Get("pfKey").GetString();
        }

        HTScene curScene = HTSceneManager.GetInstance().GetCurrentScene();

        Debug.Log("---------JsonData:" + jsonData.IsNull());
        if (jsonData.IsNull())
            {
                Debug.Log("scene:" + curScene + "---Scene----:" + (curScene != null) + "---HTSceneManager.sceneLoadScene--:TestLoadScene===:" + (curScene != null && curScene.GetName().Equals("TestLoadScene")));
                
                // In TestLoadScene, missing data ends the login flow; elsewhere a new platform
                // login starts unless one is already active.
                if (curScene != null && curScene.GetName().Equals("TestLoadScene"))
                {
                    LoginManager.GetInstance().UpdateState(LoginState.LoginFinish);                    
                }
                else if (!GamePlatform.GetInstance().IsLogined())
                {
                    GamePlatform.GetInstance().Login();                    
                }
                // A pending account binding is cancelled because there is no account to bind.
                if (GalrotraLoginManager.GetInstance().IsBindingAccount())
                {
                    GalrotraLoginManager.GetInstance().SetBindingAccount(false);
                }
                return;
            }

            // Data without a userId is treated as a finished login rather than an account change.
            if (jsonData.Get("userId").GetString() == null || jsonData.Get("userId").GetString() == string.Empty)
            {
                LoginManager.GetInstance().UpdateState(LoginState.LoginFinish);             
                return;
            }

           // Outside TestLoadScene with a third-party SDK, a userId and accountType pair that is
           // not already logged in triggers an account switch; the same account does nothing.
           if (PlatformMetaData.Instance.IsThirdSDK() && curScene != null && !curScene.GetName().Equals("TestLoadScene"))
            {
                if (!SessionManager.GetInstance().HasLoginAccount(jsonData.Get("userId").GetString(), jsonData.Get("accountType").GetInt()))
                {
                    Debug.Log("------------------------------------IsThirdSDK");
                    GalrotraLoginManager.GetInstance().SwitchAccount(jsonData.Get("userId").GetString(), jsonData.Get("userName").GetString(), jsonData.Get("accountType").GetInt());                    
                }          
            } 
            else if (GalrotraLoginManager.GetInstance().IsBindingAccount())
            {
                Debug.Log("------------------------------------IsBindingAccount");
                GalrotraLoginManager.GetInstance().BindingGalrotraAccount(jsonData.Get("userId").GetString(), jsonData.Get("userName").GetString(), jsonData.Get("accountType").GetInt());
            }  
            else if (curScene != null && curScene.GetName().Equals("TestLoadScene"))
            {
                Debug.Log("------------------------------------LoginGalrotraAccount");
                // A first login from the loading scene also reports the AfterLogin step (SdkType
                // 40003) through OnNetStat.
                GalrotraLoginManager.GetInstance().LoginGalrotraAccount(jsonData.Get("userId").GetString(), jsonData.Get("userName").GetString(), jsonData.Get("accountType").GetInt());
                StatManager.GetInstance().OnNetStat(DotNetType.AfterLogin);
            }           
        }

    public void kSwitchWaitLayerNotification(string val)
    {
        PrintMsgLog("[kSwitchWaitLayerNotification] : " + val);

        JsonValue jsonData = ToJsonValue(val);

        // Any positive open value shows the wait layer; zero or a negative value hides it.
        if (jsonData.Get("open").GetInt() > 0)
        {
            SocketManager.GetInstance().OpenWaitLayer();
        }
        else
        {
            SocketManager.GetInstance().CloseWaitLayer();
        }
    }

    public void kGalrotraPaySuccessNotification(string val)
    {
        PrintMsgLog("[kGalrotraPaySuccessNotification] : " + val);

        // Each notification restarts the retry budget and replaces the stored payload before the
        // first send.
        galrotraPayRetryCount_ = MAX_GALROTRA_PAY_RETRY_COUNT;
        galrotraPayJsonData_ = ToJsonValue(val);

        GalrotraRequestPayMarket(galrotraPayJsonData_);
 	// Also starts the server-time poll, which runs whether or not command 305 succeeds.
 	PullBuyInfo();
    }

    public void kThirdPaySuccessNotification(string val)
    {
        PrintMsgLog("[kThirdPaySuccessNotification]");

        if (PlatformMetaData.Instance.IsMXWTencent)
        {
            // Only this build reports a third-party payment to the server; other builds ignore the
            // notification.
            CallTencentPaySuccess();
        }
    }
    private void CallTencentPaySuccess()
    {
        // Command 471 carries the stored session credentials plus the current server id as zoneId;
        // on a reply CallSuccess shows a success tip.
        SocketNetCommand command = new SocketNetCommand(471, CallSuccess);

        command.AddField("type", SessionManager.GetInstance().type);
        command.AddField(ORDER_NO_FIELD, SessionManager.GetInstance().orderNo);
        command.AddField("openId", SessionManager.GetInstance().openId);
        command.AddField("openKey", SessionManager.GetInstance().openKey);
        command.AddField("txpf", SessionManager.GetInstance().pf);
        command.AddField("pfKey", SessionManager.GetInstance().pfkey);
        command.AddField("zoneId", SessionManager.GetInstance().GetCurrentServerId());

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // The sign is the MD5 of orderNo, openId, openKey, txpf and pfKey joined as a query string
        // in exactly this order, followed by a fixed trailing string. The type and zoneId fields
        // are not part of it. Changing the order or the field names changes the sign.
        sb = sb.Append("orderNo=" + SessionManager.GetInstance().orderNo).Append("&openId=" + SessionManager.GetInstance().openId)
		                .Append("&openKey=" + SessionManager.GetInstance().openKey).Append("&txpf=" + SessionManager.GetInstance().pf)
                .Append("&pfKey=" + SessionManager.GetInstance().pfkey).Append("&YOUR_PAY_SIGN_KEY");

        string md5 = Md5Sum.Encode(sb.ToString());
        command.AddField("sign", md5);
          // The command goes to the slb host and port from PlatformMetaData, and UnAddGID is
          // applied before sending.
          command.SetHost(PlatformMetaData.Instance.slbHost);
        command.SetPort(PlatformMetaData.Instance.slbPort);
        command.UnAddGID();
        SocketManager.GetInstance().Send(command);
    }
    void CallSuccess(JsonValue go)
    {
        BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_pay_success.ToString()), true);
    }
    /// <summary>
    /// Resets count_ to MAX_COUNT and starts the first delayed step of the poll.
    /// </summary>
    public void PullBuyInfo()
    {
        count_ = MAX_COUNT;

        GetBuyNotifyCallback();
    }

    public void GetBuyNotifyCallback()
    {
        StartCoroutine(GetBuyNotifyStep());
    }

    /// <summary>
    /// Each step waits TIME_STEP seconds, then sends one command and schedules the next step while
    /// count_ is positive, and then decrements count_. Starting from 10, the steps at 15 s through
    /// 150 s send with count_ going from 10 down to 1. The step at 165 s sees 0, sends nothing and
    /// leaves count_ at -1.
    /// </summary>
    public IEnumerator GetBuyNotifyStep()
    {
        yield return new WaitForSeconds(TIME_STEP);

        if (count_ > 0)
        {
            GetBuyNotifyCommand();

            GetBuyNotifyCallback();
        }

        count_--;
    }

    private void GetBuyNotifyCommand()
    {
        // Command 20001 is sent with blocking and global handling turned off; only the tc field of
        // its reply is used.
        SocketNetCommand command = new SocketNetCommand(20001, GetBuyNotifyCommandSuccess);
        command.SetIsBlock(false);
        command.SetDoGlobalHandle(false);
        SocketManager.GetInstance().Send(command);
    }

    private void GetBuyNotifyCommandSuccess(JsonValue jsonData)
    {
        // Only a reply that carries tc updates the game clock; other replies change nothing.
        if (!jsonData.Get("tc").IsNull())
        {
            long systemTime = jsonData.Get("tc").GetLong();
            GameManager.GetInstance().SetCurrentTime(systemTime);
        }
    }

#region -------------------------- MSG NOTICE ---------------------------

    /// <summary>
    /// Clears the session and hero network info. Inside TestLoadScene it then returns to the login
    /// state; otherwise it logs out of the current scene.
    /// </summary>
    public void kLeavePlatformNotification(string val)
    {
        PrintMsgLog("[kLeavePlatformNotification] : " + val);

        SessionManager.GetInstance().ClearSession();
        HeroManager.GetInstance().ClearNetInfo();

        SessionManager.GetInstance().SetDayTimeNull();

        HTScene curScene = HTSceneManager.GetInstance().GetCurrentScene();
        if (curScene != null && curScene.GetName() == "TestLoadScene")
        {
            PrintMsgLog("HTSceneManager.sceneLoadScene");
            // All UI is closed before the base panel is re-enabled, so the login state starts with
            // only the base panel shown.
            UIManager.GetInstance().CloseAllUI(true,true);
            UIManager.GetInstance().mBasePanel.gameObject.SetActive(true);
            LoginManager.GetInstance().UpdateState(LoginState.Login);           
        }
        else
        {
            HTSceneManager.GetInstance().Logout();          
        }
    }

    public void kSessionInvalidNotification(string val)
    {
        PrintMsgLog("[kSessionInvalidNotification] : " + val);

        // An invalid session starts a new platform login without clearing local session data
        // first.
        GamePlatform.GetInstance().Login();
    }

    public void kSendStatNotification(string val)
    {
        // Empty events are dropped; anything else is forwarded by OnSDKEvent as the index field of
        // command 311.
        if (string.IsNullOrEmpty(val))
        {
            return;
        }

        StatManager.GetInstance().OnSDKEvent(val);
    }


    public void kLoadAppShopNotification(string val)
    {
        PrintMsgLog("[kLoadAppShopNotification] : " + val);

        JsonValue jsonData = ToJsonValue(val);

        // An empty or JsonNull payload has length 0 and adds no prices.
        if (jsonData.GetLength() <= 0)
        {
            return;
        }

        string[] keys = jsonData.GetKeys();

        // Each top-level key is passed to AddShopLocalizedPrice with its value read as a string.
        foreach (string key in keys)
        {
            string price = jsonData.Get(key).GetString();

            GamePlatform.GetInstance().AddShopLocalizedPrice(key, price);
        }
    }

    #region msg callback

    #region GalrotraRequestPayMarket

    /// <summary>
    /// Copies every top-level key of the payment payload as a string field into command 305, so the
    /// server receives the SDK fields as sent. The fail callback drives the retry loop.
    /// </summary>
    private void GalrotraRequestPayMarket(JsonValue jsonData)
    {
        short command = 305;

        SocketNetCommand nc = new SocketNetCommand(command, GalrotraRequestPayMarketSuccess, GalrotraRequestPayMarketFail);

        nc.SetIsBlock(false);
        nc.SetHost(PlatformMetaData.Instance.slbHost);
        nc.SetPort(PlatformMetaData.Instance.slbPort);

        string[] keys = jsonData.GetKeys();

        foreach (string key in keys)
        {
            nc.AddField(key, jsonData.Get(key).GetString());
        }

        SocketManager.GetInstance().Send(nc);
    }

    private void GalrotraRequestPayMarketSuccess(JsonValue jsonData)
    {
        Debug.Log("GalrotraRequestPayMarketSuccess  " + JsonUtility.ToString(jsonData));
    }

    /// <summary>
    /// With a budget of 10, the first send plus nine retries make ten attempts: after the tenth
    /// failure the count reaches 0 and no retry is scheduled. A success leaves the counter
    /// untouched.
    /// </summary>
    private void GalrotraRequestPayMarketFail(JsonValue jsonData)
    {
        galrotraPayRetryCount_--;

        if (galrotraPayRetryCount_ > 0)
        {
            GalrotraPayRetryCallback();
        }
    }

    public void GalrotraPayRetryCallback()
    {
        StartCoroutine(GalrotraPayRetryStep());
    }

    /// <summary>
    /// Waits GALROTRA_PAY_RETRY_TIME_STEP seconds and then resends galrotraPayJsonData_, which may
    /// be a newer payload if another notification arrived during the wait.
    /// </summary>
    public IEnumerator GalrotraPayRetryStep()
    {
        Debug.Log("[GalrotraPayRetryStep] Galrotra Pay Retry Times: " + galrotraPayRetryCount_);

        yield return new WaitForSeconds(GALROTRA_PAY_RETRY_TIME_STEP);

        GalrotraRequestPayMarket(galrotraPayJsonData_);
    }

    #endregion

    public void PrintMsgLog(string val)
    {
        Debug.Log("[MobileSDKMsgHandler] REC : " + val);
    }

    /// <summary>
    /// Returns the shared JsonNull instance for null or empty input instead of parsing it, which is
    /// why the handlers test IsNull; other input goes through JsonUtility.ToObject.
    /// </summary>
    public JsonValue ToJsonValue(string val)
    {
        JsonValue jsonData = JsonNull.GetInstance();

        if (string.IsNullOrEmpty(val))
        {
            return jsonData;
        }

        jsonData = JsonUtility.ToObject(val);

        return jsonData;
    }

    /// <summary>
    /// Builds command 306 with the login id, GpId, last area id, store id, the log type and the
    /// payload serialized by ToStringForJS.
    /// </summary>
    private void SendErrorLog(JsonValue jsonData, int logType)
    {
        SocketNetCommand nc = new SocketNetCommand(306, SendErrorLogSuccess);

        nc.SetIsBlock(false);
        nc.SetDoGlobalHandle(false);
        nc.SetHost(PlatformMetaData.Instance.slbHost);
        nc.SetPort(PlatformMetaData.Instance.slbPort);
        nc.UnAddGID();

        nc.AddField("cusParam1", SessionManager.GetInstance().GetLoginId().ToString());
        nc.AddField("cusParam2", PlayerInfo.GetInstance().GetGpId().ToString());
        nc.AddField("cusParam3", SessionManager.GetInstance().GetLastAreaId().ToString());
        nc.AddField("cusParam4", GamePlatform.GetInstance().GetStoreId());
        nc.AddField("logType", logType);
        nc.AddField("content", JsonUtility.ToStringForJS(jsonData));

        SocketManager.GetInstance().Send(nc);
    }

    private void SendErrorLogSuccess(JsonValue jsonData)
    {
    }

    #endregion

#endregion

#region ---------------------- for galrotra mobile sdk ----------------------

    /// <summary>
    /// Only Samsung builds request all owned items; the reply arrives in SamsungOwnedProduct, which
    /// starts the RequestPayMarket chain.
    /// </summary>
    public void GetSamsungStore()
    {
        if (GamePlatform.GetInstance().IsSamsung())
        {
            Samsung.SamsungIAP.Instance.GetOwnedList(Samsung.ItemType.all, SamsungOwnedProduct);
        }
    }

    /// <summary>
    /// Owned items still to report; entries are removed from the front as they are handled.
    /// </summary>
    private Samsung.OwnedProductList ownedProductList;
    /// <summary>
    /// Handles the head of the list. A consumable item (mConsumableYN "Y") is reported with command
    /// 310, and the chain resumes in RequestSamsungPayBack. Any other item is dropped and the next
    /// one is tried at once. The chain ends on an empty list, or before the owned list has arrived.
    /// </summary>
    public void RequestPayMarket()
    {
        if (ownedProductList == null)
        {
            return;
        }

        if (ownedProductList.results.Count > 0)
        {
            if (ownedProductList.results[0].mConsumableYN == "Y")
            {
                GalrotraRequestPayMarketSamsung(ownedProductList.results[0].mPurchaseId);
                ownedProductList.results.RemoveAt(0);
            }
            else
            {
                ownedProductList.results.RemoveAt(0);
                RequestPayMarket();
            }
        }
    }

    /// <summary>
    /// Purchase id of the command 310 in flight; the reply handler consumes this id, and the chain
    /// keeps only one request outstanding at a time.
    /// </summary>
    string curPurchaseId=string.Empty;
    public void GalrotraRequestPayMarketSamsung(string purchaseId)
    {
        curPurchaseId = purchaseId;
        // The same handler serves success and failure, so the chain moves on even when the server
        // rejects a purchase.
        SocketNetCommand command = new SocketNetCommand(310, RequestSamsungPayBack, RequestSamsungPayBack);
        command.SetIsBlock(false);
        command.SetHost(PlatformMetaData.Instance.slbHost);
        command.SetPort(PlatformMetaData.Instance.slbPort);
        command.AddField("purchaseId", purchaseId);
        SocketManager.GetInstance().Send(command);
    }

    void RequestSamsungPayBack(JsonValue json)
    {
        // Only an sc of 0 consumes the item on the store side; in both cases the next owned item
        // is processed.
        if(json.Get("sc").GetInt() == 0)
        {
	        if(!string.IsNullOrEmpty(curPurchaseId))
	           Samsung.SamsungIAP.Instance.ConsumePurchasedItems(curPurchaseId,null);
        }

        RequestPayMarket();
    }

   void SamsungOwnedProduct(Samsung.OwnedProductList ownedList)
   {
       ownedProductList = ownedList;
       RequestPayMarket();
   }

   /// <summary>
   /// Reports a single new purchase with command 310; a null purchase sends nothing.
   /// </summary>
   void SamsungPayBack(Samsung.PurchaseVo purchasedInfo)
   {
       if (purchasedInfo != null)
       {
           GalrotraRequestPayMarketSamsung(purchasedInfo.mPurchaseId);
       }   
   }

#endregion
}
