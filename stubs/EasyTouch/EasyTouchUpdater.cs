// Part of the EasyTouch stand-in: reads the fingers each frame and turns them into gestures.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary> 手势识别 </summary>
    internal sealed class EasyTouchUpdater : MonoBehaviour
    {
        private const float LongTapTime = 0.5f;
        private const float DragDistance = 10f;

        private bool _down;
        private float _downTime;
        private Vector2 _downPosition;
        private bool _longTap;
        private bool _drag;
        private float _pinchDistance;

        private void Update()
        {
            if (Input.touchCount == 2)
            {
                UpdatePinch(Input.GetTouch(0), Input.GetTouch(1));
                return;
            }
            if (Input.touchCount != 1) return;
            Touch touch = Input.GetTouch(0);
            Gesture gesture = new Gesture { position = touch.position, touchCount = 1 };
            // From one finger this stub sends only start, tap, long-tap start and end, drag and up
            // events; EasyTouch also sends TouchDown and LongTap on every frame the finger is
            // held, as well as double taps and swipes.
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    _down = true;
                    _downTime = Time.time;
                    _downPosition = touch.position;
                    _longTap = false;
                    _drag = false;
                    EasyTouch.Raise(EasyTouch.EventType.TouchStart, gesture);
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (!_down) return;
                    if (!_drag && (touch.position - _downPosition).magnitude > DragDistance)
                    {
                        _drag = true;
                        EasyTouch.Raise(EasyTouch.EventType.DragStart, gesture);
                    }
                    if (_drag)
                    {
                        EasyTouch.Raise(EasyTouch.EventType.Drag, gesture);
                    }
                    else if (!_longTap && Time.time - _downTime >= LongTapTime)
                    {
                        _longTap = true;
                        EasyTouch.Raise(EasyTouch.EventType.LongTapStart, gesture);
                    }
                    break;
                case TouchPhase.Ended:
                    if (!_down) return;
                    _down = false;
                    if (_drag) EasyTouch.Raise(EasyTouch.EventType.DragEnd, gesture);
                    if (_longTap) EasyTouch.Raise(EasyTouch.EventType.LongTapEnd, gesture);
                    if (!_drag && !_longTap) EasyTouch.Raise(EasyTouch.EventType.SimpleTap, gesture);
                    EasyTouch.Raise(EasyTouch.EventType.TouchUp, gesture);
                    break;
            }
        }

        private void UpdatePinch(Touch a, Touch b)
        {
            float distance = (a.position - b.position).magnitude;
            if (a.phase == TouchPhase.Moved || b.phase == TouchPhase.Moved)
            {
                Gesture gesture = new Gesture { position = (a.position + b.position) * 0.5f, touchCount = 2, deltaPinch = distance - _pinchDistance };
                EasyTouch.Raise(EasyTouch.EventType.Pinch, gesture);
            }
            _pinchDistance = distance;
            _down = false;
        }
    }
}
