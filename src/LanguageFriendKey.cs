/// <summary>
/// Language keys of the friend texts; the name of each value is its key. null_key marks an
/// unset key.
/// </summary>
public enum LanguageFriendKey
{
    null_key,
    can_not_ddd_self,
    has_been_friend,
    has_send_friend_request,
    tip_friend_fail_add_count_to_max,
    tip_friend_send_add_request,
}
