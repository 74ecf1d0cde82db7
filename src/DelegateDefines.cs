/// <summary>
/// Holds a shared delegate type that takes and returns nothing.
/// </summary>
public static class DelegateDefines
{
    public delegate void VoidVoidDelegate();
}
