// Stand-in for Unity's SceneManager: scenes are the builds the host registered by build index.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is replaced at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.loadRequest = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => new AsyncOperation(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene(Engine.SceneIndex);
    }
}
