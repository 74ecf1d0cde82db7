/// <summary>
/// Language keys of the error texts; the name of each value is its key.
/// </summary>
public enum LanguageErrorKey
{
    dialog_config_data_error_notify,
}
