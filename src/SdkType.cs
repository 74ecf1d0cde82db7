/// <summary>
/// Integer codes passed to the platform layer. The const ids identify SDK channels, and the static
/// int fields are command codes that StatManager passes to GamePlatform.Stat and
/// MobileSDK.InvokeSDKMethod. The static fields are not const, so they can be reassigned at runtime
/// and cannot serve as switch case labels. None (0) is what OnNetStat sends when a DotNetType has
/// no mapping. The 200xx group matches the StatType cases in OnStat, and most of the 400xx group
/// matches the DotNetType steps in OnNetStat.
/// </summary>
public class SdkType
{
    public const int None = 0;

    public static int SdkInvokeLoginFail = 9999;

    public const int Facebook = 102;
    public const int QuickGame = 105;
    public const int GameCenter = 106;


    public const int Kaopu = 204;
    public static int KaopuStatSendData = 10101;

    public const int Thailand = 209;

    public const int Mzyw = 210;

    public const int Indonesia = 211;

    public const int Home = 212;

    public const int MXWYijie = 213;

    public const int MXWQQ = 214;

    public const int MXWWX = 215;

    public const int Yijie = 500;
    public const int Quick = 501;
    public const int Huawei = 502;
    public const int Oppo = 503;
    public const int UC = 504;

    public const int TXXiao7 = 505;

    public const int BeiMingXiaoMi = 506;

    public const int Morejoy = 507;

    public const int Jinjun = 508;
    
    public const int Samsung = 510;

    public const int XiJiuYou = 511;

    public const int YiYouBT = 512;

    public const int DYB = 513;
	
    public const int GalroTra = 1000;

    public static int StatLoginServer = 20001;
    public static int StatCreateRole = 20002;
    public static int StatRoleLevelup = 20003;
    public static int StatRegister = 20004;
    public static int StatGameReady = 20005;
    public static int StatTutorialCompletion = 20006;
    public static int StatExitGame = 20007;

    public static int GameCenterAchievementUnlock = 22001;
    public static int GameCenterLeaderboardSubmitScore = 22002;
    public static int GameCenterAchievements = 23001;
    public static int GameCenterLeaderboards = 23002;

    public static int FacebookShare = 240001;

    public static int SystemRestartGame = 30001;

    public static int StartUp = 40001;
    public static int BeforeLogin = 40002;
    public static int AfterLogin = 40003;
    public static int StartGame = 40004;
    public static int CreateRole = 40005;
    public static int CreateRoleSuccess = 40006;
    public static int InGame = 40007;
    public static int ShowUnitySplash = 40008;
    public static int CloseUnitySplash = 40009;
    public static int PlayCG = 40010;
    public static int EnterGamePage = 40011;

    public static int VersionCheck = 40012;
    public static int VersionCheckSuccess = 40013;
    public static int VersionCheckFail = 40014;
    public static int LoginServer = 40015;
    public static int LoginServerSuccess = 40016;
    public static int LoginServerFail = 40017;
    public static int PlayCGFail = 40018;
    public static int AccountLoginStateAction = 40019;
    public static int GameCloseSplash = 55555;
}
