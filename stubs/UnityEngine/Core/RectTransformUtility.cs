// Stand-in for UnityEngine.RectTransformUtility (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 屏幕点与矩形平面之间的换算 </summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            // Null fails here; Unity then uses the screen point itself.
            if (cam == null) return false;
            float distance = rect.position.z - cam.transform.position.z;
            worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, distance));
            return true;
        }
    }
}
