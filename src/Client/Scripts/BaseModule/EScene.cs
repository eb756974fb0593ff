/// <summary>
/// 场景：名字与场景名一致
/// </summary>
public enum EScene
{
    Splash,
    Selecting,
    Main,
}
