/// <summary>
/// Shop goods types ("type" of a goods record) of the diamond cards.
/// </summary>
public enum ShopGoodsType
{
    MonthCard = 2,
    FinalCard = 3,
}
