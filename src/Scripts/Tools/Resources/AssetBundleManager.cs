using System;
using System.Collections.Generic;
using Candy;

/// <summary>
/// 资源包管理（资源包模式）
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
    private AssetBundleManager()
    { }

    public void OnInit(Action<string, float> onStart, Action<string, float> onProgress, Action<string, float> onEnd)
    {
        base.OnInit();
    }

    public string GetAssetBundlesExtension()
    {
        return ".unity3d";
    }

    public AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
    {
        return null;
    }
}
