/// <summary>
/// The currencies bought with diamonds; each value is the currency's item id.
/// </summary>
public enum CurrencyType
{
    CURRENCY_COIN = BaseKnapsackType.Coin,
    CURRENCY_PP = BaseKnapsackType.pp,
    CURRENCY_YUAN_GU_SHI_JIAN = BaseKnapsackType.hsc,
}
