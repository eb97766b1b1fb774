// Stand-in for Unity's legacy Input: the pointer position and the left button, fed by the host.
namespace UnityEngine
{
    public static class Input
    {
        private static int clickFrame = -1;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && clickFrame == Time.frameCount;

        internal static void Click()
        {
            clickFrame = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            clickFrame = -1;
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        }
    }
}
