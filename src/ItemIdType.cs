/// <summary>
/// The kind of item an item id belongs to (GuildCommonFunc.GetItemTypeFromId).
/// </summary>
public enum ItemIdType
{
    None,
    Currency,
    Eidolon,
    Equipment,
    ExpPotion,
    PpPotion,
    HonorItem,
}
