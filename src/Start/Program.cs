// 启动程序：做 Unity 播放器的那部分工作——注册三个场景（按 EScene 的名字）并运行 Splash。
// 场景是创建根对象并设置序列化引用的方法；较大的 UI 子树是 src/Resources 中的视图。
using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// 启动：场景定义与运行
/// </summary>
public static class Program
{
    //镜头的默认位置（与 CameraController 的 MOVE_DEFAULT 一致）
    private static readonly Vector3 CAMERA_POSITION = new Vector3(0.519530654f, 6.69639444f, -10f);

    /// <summary>
    /// Registers each scene builder under its EScene member name as a string, so scene names used
    /// elsewhere must match the enum names. Run starts with Splash and uses standard input and
    /// output, and its result becomes the process exit code.
    /// </summary>
    public static int Main(string[] args)
    {
        Player.AddScene(EScene.Splash.ToString(), BuildSplash);
        Player.AddScene(EScene.Selecting.ToString(), BuildSelecting);
        Player.AddScene(EScene.Main.ToString(), BuildMain);
        return Player.Run(EScene.Splash.ToString(), Console.In, Console.Out);
    }

    #region 场景

    /// <summary>
    /// 启动场景：游戏管理器（没有时才创建）、加载界面、调试管理器
    /// </summary>
    private static void BuildSplash()
    {
        // FindObjectOfType sees only active loaded objects. The check stops a return to Splash
        // from adding a second GameManager while the first is still present.
        if (UnityEngine.Object.FindObjectOfType<GameManager>() == null)
        {
            new GameObject("GameManager").AddComponent<GameManager>();
        }

        // A null parent makes a root-level UI object. The slider and text are its children and are
        // assigned to the loading screen's fields by name.
        GameObject loading = NewUI("UISystemLoading", null);
        loading.AddComponent<Canvas>();
        UISystemLoading systemLoading = loading.AddComponent<UISystemLoading>();
        Player.Set(systemLoading, "sld_Process", NewUI("sld_Process", loading.transform).AddComponent<Slider>());
        Player.Set(systemLoading, "txt_Process", NewUI("txt_Process", loading.transform).AddComponent<Text>());

        // Unlike GameManager, a new DebugManager is made each time Splash is built.
        new GameObject("DebugManager").AddComponent<DebugManager>();
    }

    private static void BuildSelecting()
    {
        new GameObject("UISystemSelecting").AddComponent<UISystemSelecting>();
    }

