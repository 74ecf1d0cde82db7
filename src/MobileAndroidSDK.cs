/*
 * Implements the SDK interface on Android by calling Java methods on the current Unity activity.
 * Each call looks up the UnityPlayer Java class, reads its static currentActivity and invokes a
 * method by name, so the activity must define every U3d-prefixed method used here with matching
 * parameter types. The static helpers cover calls with no value, with an argument array, and with
 * typed string or bool results. The instance methods map each interface member to its Java method
 * name.
 */
using UnityEngine;

public class MobileAndroidSDK : MobileSDKInterface
{
    public MobileAndroidSDK()
    {
    }

    /// <summary>
    /// The array elements become the Java call's arguments, so their count and types must match the
    /// Java method. Boxed ints and doubles are passed as Java primitives.
    /// </summary>
    public static void Call(string method, object[] args)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(method, args);
    }

    public static void Call(string method)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(method);
    }

    /// <summary>
    /// Wraps the single string in an array so it reaches Java as one String argument.
    /// </summary>
    public static void Call(string method, string val)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(method, new object[] { val });
    }

    /// <summary>
    /// The typed Call&lt;string&gt; reads the Java method's String return value.
    /// </summary>
    public static string GetCallString(string method)
    {
        string result = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        result = jo.Call<string>(method);

        return result;
    }

    /// <summary>
    /// The typed Call&lt;bool&gt; reads a Java boolean return value, and the false set first is
    /// always overwritten by that result.
    /// </summary>
    public static bool GetCallBool(string method)
    {
        bool result = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        result = jo.Call<bool>(method);

        return result;
    }

    public static bool GetCallBool(string method, string val)
    {
        bool result = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        result = jo.Call<bool>(method, new object[] { val });

        return result;
    }

    /// <summary>
    /// The boxed sdkType reaches the Java method as an int.
    /// </summary>
    public void Init(int sdkType)
    {
        Call("U3dInitSDK", new object[] { sdkType });
    }

    public void SetLanguage(string language)
    {
        Call("U3dSetLanguage", new object[] { language });
    }

    public void InvokeSDKMethod(int sdkType, string content)
    {
        Call("U3dInvokeSDKMethod", new object[] { sdkType, content });
    }

    public void Login()
    {
        Call("U3dLogin");
    }

    public void Logout()
    {
        Call("U3dLogout");
    }

    public bool IsLogined()
    {
        return GetCallBool("U3dIsLogined");
    }

    public void SetDebugMode()
    {
        Call("U3dSetDebugMode");
    }

    public void GoToStore(string extra)
    {
        Call("U3dGoToStore", new object[] { extra });
    }

    /// <summary>
    /// The interface names UniMai, Mai and MaiConfirm map to the Java methods U3dUniPay, U3dPay and
    /// U3dPayConfirm.
    /// </summary>
    public void UniMai(string content)
    {
        Call("U3dUniPay", new object[] { content });
    }

    public void Mai(string orderId, string itemId)
    {
        Call("U3dPay", new object[] { orderId, itemId });
    }

    /// <summary>
    /// The price crosses to Java as a double, next to three String arguments.
    /// </summary>
    public void MaiConfirm(string orderId, string itemId, double price, string extra)
    {
        Call("U3dPayConfirm", new object[] { orderId, itemId, price, extra });
    }

    public void SetScreenOrientation(int orientation)
    {
        Call("U3dScreenOrientation", new object[] { orientation });
    }

    public void EnterPlatform(string extra)
    {
        Call("U3dEnterPlatform", new object[] { extra });
    }

    public void BugReport(string extra)
    {
        Call("U3dBugReport", new object[] { extra });
    }

    public void EnterAppBBS(string extra)
    {
        Call("U3dEnterAppBBS", new object[] { extra });
    }

    public void SwitchAccount()
    {
        Call("U3dSwitchAccount");
    }

    public void GoURL(string url)
    {
        Call("U3dGoURL", new object[] { url });
    }

    public void RateApp()
    {
        Call("U3dRateApp");
    }

    public void ConfirmExit(int isExit)
    {
        Call("U3dConfirmExit", new object[] { isExit });
    }

    public void Exit()
    {
        Call("U3dExit");
    }

    public void Stat(int sdkType, string content)
    {
        Call("U3dStat", new object[] { sdkType, content });
    }

    public void Share(string content, string imagePath)
    {
        Call("U3dShare", new object[] { content, imagePath });
    }

    /// <summary>
    /// Uses the single-string overload, so all item ids arrive as one String argument.
    /// </summary>
    public void LoadAppShop(string itemIds)
    {
        Call("U3dLoadAppShop", itemIds);
    }

    public string GetPushToken()
    {
        return GetCallString("U3dGetPushToken");
    }

    /// <summary>
    /// Maps to the Java method U3dIsOpenWebPay with level as its only String argument.
    /// </summary>
    public bool IsOpenWebMai(string level)
    {
        return GetCallBool("U3dIsOpenWebPay", level);
    }

    public string GetThirdChannel()
    {
        return GetCallString("U3dGetThirdChannel");
    }

    /// <summary>
    /// 获取手机mac地址
    /// </summary>
    /// <returns></returns>
    public string GetMacAddress()
    {
        return GetCallString("U3dGetMacAddress");
    }

    public bool IsShowFb()
    {
        return GetCallBool("U3dIsShowFb");
    }
}
