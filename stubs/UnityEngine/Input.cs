// Stand-in for Unity's engine (UnityEngine): Input and KeyCode, fed by Engine.SetMousePosition/MouseDown/MouseUp/KeyDown.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
        public static bool GetMouseButtonDown(int button) { return Engine.buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return Engine.buttonsUp.Contains(button); }
        /// <summary>
        /// Held state changes at once on MouseDown or MouseUp, before the next Step sets the down
        /// or up flag.
        /// </summary>
        public static bool GetMouseButton(int button) { return Engine.buttonsHeld.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2,
    }
}
