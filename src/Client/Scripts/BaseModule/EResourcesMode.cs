/// <summary>
/// 资源加载方式
/// </summary>
public enum EResourcesMode
{
    Resources,
    AssetBundles,
}
