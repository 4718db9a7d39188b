// Stands in for the Unity engine: loading scenes from the host's build list.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Engine.buildList[buildIndex].name;
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = Engine.IndexOf(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
