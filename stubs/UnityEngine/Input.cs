// Stand-in for Unity's UnityEngine.Input: the host sets keys, the mouse and touches for the next
// frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool queuedMouseDown;
        private static bool mouseDown;
        private static Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return currentTouches; } }
        public static int touchCount { get { return currentTouches.Length; } }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        /// <summary>Host: the key goes down in the next frame.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            queuedKeys.Add(key);
        }

        /// <summary>Host: the mouse moves to pos, and its button goes down in the next frame if asked.</summary>
        public static void SetMouse(Vector3 pos, bool downNextFrame)
        {
            mousePosition = pos;
            queuedMouseDown |= downNextFrame;
        }

        /// <summary>Host: the fingers on the screen.</summary>
        public static void SetTouches(List<Touch> fingers)
        {
            currentTouches = fingers.ToArray();
        }

        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.UnionWith(queuedKeys);
            queuedKeys.Clear();
            mouseDown = queuedMouseDown;
            queuedMouseDown = false;
        }

        internal static void Reset()
        {
            queuedKeys.Clear();
            keysDown.Clear();
            queuedMouseDown = false;
            mouseDown = false;
            currentTouches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
