// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine stand-in): scenes load at the next frame.
namespace UnityEngine.SceneManagement
{
    /// <summary> 场景加载 </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Scenes.RequestLoad(sceneName);
        }
    }
}
