using System;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// 瓦片数据模型
/// </summary>
[Serializable]
public class TmxInfo
{
    public int TmxId;
    public Vector3Int TmxPosition;
    public int TmxDeep;
    /// <summary>
    /// Area type given as the type argument: 1 means buildable, 2 means not buildable.
    /// </summary>
    public int TmxType;
    /// <summary>
    /// True once unlocked. LockMapId names the map tied to that unlock.
    /// </summary>
    public bool TmxUnLock;
    public int LockMapId;    //解锁地图ID
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="tmxId">关联标识ID</param>
    /// <param name="tmxPos">瓦片位置</param>
    /// <param name="deep">地图补充点</param>
    /// <param name="type">区域类型 1:可建造 2:不可建造</param>
    /// <param name="unLock">解锁类型，true，解锁了，false 未解锁</param>
    public TmxInfo(int tmxId, Vector3Int tmxPos, int deep, int type, bool unLock, int lockMapId)
    {
        TmxId = tmxId;
        TmxPosition = tmxPos;
        TmxDeep = deep;
        TmxType = type;
        TmxUnLock = unLock;
        LockMapId = lockMapId;
    }
}
