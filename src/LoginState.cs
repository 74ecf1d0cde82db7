/// <summary>
/// The steps of logging in, each run by its StateAction in LoginManager.
/// </summary>
public enum LoginState
{
    Init,
    VersionCheck,
    LoadServer,
    ServerMaintain,
    UnzipBundle,
    SyncBundle,
    SyncDownloadBundle,
    SyncBundleInitialize,
    Login,
    LoginFinish,
    Idle,
    SwitchAccount,
    SyncConfig,
    PlayerLogin,
}
