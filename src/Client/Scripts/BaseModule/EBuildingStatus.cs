/// <summary>
/// 建筑状态：数值与服务器一致
/// </summary>
public enum EBuildingStatus
{
    Normal,     //正常
    Building,   //建造中
    Finished,   //建造完成，等待领取
    Upgrade,    //升级
    Editing,    //编辑中
}
