/// <summary>
/// What a piece of a BJLabel holds: text or a face (emoticon).
/// </summary>
public enum InfoType
{
    Text,
    Face,
    // Another name of Text: LabelType measures TEXT pieces by their rendered width.
    TEXT = Text,
}
