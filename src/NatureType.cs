/// <summary>
/// The nature (element) of a unit, as the configs give it by number. The name of each value is
/// also its icon sprite name.
/// </summary>
public enum NatureType
{
    nature_none,
    nature_bare,
    nature_dark,
    nature_fire,
    nature_water,
    nature_wood,
}
