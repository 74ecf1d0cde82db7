/// <summary>
/// Status codes ("sc") of a failed friend request.
/// </summary>
public enum FriendErrorType
{
    SC_PLAYER_IS_FRIEND = 2000,
    SC_FRIENED_REQUEST_EXIST = 2001,
    SC_ADD_OVER_LIMIT = 2004,
    SC_CANT_ADD_SELF = 2009,
    SC_YOU_HAVE_REQUESTED = 2012,
    SC_SHARE_LOVE_CODE_DISABLED = 2017,
    SC_SHARE_LOVE_NOT_FULL = 2018,
    SC_SHARE_LOVE_OUT_OF_VALUE = 2019,
    SC_SHARE_LOVE_MEMER_LIMIT_BLACKLIST = 2020,
}
