/// <summary>
/// Item ids of the currencies shown in currency counters.
/// </summary>
public class ItemDefine
{
    public const int ITEM_TYPE_JINBI = BaseKnapsackType.Coin;
    public const int ITEM_TYPE_ZHUANSHI = BaseKnapsackType.Diamond;
    public const int ITEM_TYPE_GONGHUIZUANSHI = BaseKnapsackType.GuildDevote;
    public const int ITEM_TYPE_TILI = BaseKnapsackType.pp;
    public const int ITEM_TYPE_XUNZHANG = BaseKnapsackType.honor;
    public const int ITEM_TYPE_DUIHUAN = BaseKnapsackType.hsc;
    public const int ITEM_TYPE_XX = BaseKnapsackType.EStoneStoreCurrency;
}
