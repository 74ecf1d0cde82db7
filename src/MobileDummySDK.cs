/*
 * Serves the SDK interface wherever the Android bridge is not chosen. Most members do nothing, and
 * queries return fixed defaults: not logged in, an empty push token, a null third channel and
 * false flags. GoURL still opens the link through Unity, and the MAC address comes from
 * PlatformUtility.
 */
using UnityEngine;

public class MobileDummySDK : MobileSDKInterface
{
    public MobileDummySDK()
    {
    }

    public void Init(int sdkType)
    {
    }
    public void SetLanguage(string language)
    {
    }

    public void InvokeSDKMethod(int sdkType, string content)
    {
    }

    public void Login()
    {
    }

    public void Logout()
    {
    }

    /// <summary>
    /// Always false, so a third-SDK build routed here reports as logged out in
    /// GamePlatform.IsLogined.
    /// </summary>
    public bool IsLogined()
    {
        return false;
    }

    public void SetDebugMode()
    {
    }

    public void GoToStore(string extra)
    {
    }

    public void UniMai(string content)
    {
    }

    public void Mai(string orderId, string itemId)
    {
    }

    public void MaiConfirm(string orderId, string itemId, double price, string extra)
    {
    }

    public void SetScreenOrientation(int orientation)
    {
    }

    public void EnterPlatform(string extra)
    {
    }

    public void BugReport(string extra)
    {
    }

    public void EnterAppBBS(string extra)
    {
    }

    public void SwitchAccount()
    {
    }

    public void GoURL(string url)
    {
        Application.OpenURL(url);
    }

    public void RateApp()
    {
    }

    public void ConfirmExit(int isExit)
    {
    }

    public void Exit()
    {
    }

    public void Stat(int sdkType, string content)
    {
    }

    public void Share(string content, string imagePath)
    {
    }

    public void LoadAppShop(string itemIds)
    {
    }
    public string GetPushToken()
    {
        return string.Empty;
    }

    public bool IsOpenWebMai(string level)
    {
        return false;
    }

    /// <summary>
    /// Returns null rather than an empty string, so callers see no channel at all.
    /// </summary>
    public string GetThirdChannel()
    {
        return null;
    }

    public string GetMacAddress()
    {
        return PlatformUtility.GetMacAddress();
    }


    public bool IsShowFb()
    {
        return false;
    }
}
