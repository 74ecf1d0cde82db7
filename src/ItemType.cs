/// <summary>
/// Item id ranges; the eidolon range is BaseKnapsackType's.
/// </summary>
public enum ItemType
{
    ITEM_TYPE_EIDOLON_START = BaseKnapsackType.startEidolonId,
    ITEM_TYPE_EIDOLON_END = BaseKnapsackType.maxEidolonId,
}
