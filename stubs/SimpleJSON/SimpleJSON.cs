// Stand-in for the SimpleJSON library.
namespace SimpleJSON
{
    // Callers only import its namespace, so it holds no public type.
    internal static class Imported
    {
    }
}
