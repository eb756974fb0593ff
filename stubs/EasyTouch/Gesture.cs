// Stand-in for HedgehogTeam.EasyTouch.Gesture (EasyTouch stand-in).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary> 手势 </summary>
    public class Gesture : BaseFinger
    {
        public float deltaPinch;

        /// <summary> 触点在主相机中的世界坐标 </summary>
        public Vector3 GetTouchToWorldPoint(float z)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
        }
    }
}
