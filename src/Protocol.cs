namespace GameProtocol
{
    // Friend and gift command codes; 22014 is the black list request code the friend panels send.
    // The others are chosen here.
    public enum Protocol
    {
        PLAYER_FRIEND_OBTAIN_REQUEST = 22001,
        PLAYER_ADD_FRIEND_REQUEST = 22002,
        PLAYER_REFUSE_INDEED = 22004,
        PLAYER_BLACKLIST_OBTAIN_REQUEST = 22014,
        PLAYER_ADD_BLACKLIST = 22015,
        PLAYER_REMOVE_BLACKLIST = 22016,
        PLAYER_GIFT_OBTAIN_REQUEST = 22020,
    }
}
