// Stand-in for Unity's Application: Quit tells the host to end.
namespace UnityEngine
{
    public static class Application
    {
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}
