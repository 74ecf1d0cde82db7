/// <summary>
/// The discount events of buying coins and stamina.
/// </summary>
public enum DisCountEventId
{
    DISCOUNT_BUY_PP = ActivityEventType.BUY_PP_DISCOUNT,
    DISCOUNT_BUY_COIN = ActivityEventType.BUY_COIN_DISCOUNT,
}
