/// <summary>
/// Language keys of the basic texts; the name of each value is its key. null_key marks an
/// unset key.
/// </summary>
public enum LanguageBasicKey
{
    null_key,
    dialog_pay_success,
    load_common_ab_res,
    modify_passward_success,
    title_nick_name,
    title_recent_login,
    title_recommand_server,
    title_role_chose,
    title_role_desc,
    title_xarea,
}
