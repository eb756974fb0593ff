/// <summary>
/// 消息框类型
/// </summary>
public enum EMessageBoxType
{
    eNetworkConnectionError,
    eVideoPlayingError,
}
