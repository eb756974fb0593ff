/*
 * Drives the loading screen's progress bar and percentage text from the resource download events.
 * It subscribes to ResourcesManager's static events in Awake and unsubscribes in OnDestroy. When
 * the download-end event arrives, it asks GameManager to load the main scene. The singleton
 * lifecycle hooks just pass through to the base class, with Start calling OnInit and Update
 * calling OnRefresh.
 */
using Candy;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public sealed class UISystemLoading : MonoSingleton<UISystemLoading>
{
    [SerializeField]
    private Slider sld_Process;
    [SerializeField]
    private Text txt_Process;

    public override void OnCreate()
    {
        base.OnCreate();
    }

    public override void OnInit()
    {
        base.OnInit();
    }

    public override void OnRefresh()
    {
        base.OnRefresh();
    }

    public override void OnDispose()
    {
        base.OnDispose();
    }

    // Use this for initialization
    void Awake()
    {
        sld_Process.value = 0f;
        txt_Process.text = string.Format(ETipsContent.LoadingSceneProcess.GetContent(), 0);

        // These are static events; subscribing in Awake means progress from the first download is
        // caught.
        ResourcesManager.OnDownloadStartEvent += OnResourcesDownloadStartEvent;
        ResourcesManager.OnDownloadingEvent += OnResourcesDownloadingEvent;
        ResourcesManager.OnDownloadEndEvent += OnResourcesDownloadEndEvent;
    }

    // Use this for initialization
    void Start()
    {
        OnInit();
    }

    // Update is called once per frame
    void Update()
    {
        OnRefresh();
    }

    void OnDestroy()
    {
        OnDispose();

        // Unsubscribing keeps the static events from calling into this object after it is
        // destroyed.
        ResourcesManager.OnDownloadStartEvent -= OnResourcesDownloadStartEvent;
        ResourcesManager.OnDownloadingEvent -= OnResourcesDownloadingEvent;
        ResourcesManager.OnDownloadEndEvent -= OnResourcesDownloadEndEvent;
    }

    void OnResourcesDownloadStartEvent(string msg, float process)
    {
        Candy.Debug.Log(">>>>>>msg:[" + msg + "] process:" + process, Color.black, true);
        sld_Process.value = process;
        // The percentage is floored, so a process of 0.456 shows 45.
        txt_Process.text = string.Format(ETipsContent.LoadingSceneProcess.GetContent(), Mathf.Floor(process * 100f));
    }

    void OnResourcesDownloadingEvent(string msg, float process)
    {
        Candy.Debug.Log(">>>>>>msg:[" + msg + "] process:" + process, Color.black, true);
        sld_Process.value = process;
        txt_Process.text = string.Format(ETipsContent.LoadingSceneProcess.GetContent(), Mathf.Floor(process * 100f));
    }

    void OnResourcesDownloadEndEvent(string msg, float process)
    {
        Candy.Debug.Log(">>>>>>msg:[" + msg + "] process:" + process, Color.black, true);
        sld_Process.value = process;
        txt_Process.text = string.Format(ETipsContent.LoadingSceneProcess.GetContent(), Mathf.Floor(process * 100f));

        // The last progress value is shown before the main scene starts loading through a
        // GameManager coroutine.
        Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Candy.MonoSingleton<GameManager>.Instance.LoadingScene(EScene.Main));
    }
}
