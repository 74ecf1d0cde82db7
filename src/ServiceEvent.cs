namespace Net
{
    // Guild alliance battle command codes (numbers chosen here; the first commit names them only).
    public enum ServiceEvent
    {
        GUILD_ALLIENCE_BATTLE_LOG = 23370,
        GUILD_ALLIENCE_BATTLE_BADGE = 23371,
    }
}
