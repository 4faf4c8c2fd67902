// Stand-in for the Unity engine: touch and key input, set by the host for one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
        public int fingerId;
    }

    /// <summary>The mouse follows the first touch, as Unity's simulateMouseWithTouches does on a phone.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<string> keysDown = new HashSet<string>();

        public static int touchCount => touches.Length;

        public static bool GetKeyDown(string name) => keysDown.Contains(name);

        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());

        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Began);

        public static Vector3 mousePosition => touches.Length > 0 ? touches[0].position : Vector2.zero;
    }
}
