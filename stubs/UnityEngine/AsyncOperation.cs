// Stand-in for Unity's AsyncOperation of a scene load: the scene activates in the frame after it is allowed.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly int sceneIndex;
        private bool allow = true;

        internal AsyncOperation(int sceneIndex)
        {
            this.sceneIndex = sceneIndex;
            Engine.loadRequest = sceneIndex;
        }

        public bool allowSceneActivation
        {
            get => allow;
            set
            {
                allow = value;
                Engine.loadRequest = value ? sceneIndex : null;
            }
        }
    }
}
