/// <summary>
/// The base's usual mode: clicking a building selects it.
/// </summary>
public class UnitNormalAction : UnitBaseViewAction
{
}
