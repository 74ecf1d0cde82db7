/// <summary>
/// Language keys of the sign-in and sign-up failure texts; the name of each value is its key.
/// </summary>
public enum LanguageLoginFailKey
{
    dialog_password_different,
    dialog_sign_up_fail_14_notify,
    dialog_sign_up_fail_16_notify,
    sign_up_fail_1,
    sign_up_fail_2,
    sign_up_fail_3,
    sign_up_fail_4,
    sign_up_fail_5,
    sign_up_fail_6,
    sign_up_fail_7,
}
