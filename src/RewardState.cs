/// <summary>
/// What a building has ready to collect.
/// </summary>
public enum RewardState
{
    empty = 0,
}
