// Stand-in for the SimpleJson library (namespace SimpleJson).
namespace SimpleJson
{
    // Kept beside SimpleJSON, as the two names differ only in case. Callers only import its
    // namespace, so it holds no public type.
    internal static class Imported
    {
    }
}
