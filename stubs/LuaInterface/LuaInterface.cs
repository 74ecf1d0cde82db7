// Stand-in for the LuaInterface library.
namespace LuaInterface
{
    // Callers only import its namespace, so it holds no public type.
    internal static class Imported
    {
    }
}
