/// <summary>
/// Named integer codes for the ways an activity's rewards can be claimed.
/// </summary>
public class ActivityReceiveType
{
    public const int type_0 = 0;    //可以重新领取
    public const int type_1 = 1;    //不可以重新领取
    public const int type_2 = 2;    //自动领取
}