    /// <summary>
    /// 主场景：相机、地图、建筑与地块管理器、UI 根与手势
    /// </summary>
    private static void BuildMain()
    {
        #region 相机
        GameObject mainCameraObject = new GameObject("Main Camera");
        // The MainCamera tag lets Camera.main find this camera.
        mainCameraObject.tag = "MainCamera";
        mainCameraObject.transform.position = CAMERA_POSITION;
        Camera mainCamera = mainCameraObject.AddComponent<Camera>();
        mainCamera.orthographicSize = 8f;

        GameObject uiCameraObject = new GameObject("UI Camera");
        uiCameraObject.transform.position = new Vector3(0f, 0f, -100f);
        Camera uiCamera = uiCameraObject.AddComponent<Camera>();
        // If this camera renders orthographically, half the screen height makes one world unit
        // equal one pixel, for example 540 for a 1080-pixel-tall screen.
        uiCamera.orthographicSize = Screen.height / 2f;

        CameraController cameraController = new GameObject("CameraController").AddComponent<CameraController>();
        // Player.Set fills the field named by the string, so each name must match the component's
        // field exactly.
        Player.Set(cameraController, "ui_Camera", uiCamera);
        Player.Set(cameraController, "ob_camera", mainCamera);
        //缩放时镜头可移动的范围
        Player.Set(cameraController, "MOVE_BOUNDS_X", new AnimationCurve(new Keyframe(5f, 12f), new Keyframe(16f, 4f)));
        Player.Set(cameraController, "MOVE_BOUNDS_Y", new AnimationCurve(new Keyframe(5f, 14f), new Keyframe(16f, 8f)));
        //跟随时的地图边界
        Player.Set(cameraController, "BOUNDS_MAP", new Bounds(new Vector3(4f, 8f, 0f), new Vector3(60f, 34f, 0f)));
        #endregion

        #region 地图
        GameObject tilemapObject = new GameObject("Tilemap");
        Tilemap tilemap = tilemapObject.AddComponent<Tilemap>();
        BoxCollider2D mapCollider = tilemapObject.AddComponent<BoxCollider2D>();
        // The tap collider covers x -8 to 16 and y -2 to 18, centred on the same point as the
        // camera bounds.
        mapCollider.offset = new Vector2(4f, 8f);
        mapCollider.size = new Vector2(24f, 20f);

        Transform buildings = new GameObject("Buildings").transform;
        Transform maps = new GameObject("Maps").transform;
        GameObject gezi = new GameObject("_GeziTmx");
        // Starts inactive, so it shows nothing until something activates it.
        gezi.SetActive(false);

        BuildingObjectManager buildingObjectManager = new GameObject("BuildingObjectManager").AddComponent<BuildingObjectManager>();
        // Both managers share one Tilemap but put their objects under separate parents.
        Player.Set(buildingObjectManager, "_tilemap", tilemap);
        Player.Set(buildingObjectManager, "_objectsParent", buildings);
        // These two are assigned directly as fields, while the other references go through
        // Player.Set.
        buildingObjectManager._parentTransform = buildings;
        buildingObjectManager._GeziTmx = gezi;

        MapObjectManager mapObjectManager = new GameObject("MapObjectManager").AddComponent<MapObjectManager>();
        Player.Set(mapObjectManager, "_tilemap", tilemap);
        Player.Set(mapObjectManager, "_objectsParent", maps);
        #endregion

        #region UI
        GameObject uiRoot = NewUI("UISystemMain", null);
        Canvas canvas = uiRoot.AddComponent<Canvas>();
        UISystemMain systemMain = uiRoot.AddComponent<UISystemMain>();
        Player.Set(systemMain, "_uiCanvas", canvas);
        // GetComponent gives null if the loaded view lacks that component, and the null is stored
        // as the reference.
        Player.Set(systemMain, "ui_NetWaiting", LoadView("Prefabs/UI/ui_NetWaiting", uiRoot.transform).GetComponent<UINetWaiting>());
        Player.Set(systemMain, "ui_MessageBox", LoadView("Prefabs/UI/ui_MessageBox", uiRoot.transform).GetComponent<UIMessageBox>());
        Player.Set(systemMain, "ui_MessageTips", LoadView("Prefabs/UI/ui_MessageTips", uiRoot.transform).GetComponent<UIMessageTips>());
        #endregion

        #region 手势
        // Both tap handlers run on each simple tap, the building manager first, because delegates
        // are called in subscription order.
        EasyTouch.On_SimpleTap += buildingObjectManager.OnMapTouch;
        EasyTouch.On_SimpleTap += mapObjectManager.OnGestureTap;
        EasyTouch.On_LongTapStart += buildingObjectManager.OnGestureLongTap;
        EasyTouch.On_LongTapEnd += buildingObjectManager.OnGestureLongTapEnd;
        EasyTouch.On_DragStart += buildingObjectManager.OnGestureDragStart;
        EasyTouch.On_Drag += buildingObjectManager.OnGestureDrag;
        EasyTouch.On_DragEnd += buildingObjectManager.OnGestureDragEnd;
        EasyTouch.On_Pinch += cameraController.Zooming;
        #endregion
    }

    #endregion

    // 新建 UI 对象（RectTransform）
    private static GameObject NewUI(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        // Passing false keeps the new object's local values instead of adjusting them to preserve
        // its world pose.
        go.transform.SetParent(parent, false);
        return go;
    }

    // 实例化视图并挂到父物体下
    private static GameObject LoadView(string path, Transform parent)
    {
        // Resources.Load gives null for a missing path, and Instantiate of null throws, so each
        // path must exist under a Resources folder.
        GameObject view = GameObject.Instantiate(Resources.Load<GameObject>(path));
        // Naming after the last path segment, such as ui_MessageBox, drops the (Clone) suffix that
        // Instantiate adds.
        view.name = System.IO.Path.GetFileName(path);
        view.transform.SetParent(parent, false);
        return view;
    }
}
