/*
 * Acts as the game's single entry point for behaviour that depends on the platform. It reads the
 * platform type and build settings from PlatformMetaData and uses them to route login, logout,
 * payment, store ids and price text, passing the native work to the static MobileSDK facade. The
 * instance registers itself in Awake. Its Init must run before any MobileSDK call because it
 * creates the SDK bridge. Most flows first branch on whether a third-party SDK handles accounts:
 * that path delegates to MobileSDK, while the other uses the game's own login panel and
 * SessionManager. Payments build one JSON order from session, player, hero, guild and knapsack
 * state and hand it over as a single string.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Samsung;
using Base;

public class GamePlatform : MonoBehaviour
{
    /// <summary>
    /// The integer values matter because GetStoreValue returns the cast, so play yields 2, while
    /// GetDevice and GetStoreId use the member names as strings.
    /// </summary>
    protected enum Store
    {
        third = 0,
        ios = 1,
        play = 2,
        vx = 3,
    }

    protected static string DefaultCurrencyFormat = "NT${0}";

    private bool isLogoutBtn;
    /// <summary>
    /// Set through SetChannel, but GetChannelName only prefers it on special-channel builds and
    /// only when it is non-empty.
    /// </summary>
    private string tempChannel;
    /// <summary>
    /// Holds whichever GamePlatform ran Awake last, and GetInstance returns null before any
    /// instance has woken.
    /// </summary>
    private static GamePlatform instance_;

    protected void Awake()
    {
        // A second Awake only logs the error, then still replaces the stored instance and runs
        // Init again, so the SDK setup is repeated.
        if (instance_)
        {
            Debug.LogError("Constructor twice!!!");
        }
        instance_ = this;
        instance_.Init();
    }

    public static GamePlatform GetInstance()
    {
        return instance_;
    }

    /// <summary>
    /// Starts true, Init clears it for the two platform types matched by IsYijie and IsKaopu, and
    /// SetInitSDK can change it later.
    /// </summary>
    private bool isInitSDK_ = true;
    private bool isExitBox = true;
    /// <summary>
    /// Order matters here: MobileSDK.Init picks the bridge implementation first, because InitSDK
    /// and every other MobileSDK call dereference that bridge. Third-SDK builds then initialise
    /// their configured SDK type, and the per-platform IAP setup and flags follow.
    /// </summary>
    public void Init()
    {
        //初始调用sdk方法
        MobileSDK.Init();

        //初始第3方SDK
        if (PlatformMetaData.Instance.IsThirdSDK())
        {
            MobileSDK.InitSDK(PlatformMetaData.Instance.SdkType);
        }
        if (IsSamsung())
        {
            SamsungIAP.Instance.Init();
        }

        // For these platform types IsInitSDK reports false until something calls SetInitSDK(true).
        if (IsYijie() ||IsKaopu())
        {
            this.SetInitSDK(false);
        }
        Debug.Log("IsBJThailand------"+ IsBJThailand());
        // This platform type passes its own fixed SDK type to InitSDK, independent of the
        // IsThirdSDK branch above.
        if (this.IsBJThailand())
        {
            MobileSDK.InitSDK (102);
        }
    }

    //获取从sdk端传回的channelname
    public string GetChannelName()
    {
        // For example, on a special-channel build after SetChannel("abc") this returns "abc". When
        // tempChannel is null or empty, or the build is not special, the configured channelName is
        // returned.
        if (PlatformMetaData.Instance.buildConfig.isSpecialChannel && !string.IsNullOrEmpty(tempChannel))
        {
            return tempChannel;
        }
        else
            return PlatformMetaData.Instance.buildConfig.channelName;
    }

    public void SetIsExitBox(bool isbool)
    {
        isExitBox = isbool;
    }

    public bool IsExitBox()
    {
        return isExitBox;
    }

    public void SetLogoutBtn(bool isbool)
    {
        isLogoutBtn = isbool;
    }

    public bool IsShowLogoutBtn()
    {
        return isLogoutBtn;
    }

    public void SetChannel(string channel)
    {
        tempChannel = channel;
    }

    public void Startup()
    {
    }

    public void SetInitSDK(bool val)
    {
        isInitSDK_ = val;
    }

    public bool IsInitSDK()
    {
        return isInitSDK_;
    }

    /// <summary>
    /// There are two paths. Third-SDK builds either create a login panel when none with that name
    /// exists, or add a login-again button and start the SDK login. Other builds show the game's
    /// own login panel. The GameObject.Find checks keep repeated calls from creating duplicate
    /// panels.
    /// </summary>
    public void Login()
    {
        if (PlatformMetaData.Instance.IsThirdSDK())
        {
            if (PlatformMetaData.Instance.IsMXWTencent)
            {
                if (GameObject.Find("TencentLoginPanel") == null)
                {
                    TencentLoginController.Create();
                }
            }
            else
            {
                if (LoginManager.GetInstance() != null)
                {
                    LoginManager.GetInstance().CreateLoginAgainButton();
                }
                MobileSDK.Login();
            }
        }
        else
        {
            //如果是泰国包.并且处于已登录状态。
            if (GetInstance().IsBJThailand() && MobileSDK.IsLogined())
            {
                // On this platform the SDK session is ended first, so the game's own panel starts
                // from a logged-out SDK.
                MobileSDK.Logout ();
            }
            if (GameObject.Find("UserLoginPanel") == null)
            {
                UserLoginController.Create();
            }
        }
    }

    /// <summary>
    /// 当前sdk是否登录成功
    /// </summary>
    /// <returns>true/false</returns>
    public bool IsLogined()
    {
        // Third-SDK builds ask the native SDK, and other builds treat a stored login id in
        // SessionManager as logged in.
        if (PlatformMetaData.Instance.IsThirdSDK())
        {
            return MobileSDK.IsLogined();
        }
        return SessionManager.GetInstance().HasLoginId();
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    public void Logout()
    {

        // Local session, hero network info and day time are cleared before any SDK call, so both
        // paths leave the client without a session.
        SessionManager.GetInstance().ClearSession();
        HeroManager.GetInstance().ClearNetInfo();
        //注销成功后，清空时间。
        SessionManager.GetInstance().SetDayTimeNull();

        if (PlatformMetaData.Instance.IsThirdSDK())
        {
            MobileSDK.Logout();
        }
        else
        {
            if (IsIndonesia())
            {
                MobileSDK.Logout();
            }

            // Non-third-SDK builds go straight back to Login, which shows the game's own login
            // panel and, on the Thailand type, first logs out of the SDK.
            Login();
        }

    }

    public int GetAccountType()
    {
        return SessionManager.GetInstance().GetAccountType();
    }

    /// <summary>
    /// 暂时没用
    /// </summary>
    public void Pause()
    {
        
    }

    public void RateApp()
    {
        MobileSDK.RateApp();
    }

    public void Stat(int sdkType, string content)
    {
        MobileSDK.Stat(sdkType, content);
    }

    /// <summary>
    /// 支付 
    /// </summary>
    /// <param name="jsonData"></param>
    /// <param name="goodsInfo"></param>
    public void Pay(JsonValue jsonData, GoodsInfo goodsInfo)
    {
        // Only one branch differs from the rest. The types in the third condition call
        // MobileSDK.Pay with just the orderNo from jsonData and the IAP id, and every other case
        // builds the full UniPay payload.
        if (IsBJHome() || IsXiJiuYou() || IsSJDLDYB())
        {
            UniPay(jsonData, goodsInfo);
        }
        else if (IsMorejoyJlqy() || IsMorejoyJlzhs() || IsMorejoyLhjy())
        {
            UniPay(jsonData, goodsInfo);
        }
        else if (IsBJThailand() || IsIndonesia() || IsMorejoy())
        {
            MobileSDK.Pay(jsonData.Get("orderNo").GetString(), goodsInfo.GetIapId());
        }
        else if (IsMzyw())
        {
            UniPay(jsonData, goodsInfo);
        }
        else
        {
            UniPay(jsonData, goodsInfo);
        }
    }

    /// <summary>
    /// PullBuyInfo runs before the payload is built. The payload starts as a copy of every key in
    /// jsonData, or empty when jsonData is null. Item, server, role, guild and time fields are then
    /// appended before it is serialised to one JSON string.
    /// </summary>
    protected void UniPay(JsonValue jsonData, GoodsInfo goodsInfo)
    {
        MobileSDKPlatformMsgHandler.GetInstance().PullBuyInfo();
        JsonValue finalInfo = JsonValue.Object();

        if (jsonData != null)
        {
            string[] keys = jsonData.GetKeys();
            for (int i = 0; i < keys.Length; i++)
            {
                finalInfo.Add(keys[i], jsonData.Get(keys[i]));
            }
        }
        // For this build flag the order number is kept on the session, which needs jsonData to
        // carry orderNo.
        if (PlatformMetaData.Instance.IsMXWTencent)
        {
            SessionManager.GetInstance().orderNo = jsonData.Get("orderNo").GetString();
        }
        finalInfo.Add("itemId", goodsInfo.GetIapId());
        finalInfo.Add("itemName", goodsInfo.GetName());
        finalInfo.Add("desc", goodsInfo.GetDesc());
        
        finalInfo.Add("loginId", SessionManager.GetInstance().GetLoginId());
        finalInfo.Add("serverId", SessionManager.GetInstance().GetLastAreaId());
        finalInfo.Add("serverName", SessionManager.GetInstance().GetCurrentServerName());
        finalInfo.Add("roleId", PlayerInfo.GetInstance().GetGpId());
        finalInfo.Add("roleName", PlayerInfo.GetInstance().GetName());

        // Falls back to level 1 when there is no hero manager or hero info yet, so roleLevel is
        // always present.
        if (HeroManager.GetInstance() != null && HeroManager.GetInstance().GetHeroInfo() != null)
        {
            finalInfo.Add("roleLevel", HeroManager.GetInstance().GetHeroInfo().GetLevel());
        }
        else
        {
            finalInfo.Add("roleLevel", 1);
        }
        finalInfo.Add("vipLevel", PlayerInfo.GetInstance().GetVipLevel());
        finalInfo.Add("price", goodsInfo.GetPrice());
        finalInfo.Add("type", goodsInfo.GetType());
        finalInfo.Add("itemName", goodsInfo.GetItemName());
        finalInfo.Add("money", goodsInfo.GetMoney());
        finalInfo.Add("goodId", goodsInfo.GetID());
        finalInfo.Add("diamond", KnapsackManager.GetInstance().GetItemNum(1002));

        // The server time from GameManager is converted to a DateTime and formatted as
        // year-month-day hours:minutes:seconds on a 24-hour clock.
        var serverTime = BJUtility.ConvertLongDateTime(GameManager.GetInstance().GetCurrentTime());
        finalInfo.Add("createTime", serverTime.ToString("yyyy-MM-dd HH:mm:ss"));
        finalInfo.Add("roleCTime", PlayerInfo.GetInstance().GetCreateTime());
        
        if (IsBJHome())
        {
            finalInfo.Add("payType", SessionManager.GetInstance().payType);
        }
        // These two platform types also send the account id that SessionManager stores for the
        // configured SDK type.
        if (IsUc() || IsTXXiao7())
        {
            finalInfo.Add("accountId", SessionManager.GetInstance().GetLoginAccount(PlatformMetaData.Instance.SdkType));
        }
        // guildName is always sent, as an empty string when the player has no guild.
        if (GuildManager.GetInstance().GetGuildInfo() != null)
        {
            finalInfo.Add("guildName", GuildManager.GetInstance().GetGuildInfo().GetGuildName());
        }
        else
        {
            finalInfo.Add("guildName", string.Empty);
        }
        string content = JsonUtility.ToString(finalInfo);
        Debug.Log("unipay content:" + content);
        // This platform type pays through its own IAP component with the IAP id and the orderNo
        // from jsonData, instead of sending the built content to MobileSDK.UniPay.
        if (IsSamsung())
        {
            SamsungIAP.Instance.StartPayment(goodsInfo.GetIapId(), jsonData.Get("orderNo").GetString(), null);
        }
        else
        {
            MobileSDK.UniPay(content);
        }
    }

    public void PayConfirm(string orderId, string itemId, double price, string extra)
    {
        MobileSDK.PayConfirm(orderId, itemId, price, extra);
    }

    public string GetPushToken()
    {
        return MobileSDK.GetPushToken();
    }

    public void GoToURL(string url)
    {
        Application.OpenURL(url);
    }

    public string GetVerifyServer()
    {
        return string.Empty;
    }

    /// <summary>
    /// Passing true leaves screen sleep to the system setting (Unity's SleepTimeout.SystemSetting,
    /// -2). Passing false keeps the screen awake (SleepTimeout.NeverSleep, -1).
    /// </summary>
    public void EnableLockScreen(bool val)
    {
        if (val)
        {
            Screen.sleepTimeout = -2;
        }
        else
        {
            Screen.sleepTimeout = -1;
        }
    }

    public void RestartGame()
    {
        MobileSDK.InvokeSDKMethod(SdkType.SystemRestartGame, string.Empty);
    }

    public void ConfirmExit(int isExit)
    {
        MobileSDK.ConfirmExit(isExit);
    }

    public void Exit()
    {
        MobileSDK.Exit();
    }

    public bool IsBenjie()
    {
        return PlatformType.Benjie == GetPlatformType();
    }
    public bool IsMzyw()
    {
        return PlatformType.Mzyw == GetPlatformType();
    }
    public bool IsXiJiuYou()
    {
        return PlatformType.XiJiuYou == GetPlatformType();
    }

    public bool IsYijie()
    {
        return this.GetPlatformType() == PlatformType.Yijie || PlatformType.SJDLYijie == this.GetPlatformType();
    }

    public bool IsMXWYijie()
    {
        return PlatformType.MXW == GetPlatformType();
    }

    public bool IsQuick()
    {
        return PlatformType.Quick == GetPlatformType();
    }

    public bool IsHuawei()
    {
        return PlatformType.Huawei == GetPlatformType();
    }
    public bool IsOppo()
    {
        return PlatformType.Oppo == GetPlatformType();
    }
    public bool IsUc()
    {
        return PlatformType.UC == GetPlatformType();
    }
    public bool IsKaopu()
    {
        return PlatformType.Kaopu == GetPlatformType();
    }

    public bool IsBJThailand()
    {
        return PlatformType.BJThailand == GetPlatformType();
    }

    public bool IsIndonesia()
    {
        return PlatformType.Indonesia == GetPlatformType();
    }
    public bool IsBJHome()
    {
        return PlatformType.BJHome == GetPlatformType();
    }

    public bool IsTXXiao7()
    {
        return PlatformType.TXXiao7 == GetPlatformType();
    }

    public bool IsSJDLDYB()
    {
        return PlatformType.SJDLDYB == GetPlatformType();
    }

    /// <summary>
    /// Returns true for the base type and for each of its four subtypes.
    /// </summary>
    public bool IsMorejoy()
    {
        if (PlatformType.Morejoy == GetPlatformType())
        {
            return true;
        }
        return IsMorejoyJldld() || IsMorejoyJlqy() || IsMorejoyJlzhs() || IsMorejoyLhjy();
    }
    public bool IsMorejoyJldld()
    {
        return PlatformType.Morejoy_jldld == GetPlatformType();
    }
    public bool IsMorejoyJlqy()
    {
        return PlatformType.Morejoy_jlqy == GetPlatformType();
    }
    public bool IsMorejoyJlzhs()
    {
        return PlatformType.Morejoy_jlzhs == GetPlatformType();
    }
    public bool IsMorejoyLhjy()
    {
        return PlatformType.Morejoy_lhjy == GetPlatformType();
    }

    public bool IsSamsung()
    {
        return PlatformType.Samsung == GetPlatformType();
    }

    public bool IsObvivex()
    {
        return PlatformType.Obvivex == GetPlatformType();
    }

    /// <summary>
    /// Every Is* check reads this value, so the platform type comes only from PlatformMetaData.
    /// </summary>
    public PlatformType GetPlatformType()
    {
        return PlatformMetaData.Instance.platformType;
    }

    /// <summary>
    /// Returns "play", the name of Store.play, for every platform type.
    /// </summary>
    public string GetDevice()
    {
        string storeId = Store.third.ToString();
        storeId = Store.play.ToString(); //同一个标识，防止客户端校验的不同产生影响。
        return storeId;
    }

    /// <summary>
    /// For example, the SJDLDYB type gets "play_dyb", and the four subtypes get "play_sub",
    /// "play_sub1", "play_sub2" and "play_sub3" in the order checked. Every other type gets the
    /// enum name "play".
    /// </summary>
    public string GetStoreId()
    {
        if (IsSJDLDYB())
        {
            return "play_dyb";
        }
        if (IsMorejoyJldld())
        {
            return "play_sub";
        }
        if (IsMorejoyJlqy())
        {
            return "play_sub1";
        }
        if (IsMorejoyJlzhs())
        {
            return "play_sub2";
        }
        if (IsMorejoyLhjy())
        {
            return "play_sub3";
        }
        return Store.play.ToString();
    }

    /// <summary>
    /// Returns (int)Store.play, which is 2, for every platform type.
    /// </summary>
    public int GetStoreValue()
    {
        Store storeId = Store.third;
        storeId = Store.play;
        return (int)storeId;
    }

    /// <summary>
    /// Keyed by item id, so adding the same item id again overwrites the earlier price.
    /// GetShopLocalizedPrice returns this same dictionary, so callers can change it.
    /// </summary>
    private Dictionary<string, string> mShopLocalizedPrice = new Dictionary<string, string>();
    public void AddShopLocalizedPrice(string itemId, string price)
    {
        mShopLocalizedPrice[itemId] = price;
    }

    public Dictionary<string, string> GetShopLocalizedPrice()
    {
        return mShopLocalizedPrice;
    }

    /// <summary>
    /// The Indonesia check comes first and ignores storeId. Otherwise the two listed Thai store ids
    /// use the Thai format, and every other id, including null, uses the general format. Each
    /// result is the chosen format string with price filled into its placeholder.
    /// </summary>
    public string GetDefaultPrice(string price, string storeId=null)
    {
        if (IsIndonesia())
        {
            return string.Format(GlobalConfig.GetInstance().shopPriceSignIndofunFromat, price);
        }

        if (storeId != null)
        {
            if (storeId.Equals("coda_th") || storeId.Equals("bluepay_th"))
            {
                return string.Format(GlobalConfig.GetInstance().shopPriceSignThaiFormat, price);
            }
        }
        return string.Format(GlobalConfig.GetInstance().shopPriceSignFromat, price);
    }

    /// <summary>
    /// For an unknown item id this returns null, not an empty string, because TryGetValue sets its
    /// out value to the default on a miss.
    /// </summary>
    public string GetLocalizedPrice(string itemId)
    {
        string localizedPrice = string.Empty;
        if (mShopLocalizedPrice != null && mShopLocalizedPrice.Count >= 0)
        {
            mShopLocalizedPrice.TryGetValue(itemId, out localizedPrice);
        }
        return localizedPrice;
    }
    /// <summary> 
    /// fb account登录
    /// </summary>
    public void OnFBLogin()
    {
        MobileSDK.Login();
    }
}
