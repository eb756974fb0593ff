/*
 * Holds process-wide game state in static fields. These cover the player ID and token, the app
 * version and the server time offset. They also hold the latest server replies for the player,
 * guidance, purchases and building actions, plus the airship position, shop and bag lists, and the
 * unlocked tiles and plots. Nothing here loads or updates them, so each field holds whatever was
 * last assigned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公共数据：服务器返回的数据与运行时状态
/// </summary>
public static class CommData
{
    /// <summary>
    /// Starts at -1 until some other code assigns a real ID.
    /// </summary>
    public static int UserID = -1;                //用户ID
    public static string Auth_token = string.Empty;    //授权令牌
    public static string appVersion = "1.0.0";    //版本号（请求头 app-version）
    public static double TimeDiffere;             //服务器时间与本地时间之差（秒）

    public static PlayerData UserInfo;            //玩家数据
    public static NewStepInfo UserNewStepInfo;    //新手引导数据
    public static BuyCompleteInfo BuyCompleteInfo;
    public static BuildDetail CurrentBuildDetail;
    public static UpgradeBuildInfo CurrentUpgradeBuildInfo;
    public static ReceiveProduce CurrentReceiveProduceInfo;

    //飞行器的位置
    public static Vector3Int AirShipPosition = new Vector3Int(13, 15, 0);
    /// <summary>
    /// World-space copy of the same numbers as the cell position above; nothing here keeps the two
    /// in step.
    /// </summary>
    public static Vector3 AirShipPositionWorld = new Vector3(13f, 15f, 0f);

    //商店
    public static bool ShopIsActivity;
    public static long ShopActivityEndTime;
    /// <summary>
    /// The lists and dictionaries start empty rather than null, so reading them before any data
    /// arrives gives zero items.
    /// </summary>
    public static List<ShopProperty> ShopItems = new List<ShopProperty>();
    public static List<ShopProperty> ShopActivityItems = new List<ShopProperty>();
    //每个建筑的商店数据（建造时间等）
    public static Dictionary<EBuildings, ShopProperty> BuildTimes = new Dictionary<EBuildings, ShopProperty>();

    //背包
    public static List<MyBagInfo> BagDatas = new List<MyBagInfo>();

    //已解锁的瓦片
    public static Dictionary<Vector3Int, SingleMapInfo> InitTmxInfo = new Dictionary<Vector3Int, SingleMapInfo>();
    //扩地配置（键为已解锁地块数）
    public static Dictionary<int, UnlockConfig> UnLockConfig = new Dictionary<int, UnlockConfig>();
    //已解锁的地块编号
    public static List<int> UnlockedTmxMapId = new List<int>();
}
