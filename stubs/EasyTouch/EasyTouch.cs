// Stand-in for HedgehogTeam.EasyTouch.EasyTouch (EasyTouch stand-in): static gesture events, raised by a hidden
// updater that reads the fingers from UnityEngine.Input (tap, long tap after 0.5 s, drag, pinch).
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary> 手势事件 </summary>
    public static class EasyTouch
    {
        public delegate void GestureHandler(Gesture gesture);

        public static event GestureHandler On_TouchStart;
        public static event GestureHandler On_TouchUp;
        public static event GestureHandler On_SimpleTap;
        public static event GestureHandler On_LongTapStart;
        public static event GestureHandler On_LongTapEnd;
        public static event GestureHandler On_DragStart;
        public static event GestureHandler On_Drag;
        public static event GestureHandler On_DragEnd;
        public static event GestureHandler On_Pinch;

        static EasyTouch()
        {
            GameObject go = new GameObject("[EasyTouch]") { hideFlags = HideFlags.HideInHierarchy };
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.AddComponent<EasyTouchUpdater>();
        }

        internal enum EventType
        {
            TouchStart,
            TouchUp,
            SimpleTap,
            LongTapStart,
            LongTapEnd,
            DragStart,
            Drag,
            DragEnd,
            Pinch,
        }

        /// <summary> 触发事件；跳过已销毁对象上的处理方法 </summary>
        internal static void Raise(EventType type, Gesture gesture)
        {
            GestureHandler handler = type switch
            {
                EventType.TouchStart => On_TouchStart,
                EventType.TouchUp => On_TouchUp,
                EventType.SimpleTap => On_SimpleTap,
                EventType.LongTapStart => On_LongTapStart,
                EventType.LongTapEnd => On_LongTapEnd,
                EventType.DragStart => On_DragStart,
                EventType.Drag => On_Drag,
                EventType.DragEnd => On_DragEnd,
                _ => On_Pinch,
            };
            if (handler == null) return;
            foreach (GestureHandler h in handler.GetInvocationList())
            {
                // Handlers on destroyed objects are skipped, and each handler's exception is
                // logged so later handlers still run. EasyTouch raises its events directly, so
                // there a throwing handler stops the rest.
                if (h.Target is UnityEngine.Object o && o == null) continue;
                try
                {
                    h(gesture);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }
}
