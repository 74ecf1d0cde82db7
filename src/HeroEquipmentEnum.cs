/// <summary>
/// The hero's equipment slots (categories), 1 to HeroManager.HERO_EQUIPMENT_COUNT.
/// </summary>
public enum HeroEquipmentEnum
{
    weapon = 1,
    helmet = 2,
    armor = 3,
    shoe = 4,
}
