// Stand-in for HOTween's Plugins namespace: callers only import it, so it holds no public type.
namespace Holoville.HOTween.Plugins
{
    internal static class Imported
    {
    }
}
