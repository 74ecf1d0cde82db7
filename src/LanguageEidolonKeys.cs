/// <summary>
/// Language keys of the eidolon texts; the name of each value is its key.
/// </summary>
public enum LanguageEidolonKeys
{
    stone_summon_success_tip,
}
