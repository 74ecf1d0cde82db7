/// <summary>
/// Navigation ids of the main screen's function buttons; an op button's object is named after its
/// id.
/// </summary>
public class ButtonSort
{
    public enum ButtonSortEnum
    {
        SORT_MAIL = 10007,
    }
}
