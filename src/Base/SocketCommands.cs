namespace Base
{
    // Eidolon grapple command codes (numbers chosen here; the first commit names them only).
    public enum SocketCommands
    {
        CMD_GRAPPLE_INFO = 29200,
        CMD_TEAM_ADJUST = 29201,
        CMD_EIDOLON_BATTLE = 29202,
        CMD_EIDOLON_MATCH = 29203,
    }
}
