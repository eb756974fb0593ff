using UnityEngine;

/// <summary>
/// 地图上对象的基类
/// </summary>
public class ObjectBase : MonoBehaviour
{
}
