/// <summary>
/// Account types of the Tencent sign-ins, the SDK types they come through.
/// </summary>
public enum LoginAccountType
{
    LOGIN_ACCOUNT_QQ = SdkType.MXWQQ,
    LOGIN_ACCOUNT_WECHAT = SdkType.MXWWX,
}
