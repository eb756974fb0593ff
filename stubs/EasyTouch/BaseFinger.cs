// Stand-in for HedgehogTeam.EasyTouch.BaseFinger (EasyTouch stand-in).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary> 手指信息 </summary>
    public class BaseFinger
    {
        public int touchCount;
        public Vector2 position;
    }
}
