/*
 * Collects game statistics and forwards them to the platform SDK or the server. OnStat turns a
 * StatType into an SdkType code plus a JSON snapshot from CreateRoleData and sends both through
 * GamePlatform.Stat. On Kaopu builds, mapped types go out instead as KaopuStatSendData with an
 * upLoadType number. OnSDKEvent sends a named event with device and build data as socket command
 * 311, and OnNetStat forwards a DotNetType step to MobileSDK.InvokeSDKMethod. The isLogin_ flag
 * decides whether role, currency, hero and guild fields appear in the snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatManager
{
    private static StatManager instance_;

    /// <summary>
    /// True from a LoginServer, CreateRole or LoginGame stat until LogoutGame; it gates the role
    /// fields in CreateRoleData.
    /// </summary>
    private bool isLogin_;

    public delegate JsonValue GetguildInfo();

    /// <summary>
    /// Optional provider of guild data, assigned from outside; when it is null or returns a null
    /// JSON, the guild fields are left out.
    /// </summary>
    public GetguildInfo getguildinfo;

    /// <summary>
    /// upLoadType number for each StatType on Kaopu builds; types not listed fall through to the
    /// normal handling in OnStat.
    /// </summary>
    private Dictionary<StatType, int> kaopuStatDic_ = new Dictionary<StatType, int>(new FastEnumIntEqualityComparer<StatType>());

    /// <summary>
    /// Created on first use and filled by Init in the same call, so the Kaopu table is ready before
    /// any stat is handled.
    /// </summary>
    public static StatManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new StatManager();
            instance_.Init();
        }

        return instance_;
    }

    private void Init()
    {
        kaopuStatDic_[StatType.LoginServer] = 6;
        kaopuStatDic_[StatType.CreateRole] = 1;
        kaopuStatDic_[StatType.RoleLevelUp] = 2;
        kaopuStatDic_[StatType.StartStoryBattle] = 3;
        kaopuStatDic_[StatType.EndStoryBattle] = 4;
        kaopuStatDic_[StatType.VipLevelUp] = 5;
    }

    public void OnStat(StatType t, JsonValue json = null)
    {
        // All exceptions are caught and logged, so a failing stat does not interrupt the caller.
        try
        {
            // EndStoryBattle is reported only for replies to commands 21202 or 21209; any other
            // command id drops it.
            if (t == StatType.EndStoryBattle)
            {
                int cmdId = NetUtility.GetCommand(json);
                if (cmdId != 21202 && cmdId != 21209)
                {
                    return;
                }
            }

            // On Kaopu a handled type returns here; for example RoleLevelUp adds upLoadType 2 and
            // is sent as SdkType 10101. Types not in the table, such as Register, continue to the
            // switch below.
            if (GamePlatform.GetInstance().IsKaopu() && HandleKaopuStat(t, json))
            {
                return;
            }

            switch (t)
            {
                case StatType.Register:
                    HandleStat(SdkType.StatRegister, CreateRoleData());
                    break;
                case StatType.LoginServer:
                    isLogin_ = true;
                    HandleStat(SdkType.StatLoginServer, CreateRoleData());
                    break;
                case StatType.CreateRole:
                    isLogin_ = true;
                    HandleStat(SdkType.StatCreateRole, CreateRoleData());
                    break;
                case StatType.RoleLevelUp:
                    HandleStat(SdkType.StatRoleLevelup, CreateRoleData());
                    break;
                case StatType.GameReady:
                    HandleStat(SdkType.StatGameReady, CreateRoleData());
                    break;
                case StatType.TutorialCompletion:
                    HandleStat(SdkType.StatTutorialCompletion, CreateRoleData());
                    break;
                case StatType.PayConfirm:
                    // Without a payload the role snapshot is used, which has no orderNo, itemId or
                    // price fields.
                    if (json == null)
                    {
                        json = CreateRoleData();
                    }

                    HandlePayConfirm(json);
                    break;
                case StatType.LoginGame:
                    isLogin_ = true;
                    // Entering the game is also reported as the ENTER_GAME event through command
                    // 311.
                    OnSDKEvent(SDKEvent.ENTER_GAME);
                    break;
                case StatType.LogoutGame:
                    // Later snapshots leave out role data until the next login-type stat.
                    isLogin_ = false;
                    break;
                case StatType.ExitGame:
                    HandleStat(SdkType.StatExitGame, CreateRoleData());
                    break;
            }
        }
        catch (Exception e)
        {
            BJDebug.Log(e.ToString());
        }
    }

    private bool HandleKaopuStat(StatType t, JsonValue json)
    {
        // A pay confirmation always counts as handled on Kaopu, so it never reaches the generic
        // switch.
        if (t == StatType.PayConfirm)
        {
            return HandlePayConfirm(json);
        }

        bool isSuccess = false;

        if (kaopuStatDic_.ContainsKey(t))
        {
            JsonValue jsonData = CreateRoleData();
            jsonData.Add("upLoadType", kaopuStatDic_[t]);
            HandleStat(SdkType.KaopuStatSendData, jsonData);
            isSuccess = true;
        }

        return isSuccess;
    }

    /// <summary>
    /// Reads orderNo, itemId and price from the payload and also passes the whole payload as a JSON
    /// string; always returns true.
    /// </summary>
    private bool HandlePayConfirm(JsonValue json)
    {
        GamePlatform.GetInstance().PayConfirm(
            json.Get("orderNo").GetString(),
            json.Get("itemId").GetString(),
            json.Get("price").GetDouble(),
            JsonUtility.ToString(json)
            );
        return true;
    }

    public void HandleStat(int sdkType, JsonValue json)
    {
        HandleStat(sdkType, JsonUtility.ToString(json));
    }

    public void HandleStat(int sdkType, string data)
    {
        GamePlatform.GetInstance().Stat(sdkType, data);
    }

    /// <summary>
    /// Account and server fields are always present; role, currency, hero level and guild fields
    /// are added only while isLogin_ is set and the managers they come from exist.
    /// </summary>
    public JsonValue CreateRoleData()
    {
        JsonValue jsonData = JsonValue.Object();

        jsonData.Add("loginId", SessionManager.GetInstance().GetLoginId());  // accountId
        jsonData.Add("serverId", SessionManager.GetInstance().GetLastAreaId());	// zone id
        jsonData.Add("serverName", SessionManager.GetInstance().GetCurrentServerName());
        jsonData.Add("roleLevelMTime", GameManager.GetInstance().GetCurrentTime());

        if (isLogin_)
        {
            if (PlayerInfo.GetInstance() != null)
            {
                jsonData.Add("roleId", PlayerInfo.GetInstance().GetGpId());
                jsonData.Add("roleName", PlayerInfo.GetInstance().GetName());
                jsonData.Add("vipLevel", PlayerInfo.GetInstance().GetVipLevel());
                jsonData.Add("power", (long)PlayerInfo.GetInstance().GetBattleVal());
                jsonData.Add("roleCTime", PlayerInfo.GetInstance().GetCreateTime());
            }

            if (KnapsackManager.GetInstance() != null)
            {
                jsonData.Add("coin", KnapsackManager.GetInstance().GetCoin());
                jsonData.Add("money", KnapsackManager.GetInstance().GetDiamond());
            }

            if (HeroManager.GetInstance() != null && HeroManager.GetInstance().GetHeroInfo() != null)
            {
                jsonData.Add("roleLevel", HeroManager.GetInstance().GetHeroInfo().GetLevel());
            }

            // getguildinfo is invoked again for the check and for each field, five calls in all.
            if (getguildinfo != null && !getguildinfo().IsNull())
            {
                jsonData.Add("guildId", getguildinfo().Get("id").GetString());
                jsonData.Add("guildName", getguildinfo().Get("name").GetString());
                jsonData.Add("guildLeader", getguildinfo().Get("lordGpId").GetString());
                jsonData.Add("guildLevel", getguildinfo().Get("guildLevel").GetString());
            }
        }

        return jsonData;
    }

    /// <summary>
    /// Sends command 311 to the slb host with the MAC address, event name, device model, device,
    /// chanelId and versionCode; errors while building it are logged and swallowed.
    /// </summary>
    public void OnSDKEvent(string data)
    {
        try
        {
            SocketNetCommand nc = new SocketNetCommand(311, OnSuccess);

            nc.SetIsBlock(false);
            nc.SetHost(PlatformMetaData.Instance.slbHost);
            nc.SetPort(PlatformMetaData.Instance.slbPort);
            nc.UnAddGID();

            nc.AddField("mac", SessionManager.GetInstance().GetMacAddr());
            nc.AddField("index", data);
            nc.AddField("deviceModel", SystemInfo.deviceModel);
            nc.AddField("device", GamePlatform.GetInstance().GetDevice());
            nc.AddField("chanelId", PlatformMetaData.Instance.buildConfig.channelName);
            nc.AddField("versionCode", PlatformMetaData.Instance.versionCode);
            SocketManager.GetInstance().Send(nc);
        }
        catch (Exception e)
        {
            BJDebug.Log(e.ToString());
        }
    }

    private void OnSuccess(JsonValue json)
    {
    }

    /// <summary>
    /// Maps each DotNetType step to its 400xx SdkType code; a value without a case leaves sdktype
    /// at 0 (SdkType.None), and that value is still sent.
    /// </summary>
    public void OnNetStat(DotNetType code)
    {
        int sdktype = 0;
        switch (code)
        {
            case DotNetType.StartUp:
                sdktype = SdkType.StartUp;
                break;
            case DotNetType.BeforeLogin:
                sdktype = SdkType.BeforeLogin;
                break;
            case DotNetType.AfterLogin:
                sdktype = SdkType.AfterLogin;
                break;
            case DotNetType.StartGame:
                sdktype = SdkType.StartGame;
                break;
            case DotNetType.CreateRole:
                sdktype = SdkType.CreateRole;
                break;
            case DotNetType.CreateRoleSuccess:
                sdktype = SdkType.CreateRoleSuccess;
                break;
            case DotNetType.InGame:
                sdktype = SdkType.InGame;
                break;
            case DotNetType.ShowUnitySplash:
                sdktype = SdkType.ShowUnitySplash;
                break;
            case DotNetType.CloseUnitySplash:
                sdktype = SdkType.CloseUnitySplash;
                break;
            case DotNetType.PlayCG:
                sdktype = SdkType.PlayCG;
                break;
            case DotNetType.EnterGamePage:
                sdktype = SdkType.EnterGamePage;
                break;
            case DotNetType.VersionCheck:
                sdktype = SdkType.VersionCheck;
                break;
            case DotNetType.VersionCheckSuccess:
                sdktype = SdkType.VersionCheckSuccess;
                break;
            case DotNetType.VersionCheckFail:
                sdktype = SdkType.VersionCheckFail;
                break;
            case DotNetType.LoginServer:
                sdktype = SdkType.LoginServer;
                break;
            case DotNetType.LoginServerSuccess:
                sdktype = SdkType.LoginServerSuccess;
                break;
            case DotNetType.LoginServerFail:
                sdktype = SdkType.LoginServerFail;
                break;
            case DotNetType.AccountLoginStateAction:
                sdktype = SdkType.AccountLoginStateAction;
                break;
        }

        MobileSDK.InvokeSDKMethod(sdktype, string.Empty);
    }
}
