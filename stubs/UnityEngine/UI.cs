// Plain stand-in for Unity's UI and scene loading.
namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static bool loading;
        public static Scene GetActiveScene() => new Scene { name = "kitchen" };
        /// <summary>
        /// This ignores the scene name, unlike Unity, which loads the named scene.
        /// </summary>
        public static void LoadScene(string sceneName) => loading = true;
    }
}
