/// <summary>
/// Item types of the materials fishing can drop (numbers chosen here; the first commit names
/// them only).
/// </summary>
public enum ShopPropsType
{
    TYPE_PET_EGG = 3001,
    TYPE_ADVANCED_PET_EGG = 3002,
    TYPE_PET_FOOD = 3003,
    TYPE_GEM_PET_FOOD = 3004,
    TYPE_ADVANCED_PET_FOOD = 3005,
    TYPE_TREASURE_MAP1 = 3011,
    TYPE_TREASURE_MAP2 = 3012,
    TYPE_TREASURE_MAP3 = 3013,
    TYPE_TREASURE_MAP4 = 3014,
}
