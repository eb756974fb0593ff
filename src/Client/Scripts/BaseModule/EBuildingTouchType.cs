/// <summary>
/// 建筑触摸类型
/// </summary>
public enum EBuildingTouchType
{
    Tap,
    LongTap,
    Drag,
}
