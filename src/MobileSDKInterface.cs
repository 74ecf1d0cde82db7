/// <summary>
/// What a platform SDK offers the game; MobileSDK forwards to the one in use.
/// </summary>
public interface MobileSDKInterface
{
    /// <summary>
    /// Every member returns at once; Login, Logout, Mai and the other void calls give no result
    /// here, so their outcome has to reach the game by another path.
    /// </summary>
    void Init(int sdkType);
    void SetLanguage(string language);
    void InvokeSDKMethod(int sdkType, string content);
    void Login();
    void Logout();
    bool IsLogined();
    void SetDebugMode();
    void GoToStore(string extra);
    void UniMai(string content);
    void Mai(string orderId, string itemId);
    /// <summary>
    /// The price travels as a double and the extra data as a free string, which the interface
    /// leaves unchecked.
    /// </summary>
    void MaiConfirm(string orderId, string itemId, double price, string extra);
    void SetScreenOrientation(int orientation);
    void EnterPlatform(string extra);
    void BugReport(string extra);
    void EnterAppBBS(string extra);
    void SwitchAccount();
    void GoURL(string url);
    void RateApp();
    void ConfirmExit(int isExit);
    void Exit();
    void Stat(int sdkType, string content);
    void Share(string content, string imagePath);
    void LoadAppShop(string itemIds);
    string GetPushToken();
    bool IsOpenWebMai(string level);
    string GetThirdChannel();
    string GetMacAddress();
    bool IsShowFb();
}
