/// <summary>
/// The publishing platform a build is made for (PlatformMetaData.platformType).
/// </summary>
public enum PlatformType
{
    Benjie,
    BJHome,
    BJThailand,
    Huawei,
    Indonesia,
    Kaopu,
    Morejoy,
    Morejoy_jldld,
    Morejoy_jlqy,
    Morejoy_jlzhs,
    Morejoy_lhjy,
    MXW,
    Mzyw,
    Obvivex,
    Oppo,
    Quick,
    Samsung,
    SJDLDYB,
    SJDLYijie,
    TXXiao7,
    UC,
    XiJiuYou,
    Yijie,
}
