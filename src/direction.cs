/// <summary>
/// Where the items of a UIListItemAnim come in from.
/// </summary>
public enum direction
{
    upToDown,
    leftToRight,
}
