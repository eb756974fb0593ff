/// <summary>
/// 活动tag类型
/// </summary>
public enum EShopActivityType
{
    /// <summary>
    /// 无
    /// </summary>
    eNone,

    /// <summary>
    /// 折扣
    /// </summary>
    eDiscount,

    /// <summary>
    /// 新获得
    /// </summary>
    eNewGet,

    /// <summary>
    /// 最新获得
    /// </summary>
    eNewGot
}

/// <summary>
/// 商店商品的标签类型
/// </summary>
public enum EShopTag
{
    /// <summary>
    /// 无
    /// </summary>
    eNone,

    /// <summary>
    /// 装修
    /// </summary>
    eDecorate,

    /// <summary>
    /// 社区
    /// </summary>
    eCommunity,

    /// <summary>
    /// 房屋
    /// </summary>
    eHouse,

    /// <summary>
    /// 商店的折扣标签
    /// </summary>
    eDiscountNew,
}

/// <summary>
/// 定时器类型
/// </summary>
public enum ETimerType
{
    /// <summary>
    /// Upgrade takes the implicit value 0, so a default ETimerType reads as Upgrade.
    /// </summary>
    Upgrade,    //正在升级
    Building,   // 正在建造 
}

/// <summary>
/// 提示的功能枚举定义
/// </summary>
public enum ETipsContent
{
    /// <summary>
    /// Values are implicit and assigned in declaration order, so inserting or reordering members
    /// shifts every later value. None is 0, the default.
    /// </summary>
    None,
    LoadingSceneLoad,
    LoadingSceneProcess,
    ServerMessage,
    LoadPetSpaceProject,
    LostNetworkConnection,
    NetworkConnectionFrequency,
    UnlockGroundFailed,
    PopulationNotEnough,
    CrystalsNotEnough,
    BuyUpperLimit,
    BuyLockBuilding,
    BuyBuildingHasReachedItsLimit,
    BuildingHasReachedItsMaxLevel,
    ShopActivityFinished,
};

/// <summary>
/// 提示的类型
/// </summary>
public enum ETipsType
{
    Normal,
    Warning,
    Error,
};

/// <summary>
/// 视频枚举使用-要与csv表中配置的视频名一致
/// </summary>
public enum EVideos
{
    /// <summary>
    /// The member name itself must match the csv entry, so renaming it breaks the match.
    /// </summary>
    mov_NoviceGuidanceWelcome,
};
