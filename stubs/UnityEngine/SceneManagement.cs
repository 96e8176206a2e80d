// Stand-in for the Unity engine (plain own code, not Unity's): scenes, loaded from the host's scene builders.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The host's scene of that name, built at the end of the frame.</summary>
        internal static void Add(string name, System.Action build) => Engine.scenes[name] = build;

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        /// <summary>Replaces the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static void LoadSceneAsync(string sceneName) => Engine.LoadScene(sceneName);
    }
}
