/// <summary>
/// 地图物体标记
/// </summary>
public enum EMaps
{
    lockedPlant,    //未解锁地块上的植物
}
