// Stand-in for UnityEngine.Physics2D (Unity engine stand-in): point tests on box colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 2D 物理查询 </summary>
    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Transform root in Scenes.AllRoots())
            {
                foreach (Collider2D collider in root.gameObject.GetComponentsInChildren<Collider2D>())
                {
                    if (collider.enabled && collider.OverlapPoint(point)) hits.Add(collider);
                }
            }
            return hits.ToArray();
        }
    }
}
