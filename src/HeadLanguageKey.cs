/// <summary>
/// Language keys of the head panel texts; the name of each value is its key. null_key marks an
/// unset key.
/// </summary>
public enum HeadLanguageKey
{
    null_key,
}
