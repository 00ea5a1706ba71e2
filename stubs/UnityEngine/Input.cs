// Stand-in for Unity's UnityEngine.Input: mouse button 0 and the pointer position, as the host sets them.
namespace UnityEngine
{
    public static class Input
    {
        static bool wanted, down, wasDown;
        static Vector3 wantedPosition;

        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 can read as pressed here; Unity also reports buttons 1 and 2, the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down && !wasDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !down && wasDown; }

        internal static void Set(bool isDown, Vector3 position)
        {
            wanted = isDown;
            wantedPosition = position;
        }

        internal static void NextFrame()
        {
            wasDown = down;
            down = wanted;
            mousePosition = wantedPosition;
        }

        internal static void Reset()
        {
            wanted = down = wasDown = false;
            wantedPosition = Vector3.zero;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }
}
