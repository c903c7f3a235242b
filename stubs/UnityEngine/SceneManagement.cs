// Stand-in for the Unity engine (not Unity's code): scene loading, handed to the player loop in Host.cs.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>The short name, such as "Level1".</summary>
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>A path or a short name; the switch happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.LoadScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Host.LoadScene(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Host.LoadSceneAsync(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.ActiveScene };
        }
    }
}
