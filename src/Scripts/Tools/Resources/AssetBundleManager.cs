/*
 * Loads every asset bundle file under StreamingAssets/AssetBundles, one per frame, in a coroutine
 * run by GameManager. It then hands out asset load operations from those bundles by bundle name.
 * OnInit starts the loading and needs a GameManager in a loaded scene. LoadAssetAsync for a bundle
 * not yet loaded gives an operation whose asset is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Candy;
using UnityEngine;

/// <summary>
/// 资源包管理（资源包模式）：从 StreamingAssets/AssetBundles 获取全部资源包，再从包中加载资源
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
    // 已获取的资源包：包名（小写资源路径 + 扩展名）-> 资源包
    private readonly Dictionary<string, AssetBundle> _assetBundles = new Dictionary<string, AssetBundle>();

    private AssetBundleManager()
    { }

    public void OnInit(Action<string, float> onStart, Action<string, float> onProgress, Action<string, float> onEnd)
    {
        base.OnInit();

        MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Downloading(onStart, onProgress, onEnd));
    }

    public string GetAssetBundlesExtension()
    {
        return ".unity3d";
    }

    public AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
    {
        _assetBundles.TryGetValue(assetBundleName, out AssetBundle assetBundle);

        return new AssetBundleLoadAssetOperation(assetBundle, assetName, type);
    }

    /// <summary>
    /// 获取资源包：每帧一个，报告开始、进度和结束
    /// </summary>
    private IEnumerator Downloading(Action<string, float> onStart, Action<string, float> onProgress, Action<string, float> onEnd)
    {
        string root = Path.Combine(Application.streamingAssetsPath, "AssetBundles");
        // Directory.GetFiles throws if the folder is missing, and this happens before onStart is
        // called.
        string[] files = Directory.GetFiles(root, "*" + GetAssetBundlesExtension(), SearchOption.AllDirectories);

        onStart("开始下载!", 0.00f);

        for (int i = 0; i < files.Length; i++)
        {
            // The key is the path relative to the root with forward slashes, so a file
            // panel.unity3d in a ui subfolder gets ui/panel.unity3d.
            string assetBundleName = Path.GetRelativePath(root, files[i]).Replace('\\', '/');
            // A bundle already in the dictionary is not loaded again, so a second OnInit skips
            // bundles it already has.
            if (!_assetBundles.ContainsKey(assetBundleName))
            {
                _assetBundles[assetBundleName] = AssetBundle.LoadFromFile(files[i]);
            }

            // Progress is the share of files done: with 4 files it reports 0.25, 0.5, 0.75 and 1.
            // With no files, onEnd follows onStart at once.
            onProgress("下载中！", (float)(i + 1) / files.Length);
            yield return null;
        }

        onEnd("下载完成！", 1.00f);
    }
}
