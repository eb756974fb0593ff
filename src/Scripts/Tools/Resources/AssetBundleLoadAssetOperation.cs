using System.Collections;

/// <summary>
/// 资源包中资源的异步加载：协程等待它完成后用 GetAsset 取出资源
/// </summary>
public class AssetBundleLoadAssetOperation : IEnumerator
{
    private UnityEngine.Object _asset;
    private bool _isDone;

    public object Current => null;

    public bool MoveNext()
    {
        return !_isDone;
    }

    public void Reset()
    {
    }

    public T GetAsset<T>() where T : UnityEngine.Object
    {
        return _asset as T;
    }
}
