/// <summary>
/// 消息框文本
/// </summary>
public static class EMessageBoxExtensions
{
    /// <summary>
    /// Only eNetworkConnectionError gets the network text; every other type, including
    /// eVideoPlayingError, gets the video text, and GetContent splits the same way.
    /// </summary>
    public static string GetTitle(this EMessageBoxType type)
    {
        return type == EMessageBoxType.eNetworkConnectionError ? "网络错误" : "视频错误";
    }

    public static string GetContent(this EMessageBoxType type)
    {
        return type == EMessageBoxType.eNetworkConnectionError ? "网络连接失败，请检查网络后重试。" : "视频播放失败，请退出后重新进入。";
    }

    /// <summary>
    /// The left and right names serve a two-button box and GetButtonName a single-button box; all
    /// three ignore the type.
    /// </summary>
    public static string GetLeftButtonName(this EMessageBoxType type)
    {
        return "退出";
    }

    public static string GetRightButtonName(this EMessageBoxType type)
    {
        return "重试";
    }

    public static string GetButtonName(this EMessageBoxType type)
    {
        return "退出";
    }
}
