// Stand-in for Unity's Scene (UnityEngine.SceneManagement).
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Carries only a build index, whereas Unity's Scene also has a name, a path and a loaded
    /// state.
    /// </summary>
    public struct Scene
    {
        public Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public int buildIndex { get; }
    }
}
