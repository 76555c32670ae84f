// A plain stand-in for the Unity engine, written for this project: scene loading and the UI image.
namespace UnityEngine.UI
{
    public class Image : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
    }

    public struct Scene
    {
        public int buildIndex;
        public GameObject[] GetRootGameObjects() => SceneManager.roots.Select(t => t.gameObject).ToArray();
    }

    public static class SceneManager
    {
        // Host: the builder of each build index
        public static readonly Dictionary<int, Action> builders = new();
        internal static List<Transform> roots = new();
        internal static int? pending;
        static int active = -1;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new() { buildIndex = active };

        internal static List<GameObject> All() => roots.ToList().SelectMany(t => t.gameObject.Tree()).ToList();

        internal static void Load()
        {
            // The old scene's objects are dropped with no OnDestroy, while Unity calls OnDestroy
            // on each when a scene unloads.
            roots.ForEach(t => t.gameObject.Kill());
            roots.Clear();
            MonoBehaviour.routines.Clear();
            Physics2D.contacts.Clear();
            active = pending.Value;
            pending = null;
            builders[active]();
            roots.ToList().ForEach(t => t.gameObject.Awake());
        }
    }
}
