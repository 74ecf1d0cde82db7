/*
 * Holds build and runtime settings as a ScriptableObject asset that is loaded from Resources by
 * name and exposed through the lazily created Instance. Other code reads fields such as slbHost,
 * slbPort, IsMXWTencent, isThirdSDK, versionCode and buildConfig.channelName to choose servers,
 * login paths and stat data. The nested serializable classes group packaging settings so they are
 * stored inline in the same asset.
 */
using UnityEngine;
using System;

public class PlatformMetaData : ScriptableObject
{
    /// <summary>
    /// Resources path given to Resources.Load, so the asset must be named PlatformMetaData and
    /// placed in a Resources folder.
    /// </summary>
    public const string PLATFORM_METADATA_NAME = "PlatformMetaData";
    public const string ASSET_EXTENSION = ".asset";

    [SerializeField]
    public bool isDebugMode = false;							//	调试模式：是否为主干发布状态 true 为主干发布状态
	[SerializeField] public bool isCopyPackage = false;						//	是否复制资源
	/// <summary>
	/// Public fields without [SerializeField] are still serialized by Unity because they are
	/// public; the attribute only changes behaviour on non-public fields.
	/// </summary>
	public bool isUseMuGuang = false;					//	是否使用幕光读表
	public bool isUseZalvoNex = false;					//	the ZalvoNex build: its own logo
	[SerializeField] public int serversGroup = 1;						//	对应版本号，读取版本服务器中AndriodConfig对应serversGroup下的slbHost和slbPort

    [SerializeField]
    public bool isSimpleChinese;						//	是否是简体中文

    [SerializeField]
    public string version = "2.1";							//	玩家登录版本
    [SerializeField]
    public int versionCode = 22;						//	玩家的VsersionCode

    [SerializeField]
    public SystemLanguage language = SystemLanguage.Chinese;  //测试或发布语言
    [SerializeField] public bool canChangeLanguage = true;
    [SerializeField] public bool isFixedLanguage = true;		//	是否启用编辑器中的语言

    [SerializeField]
    public PlatformType platformType;//	运行平台

    [SerializeField]
    public PlatformMetaData.LSharpConfig lSharpConfig = new PlatformMetaData.LSharpConfig();

    [SerializeField]
    public PlatformMetaData.ABPackConfig abPackConfig = new PlatformMetaData.ABPackConfig();

    [SerializeField]
    public BJABUploadContent abUploadContent = new BJABUploadContent();

    [SerializeField]
    public PlatformMetaData.BuildConfig buildConfig = new PlatformMetaData.BuildConfig();

    [SerializeField]
    public bool isThirdSDK = true;							//	是否启用SDK

    [SerializeField]
    public bool isIndonesiaUC = false;


    [SerializeField]
    public bool IsMXWTencent = false;

    [SerializeField]
    public int SdkType = 0;							//	根据SDKtype不同加载界面ref ImgManage；
    [SerializeField]
    public bool isNeedUpdateRes = true;					//	是否是重新获取log配置
    [SerializeField]
    public bool isUseDll = true;							//	是否使用DLL模式

    [SerializeField]
    public bool isResBinder = false;						//	是否是一个简单的资源打包器：在该模式下使用prefab打包；

    [SerializeField]
    public bool isUseAssetBundle = false;					//	是否是使用AB加载模式，ab资源与loader一起打包

    [SerializeField]
    public string EncryptKey;							//	AB资源加载密钥

    [SerializeField]
    public bool isEncryptAB;						//	是否对AB资源加解密ref LibUtil Encrypeeppp.CY.....AB

    [SerializeField]
    public bool isErrorTip = false;						//	是否开启错误Log输出 ref BJDebug Error

    public BJPlatformBuildStep buildStep;					//	是否为编辑器打包模式 

    public bool isEnableLog = true;						//	是否输出Log输出

    public bool isWaitCompile;

    public bool isSkillEditor;

    /// <summary>
    /// Host and port used by every command that passes these values to SetHost and SetPort, such as
    /// payment, SDK events and error logs.
    /// </summary>
    public string slbHost = "192.168.2.15";					//	本地测试protobuf请求的地址

    public int slbPort = 2234;							//	测试端口

    private static PlatformMetaData instance;
    public bool IsThirdSDK()
    {
        return this.isThirdSDK;
    }

    /// <summary>
    /// Loads the asset on first access. If none is found, a default instance is created in memory,
    /// so callers get an object holding the field defaults above rather than null.
    /// </summary>
    public static PlatformMetaData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(PLATFORM_METADATA_NAME) as PlatformMetaData;

                if (instance == null)
                {
                    instance = ScriptableObject.CreateInstance<PlatformMetaData>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Returns true only when isDebugMode is set on this object and isErrorTip is set on the shared
    /// Instance.
    /// </summary>
    public bool IsErrorTip()
    {
        if (!isDebugMode)
        {
            return false;
        }

        return Instance.isErrorTip;
    }

    /// <summary>
    /// With isFixedLanguage true (the default) the configured language is returned; otherwise the
    /// device language is returned.
    /// </summary>
    public SystemLanguage GetLanguage()
    {
        if (isFixedLanguage)
        {
            return language;
        }
        else
        {
            return Application.systemLanguage;
        }
    }

    #region Inner Type Class

    /// <summary>
    /// Marked [Serializable] so Unity stores these nested settings inside the PlatformMetaData
    /// asset.
    /// </summary>
    [Serializable]
    public class LSharpConfig
    {
        [SerializeField]
        public bool isOnlyPackPatch = false;                //	Lsharp只打补丁包没有差量总比
        [SerializeField]
        public string macro = string.Empty;                //	自带宏模式
    }

    [Serializable]
    public class ABPackConfig
    {
        [SerializeField]
        public bool isNeedCopyToRC = true;                  //	Loader打包时 AB资源打包到ref RelatedConfigCopy 
    }

    [Serializable]
    public class BuildConfig
    {
        [SerializeField]
        public bool isSpecialChannel = false;               //	是否特殊打包
        [SerializeField]
        public string channelName = "galrotra";               //	打包渠道名称 默认benjie
        [SerializeField]
        public bool isIosIL2CPP = false;                    //	是否启用IOS的IL2CPP打包
    }

    #endregion

}
