/// <summary>
/// A config table as it is stored: {"root": rows}.
/// </summary>
public class RootEntity<T>
{
    public T root;
}
