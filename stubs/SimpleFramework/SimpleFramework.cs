// Stand-in for the SimpleFramework (uLua) framework.
namespace SimpleFramework
{
    // Callers only import its namespace, so it holds no public type.
    internal static class Imported
    {
    }
}
