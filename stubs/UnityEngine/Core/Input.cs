// Stand-in for UnityEngine.Input (Unity engine stand-in): the device commands set keys and fingers.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 输入：按键在下一帧按下；手指的阶段逐帧推进 </summary>
    public static class Input
    {
        private static readonly List<Touch> _touches = new List<Touch>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => _touches.Count;

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        internal static void PressKey(KeyCode key)
        {
            _keysDown.Add(key);
        }

        /// <summary> 设置手指：新手指为 Began，移动为 Moved，抬起为 Ended </summary>
        internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int index = _touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            if (index < 0) _touches.Add(touch);
            else _touches[index] = touch;
            // In this stub only finger 0 moves mousePosition, so it stays at the last finger-0
            // position, while Unity's mousePosition follows the real pointer.
            if (fingerId == 0) mousePosition = position;
        }

        internal static bool IsTouching(int fingerId)
        {
            return _touches.Exists(t => t.fingerId == fingerId && t.phase != TouchPhase.Ended);
        }

        internal static Vector2 TouchPosition(int fingerId)
        {
            return _touches.Find(t => t.fingerId == fingerId).position;
        }

        internal static void EndFrame()
        {
            _keysDown.Clear();
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < _touches.Count; i++)
            {
                Touch t = _touches[i];
                t.phase = TouchPhase.Stationary;
                _touches[i] = t;
            }
        }
    }
}
