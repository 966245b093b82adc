// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode (engine; not rebuilt). The host puts a
// finger down or presses a key; the game reads them during the following frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Escape = 27,
        W = 119,
        X = 120
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool s_Touching;
        static Touch s_Touch;
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return s_Touching ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (!s_Touching || index != 0) throw new ArgumentException("Index out of bounds.");
            return s_Touch;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        // Host: one finger down at a screen pixel (Began on the next frame, then Moved or Stationary).
        public static void SetTouch(Vector2 position)
        {
            if (!s_Touching || s_Touch.phase == TouchPhase.Ended || s_Touch.phase == TouchPhase.Canceled)
            {
                s_Touching = true;
                s_Touch = new Touch { position = position, phase = TouchPhase.Began };
                return;
            }
            if (s_Touch.phase != TouchPhase.Began)
            {
                s_Touch.phase = s_Touch.position != position ? TouchPhase.Moved : TouchPhase.Stationary;
            }
            s_Touch.position = position;
        }

        // Host: lift the finger (Ended for one frame, then no touch).
        public static void ReleaseTouch()
        {
            if (s_Touching) s_Touch.phase = TouchPhase.Ended;
        }

        // Host: GetKeyDown during the next frame, GetKeyUp during the one after.
        public static void PressKey(KeyCode key)
        {
            s_Down.Add(key);
        }

        internal static void EndFrame()
        {
            if (s_Touching)
            {
                if (s_Touch.phase == TouchPhase.Ended || s_Touch.phase == TouchPhase.Canceled) s_Touching = false;
                else s_Touch.phase = TouchPhase.Stationary;
            }
            s_Up.Clear();
            foreach (KeyCode k in s_Down) s_Up.Add(k);
            s_Down.Clear();
        }

        internal static void Clear()
        {
            s_Touching = false;
            s_Touch = default(Touch);
            s_Down.Clear();
            s_Up.Clear();
        }
    }
}
