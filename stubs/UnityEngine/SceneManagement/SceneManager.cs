// Stand-in for UnityEngine.SceneManagement.SceneManager (headless): scenes are built from their view files (EngineHost).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame: the old scene's objects are destroyed, then the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.RequestScene(sceneName);
    }
}
