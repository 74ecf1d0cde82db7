namespace Priveza
{
    // Commands of the login server (account and server list). The first commit names these
    // without their numbers; the numbers here are the ones the stand-in server answers.
    public enum NetCmdType
    {
        FOUR_LOGIN_REQ = 401,
        FOUR_GUEST_REQ = 402,
        SEVEN_GET_SERVER_LIST = 701,
    }
}
