/// <summary>
/// Account types of the game's own sign-in: an account with a password, or a guest (quick login).
/// </summary>
public enum velnevia_account_type
{
    AccountType_Normal = 1000,
    AccountType_Visitor = 105,
}
