/// <summary>
/// 建筑类型：数值与 EShopTag 一致
/// </summary>
public enum EBuildingsType
{
    eNone,
    eDecorate,      //装饰
    eCommunity,     //社区
    eHouse,         //房屋
}
