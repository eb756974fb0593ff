/*
 * Loads assets in one of two modes chosen by GlobalDefine.MODE_RESOURCES_LOAD. In Resources mode
 * loading is synchronous and the callback runs before Loading returns; in AssetBundles mode
 * Loading starts a coroutine on GameManager and the callback runs later. A failed load logs an
 * error and never calls the callback. OnInit reports progress through three static events, and
 * OnRefresh and OnDispose pass through to AssetBundleManager only in AssetBundles mode.
 */
using System;
using System.IO;
using System.Collections;
using Candy;
using UnityEngine;
using Debug = Candy.Debug;


public sealed class ResourcesManager : Singleton<ResourcesManager>
{
    // 下载开始代理
    public delegate void OnDownloadStartHandler(string msg, float process);
    public static event OnDownloadStartHandler OnDownloadStartEvent;

    // 下载中代理
    public delegate void OnDownloadingHandler(string msg, float process);
    public static event OnDownloadingHandler OnDownloadingEvent;

    // 下载结束代理
    public delegate void OnDownloadEndHandler(string msg, float process);
    public static event OnDownloadEndHandler OnDownloadEndEvent;

    private ResourcesManager() { }
    ~ResourcesManager() { }

    // 创建
    public override void OnCreate()
    {
        base.OnCreate();
    }

    // 初始化
    public override void OnInit()
    {
        base.OnInit();

        if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.Resources)
        {
            // In Resources mode the three events fire at once with 0, 0.5 and 1, so only handlers
            // added before OnInit see them.
            OnDownloadStartEvent?.Invoke("开始下载!", 0.00f);

            OnDownloadingEvent?.Invoke("下载中！", 0.5f);

            OnDownloadEndEvent?.Invoke("下载完成！", 1.00f);
        }
        else if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.AssetBundles)
        {
            // In AssetBundles mode, AssetBundleManager's progress callbacks are forwarded
            // unchanged to the same events.
            Singleton<AssetBundleManager>.Instance.OnInit((msg, process) =>
            {
                OnDownloadStartEvent?.Invoke(msg, process);

            }, (msg, process) =>
            {
                OnDownloadingEvent?.Invoke(msg, process);

            }, (msg, process) =>
            {
                OnDownloadEndEvent?.Invoke(msg, process);
            });
        }
    }

    // 刷新
    public override void OnRefresh()
    {
        base.OnRefresh();

        if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.AssetBundles)
        {
            Singleton<AssetBundleManager>.Instance.OnRefresh();
        }
    }

    // 销毁
    public override void OnDispose()
    {
        if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.AssetBundles)
        {
            Singleton<AssetBundleManager>.Instance.OnDispose();
        }

        // Assets are unloaded after AssetBundleManager has been disposed.
        this.Unloading();

        base.OnDispose();
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <typeparam name="T"> 资源类型⌈Sprite、GameObject⌋ </typeparam>
    /// <param name="path"> 相对于项目中的绝对路径 </param>
    /// <param name="callback"> 一级传递资源 </param>
    public void Loading<T>(string path, Action<T> callback) where T : UnityEngine.Object
    {
        if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.Resources)
        {
            T o = (T)Resources.Load(path, typeof(T));

            if (o != null)
            {
                callback(o);
            }
            else
            {
                UnityEngine.Debug.LogError($"资源{Path.GetFileName(path)}加载失败！");
            }
        }
        else if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.AssetBundles)
        {
            // 从资源包中加载
            MonoSingleton<GameManager>.Instance.StartInnerCoroutine(LoadingAssetBundle(path.ToLower(), callback));
        }
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <typeparam name="T"> 资源类型⌈Sprite、GameObject⌋ </typeparam>
    /// <param name="path"> 相对于项目中的绝对路径 </param>
    /// <param name="callback"> 一级传递资源 </param>
    private IEnumerator LoadingAssetBundle<T>(string path, Action<T> callback) where T : UnityEngine.Object
    {
        float startTime = Time.realtimeSinceStartup;

        // The path arrives lower-cased, so "Audio/GameSounds/sou_ReceiveRewards" gives the bundle
        // "audio/gamesounds/sou_receiverewards" plus the bundle extension, and the asset
        // "sou_receiverewards".
        string assetBundleName = path + Singleton<AssetBundleManager>.Instance.GetAssetBundlesExtension();

        string assetName = Path.GetFileNameWithoutExtension(path);

        AssetBundleLoadAssetOperation request = Singleton<AssetBundleManager>.Instance.LoadAssetAsync(assetBundleName, assetName, typeof(T));
        // A null request ends the coroutine with no log and no callback.
        if (request == null) yield break;

        // Waits until the load operation finishes before reading the asset.
        yield return MonoSingleton<GameManager>.Instance.StartInnerCoroutine(request);

        T prefab = request.GetAsset<T>();
        if (prefab != null)
        {
            // Time is measured with realtimeSinceStartup, so it counts the wall-clock wait,
            // unaffected by timeScale.
            float time = Time.realtimeSinceStartup - startTime;
            Debug.Log(assetName + (prefab == null ? " was not" : " was") + " loaded successfully in " + time + " seconds");
            callback(prefab);
        }
        else
        {
            UnityEngine.Debug.LogError($"资源{Path.GetFileName(path)}加载失败！");
        }
    }

    // 资源卸载
    public void Unloading()
    {
        // Unused assets are unloaded only in Resources mode; GC.Collect runs in both modes.
        if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.Resources)
        {
            Resources.UnloadUnusedAssets();
        }

        GC.Collect();
    }

    // 资源卸载
    public void Unloading(UnityEngine.Object o)
    {
        // In AssetBundles mode this overload does nothing.
        if (GlobalDefine.MODE_RESOURCES_LOAD == EResourcesMode.Resources)
        {
            Resources.UnloadAsset(o);
        }
    }
}
