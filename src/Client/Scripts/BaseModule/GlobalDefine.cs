/*
 * Reads the game's settings from process environment variables when the type is initialised,
 * falling back to local defaults when a variable is unset or empty. ServerUrl makes sure the base
 * address ends with a slash, so each endpoint is built by plain concatenation. An environment
 * value that names no enum member makes Enum.Parse throw, and the type then fails to initialise.
 * Values are read once, so changing a variable later has no effect in the same run.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 全局设置：从环境变量读取，没有时用本机默认值
/// </summary>
public static class GlobalDefine
{
    //服务器地址 GAME_SERVER_URL
    private static readonly string URL_SERVER = ServerUrl();

    //运行环境 GAME_ENVIRONMENT：Debug / Preannouncement / Release
    public static readonly EEnvironmentMode MODE_ENVIRONMENT = (EEnvironmentMode)Enum.Parse(typeof(EEnvironmentMode), Setting("GAME_ENVIRONMENT", "Debug"));
    //资源加载方式 GAME_RESOURCES_MODE：Resources / AssetBundles
    public static readonly EResourcesMode MODE_RESOURCES_LOAD = (EResourcesMode)Enum.Parse(typeof(EResourcesMode), Setting("GAME_RESOURCES_MODE", "Resources"));
    //请求签名密钥 GAME_SIGN_KEY：不写在客户端里
    public static readonly string SIGN_KEY = Setting("GAME_SIGN_KEY", string.Empty);

    /// <summary>
    /// These fields rely on URL_SERVER being set first. Static initialisers run in textual order,
    /// so moving URL_SERVER below this block would leave it null, and each URL would become just
    /// its path, such as "version".
    /// </summary>
    public static readonly string URL_VERSION = URL_SERVER + "version";
    public static readonly string URL_USER_TOKEN = URL_SERVER + "user/token";
    public static readonly string URL_USER_INFO = URL_SERVER + "user/info";
    public static readonly string URL_INIT_TMX_INFO = URL_SERVER + "map/init";
    public static readonly string URL_BUY_BUILDING = URL_SERVER + "build/buy";
    public static readonly string URL_BUILD_SHOP = URL_SERVER + "build/shop";
    public static readonly string URL_SALE_BUILD = URL_SERVER + "build/sale";
    public static readonly string URL_COMPLETE_BUILD = URL_SERVER + "build/complete";
    public static readonly string URL_UPGRADE_BUILD = URL_SERVER + "build/upgrade";
    public static readonly string URL_MOVE_BUILD = URL_SERVER + "build/move";
    public static readonly string URL_BUILD_DETAIL = URL_SERVER + "build/detail";
    public static readonly string URL_RECEIVE_PRODUCE = URL_SERVER + "build/produce";
    public static readonly string URL_UNLOCK_CONFIG = URL_SERVER + "map/unlock_config";
    public static readonly string URL_UNLOCK_MAP = URL_SERVER + "map/unlock";
    public static readonly string URL_NEW_STEP = URL_SERVER + "guide/step";
    public static readonly string URL_NEW_INFO = URL_SERVER + "guide/info";
    public static readonly string URL_MY_BAG = URL_SERVER + "bag/list";
    public static readonly string URL_PUT_BAG_BUILD = URL_SERVER + "bag/put";

    //视频目录
    public static readonly string URL_RESOURCES_VIDEO = Path.Combine(Application.streamingAssetsPath, "Videos");

    /// <summary>
    /// 调试账号 GAME_DEBUG_ACCOUNT：uid,mobile,password
    /// </summary>
    public static void GetDebugAuthon(out int userId, out string mobile, out string password)
    {
        // The setting is expected to hold three comma-separated parts. A missing mobile or
        // password becomes empty. A non-numeric first part leaves userId at 0, because TryParse
        // fails and writes 0.
        string[] account = Setting("GAME_DEBUG_ACCOUNT", "1,13800000001,123456").Split(',');
        int.TryParse(account[0], out userId);
        mobile = account.Length > 1 ? account[1] : string.Empty;
        password = account.Length > 2 ? account[2] : string.Empty;
    }

    private static string ServerUrl()
    {
        string url = Setting("GAME_SERVER_URL", "http://localhost:5080/");
        return url.EndsWith("/") ? url : url + "/";
    }

    private static string Setting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        // An empty value counts as unset, so a setting cannot be blanked through its variable.
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }
}
