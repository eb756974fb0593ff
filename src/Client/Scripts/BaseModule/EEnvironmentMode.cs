/// <summary>
/// 运行环境
/// </summary>
public enum EEnvironmentMode
{
    Debug,              //调试
    Preannouncement,    //预发布
    Release,            //发布
}
