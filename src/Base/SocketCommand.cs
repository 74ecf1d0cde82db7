namespace Base
{
    // Guild command codes. GET_GUILD_LOG is 23313, the guild log request the donate panel sends;
    // the boss numbers are chosen here (the first commit names them only).
    public class SocketCommand
    {
        public const short GET_GUILD_LOG = 23313;
        public const short GUILD_GLOBAL_BOSS_GET_INFO = 23360;
        public const short GUILD_GLOBAL_BOSS_APPLY = 23361;
        public const short GUILD_GLOBAL_BOSS_CALL_MEMBER = 23362;
    }
}
