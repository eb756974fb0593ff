/// <summary>
/// 提示文本
/// </summary>
public static class ETipsContentExtensions
{
    /// <summary>
    /// Returns the tip text for a content value. Some texts are format strings whose {0} must be
    /// filled, for example with string.Format.
    /// </summary>
    public static string GetContent(this ETipsContent content)
    {
        switch (content)
        {
            case ETipsContent.LoadingSceneLoad:
                return "正在加载场景...";
            // {0} takes the loading percentage, so 45 gives 加载中...45%.
            case ETipsContent.LoadingSceneProcess:
                return "加载中...{0}%";
            // The whole text is the placeholder, so the shown tip is exactly the message passed
            // in.
            case ETipsContent.ServerMessage:
                return "{0}";
            case ETipsContent.LoadPetSpaceProject:
                return "即将前往宠物太空！";
            case ETipsContent.LostNetworkConnection:
                return "网络连接已断开！";
            case ETipsContent.NetworkConnectionFrequency:
                return "网络连接失败次数过多，即将退出游戏！";
            case ETipsContent.UnlockGroundFailed:
                return "需要先解锁相邻的土地！";
            case ETipsContent.PopulationNotEnough:
                return "人口不足！";
            case ETipsContent.CrystalsNotEnough:
                return "水晶不足！";
            case ETipsContent.BuyUpperLimit:
                return "已达到购买上限！";
            // {0} takes the base camp level needed to unlock the building.
            case ETipsContent.BuyLockBuilding:
                return "大本营{0}级后解锁！";
            case ETipsContent.BuyBuildingHasReachedItsLimit:
                return "该建筑已达到拥有上限！";
            case ETipsContent.BuildingHasReachedItsMaxLevel:
                return "建筑已达到最高等级！";
            case ETipsContent.ShopActivityFinished:
                return "活动已结束！";
            // Any value without a case gives an empty string rather than an exception.
            default:
                return string.Empty;
        }
    }
}
