// Engine stand-in: the UnityEngine.SceneManagement and UnityEngine.U2D namespaces, which the files only name in usings.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
