// Stand-in for Unity's scene management (UnityEngine.SceneManagement): loading the scenes the host registered.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.requestLoad(sceneName);
    }
}
