/*
 * Wraps the load of one named asset from an asset bundle as an IEnumerator that a coroutine can
 * yield. The load runs synchronously on the first MoveNext, which then returns false, so the
 * coroutine goes on at once. GetAsset gives null before that call, and also when the bundle was
 * null, the asset is missing or it is not of type T.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 资源包中资源的异步加载：协程等待它完成后用 GetAsset 取出资源
/// </summary>
public class AssetBundleLoadAssetOperation : IEnumerator
{
    private readonly AssetBundle _assetBundle;
    private readonly string _assetName;
    private readonly Type _type;
    private UnityEngine.Object _asset;
    private bool _isDone;

    public AssetBundleLoadAssetOperation(AssetBundle assetBundle, string assetName, Type type)
    {
        _assetBundle = assetBundle;
        _assetName = assetName;
        _type = type;
    }

    public object Current => null;

    // 从资源包中取出资源后结束（没有该资源包时资源为空）
    public bool MoveNext()
    {
        if (!_isDone)
        {
            _asset = _assetBundle != null ? _assetBundle.LoadAsset(_assetName, _type) : null;
            _isDone = true;
        }

        return false;
    }

    public void Reset()
    {
    }

    public T GetAsset<T>() where T : UnityEngine.Object
    {
        return _asset as T;
    }
}
