/*
 * Gives the rest of the game one static entry point to the native SDK. Init chooses the
 * MobileSDKInterface implementation and stores it in sdk_, and every other method forwards
 * straight to it. Any call before Init therefore throws a NullReferenceException, which callers
 * can avoid by checking IsInit. The public payment names UniPay, Pay and PayConfirm call the
 * interface's UniMai, Mai and MaiConfirm.
 */
using UnityEngine;
using Common.BJMessageCenter;
/// <summary>
/// 取得sdk设备相关信息
/// </summary>
public class MobileSDK
{
    /// <summary>
    /// Integer orientation codes 0 to 3, matching the int parameter that SetScreenOrientation
    /// forwards to the bridge.
    /// </summary>
    public static readonly int SCREEN_ORIENTATION_PORTRAIT = 0;         //竖屏（homekey在下方）
    public static readonly int SCREEN_ORIENTATION_LANDSCAPE_LEFT = 1;   //横屏（homekey在左方）
    public static readonly int SCREEN_ORIENTATION_PORTRAIT_UPSIDE_DOWN = 2; //竖屏（反向）
    public static readonly int SCREEN_ORIENTATION_LANDSCAPE_RIGHT = 3;  //横屏（homekey在右方）

    /// <summary>
    /// Null until Init runs, and shared by every static method below.
    /// </summary>
    private static MobileSDKInterface sdk_;

    public static void Init()
    {
        BJDebug.Log("MobileSDK");
        // The Android bridge only runs on Android; anywhere else the dummy SDK takes the calls.
        if (Application.platform == RuntimePlatform.Android)
        {
            sdk_ = new MobileAndroidSDK();
        }
        // On a second Init, a platform other than Android keeps its existing bridge, while Android
        // always replaces it with a new Android bridge.
        if (sdk_ == null)
        {
            sdk_ = new MobileDummySDK();
        }
    }

    public static bool IsInit()
    {
        return sdk_ != null;
    }

    //通知SDK初始化构建类
    public static void InitSDK(int sdkType)
    {
        // Needs Init to have run first, which is why GamePlatform.Init calls MobileSDK.Init before
        // this.
        sdk_.Init(sdkType);
    }


    public static void SetLanguage(string language)
    {
        sdk_.SetLanguage(language);
    }


    public static void InvokeSDKMethod(int sdkType, string content)
    {
        sdk_.InvokeSDKMethod(sdkType, content);
    }

    public static void Login()
    {
        sdk_.Login();
    }

    public static void Logout()
    {
        sdk_.Logout();
    }

    /// <summary>
    /// 判定账号是否已经登录
    /// </summary>
    /// <returns></returns>
    public static bool IsLogined()
    {
        return sdk_.IsLogined();
    }

    public static void SetDebugMode()
    {
        sdk_.SetDebugMode();
    }

    public static void GoToStore(string extra)
    {
        sdk_.GoToStore(extra);
    }

    public static void UniPay(string content)
    {
        sdk_.UniMai(content);
    }

    public static void Pay(string orderId, string itemId)
    {
        sdk_.Mai(orderId, itemId);
    }

    public static void PayConfirm(string orderId, string itemId, double price, string extra)
    {
        sdk_.MaiConfirm(orderId, itemId, price, extra);
    }

    public static void SetScreenOrientation(int orientation)
    {
        sdk_.SetScreenOrientation(orientation);
    }

    public static void EnterPlatform(string extra)
    {
        sdk_.EnterPlatform(extra);
    }

    public static void BugReport(string extra)
    {
        sdk_.BugReport(extra);
    }

    public static void EnterAppBBS(string extra)
    {
        sdk_.EnterAppBBS(extra);
    }
    public static void SwitchAccount()
    {
        sdk_.SwitchAccount();
    }

    public static void GoURL(string url)
    {
        sdk_.GoURL(url);
    }

    public static void RateApp()
    {
        sdk_.RateApp();
    }

    public static void ConfirmExit(int isExit)
    {
        sdk_.ConfirmExit(isExit);
    }

    public static void Exit()
    {
        sdk_.Exit();
    }

    public static void Stat(int sdkType, string content)
    {
        sdk_.Stat(sdkType, content);
    }

    public static void Share(string content, string imagePath)
    {
        sdk_.Share(content, imagePath);
    }

    public static void LoadAppShop(string itemIds)
    {
        sdk_.LoadAppShop(itemIds);
    }

    public static string GetPushToken()
    {
        return sdk_.GetPushToken();
    }

    public static bool IsOpenWebMai(string level)
    {
        return sdk_.IsOpenWebMai(level);
    }

    public static string GetThirdChannel()
    {
        return sdk_.GetThirdChannel();
    }

    public static string GetMacAddress()
    {
        return sdk_.GetMacAddress();
    }


    public static bool IsShowFb()
    {
        return sdk_.IsShowFb();
    }
}
