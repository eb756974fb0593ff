/// <summary>
/// 网络请求的类型
/// </summary>
public enum EHttpDataType
{
    /// <summary>
    /// One request kind per member; values count from zero in this order, so inserting a member
    /// shifts every later value.
    /// </summary>
    Authon,
    Version,
    UserInfo,
    RefreshUserInfo,
    InitTmxInfo,
    BuyBuilding,
    BuildShop,
    SaleBuild,
    CompleteBuild,
    UpgradeBuild,
    MoveBuild,
    BuildingDetails,
    SaleBuildingDetails,
    BuildingUpgrade,
    ReceiveProduce,
    UnlockConfig,
    UnlockMap,
    NewStep,
    NewStepInfo,
    MyBag,
    PutBagBuild,
}
