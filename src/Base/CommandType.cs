namespace Base
{
    // Activity command codes (numbers chosen here; the first commit names the first three only).
    public enum CommandType
    {
        CMD_ACTIVITY_NUMB = 23020,
        CMD_ACTIVITY_NUMB_INFO = 23021,
        CMD_FESTIVAL_EXCHANGE = 23022,
        CMD_FESTIVAL_EXCHANGE_INFO = 23026,
        CMD_ACTIVITY_LIST = 23024,
        CMD_ACTIVITY_RECEIVE = 23025,
        CMD_NP_ACTIVITY_INFO = 27100,
    }
}
