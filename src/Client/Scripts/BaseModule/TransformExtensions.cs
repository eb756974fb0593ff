/*
 * Extension helpers that reset a Transform or RectTransform to neutral local values, or copy
 * another transform's local position, rotation and scale. Copy works in local space, so the copy
 * matches the source on screen only when both share the same parent space.
 */
using UnityEngine;

/// <summary>
/// Transform 的复位与复制
/// </summary>
public static class TransformExtensions
{
    public static void ResetAnchoredPosition(this RectTransform t)
    {
        t.anchoredPosition = Vector2.zero;
    }

    public static void ResetLocalRotation(this Transform t)
    {
        t.localRotation = Quaternion.identity;
    }

    public static void ResetLocalScale(this Transform t)
    {
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// 复制另一个 Transform 的本地位置、旋转与缩放
    /// </summary>
    public static void Copy(this Transform t, Transform source)
    {
        t.localPosition = source.localPosition;
        t.localRotation = source.localRotation;
        t.localScale = source.localScale;
    }
}
