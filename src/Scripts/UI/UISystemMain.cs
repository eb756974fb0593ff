/*
 * Builds the main game UI. On start it asks ResourcesManager for each panel prefab and handles
 * each one in its own callback: it instantiates the prefab, keeps the panel component in a
 * read-only property, parents it under this object, resets its RectTransform, orders it among its
 * siblings and hides it or sets its first state. Three overlays (network wait, message box, tips)
 * come from the scene instead, and are ordered and toggled straight away. When HttpMessage reports
 * its data is ready, the handler requests user info, guidance step data and the building shop.
 * Unity's Start, Update and OnDestroy call OnInit, OnRefresh and OnDispose.
 */
using Candy;
using UnityEngine;
using UnityEngine.UI;
using Debug = Candy.Debug;

/// <summary>
/// Fills in the OnInit, OnRefresh and OnDispose hooks of MonoSingleton&lt;UISystemMain&gt;. The
/// class is sealed, so no subclass can change this setup.
/// </summary>
public sealed class UISystemMain : MonoSingleton<UISystemMain>
{
    /// <summary>
    /// These fields are assigned in the Inspector. The three overlays live in the scene and are not
    /// loaded from prefabs, so OnInit can use them at once.
    /// </summary>
    [SerializeField]
    private Canvas _uiCanvas;
    [SerializeField]
    private UINetWaiting ui_NetWaiting;
    [SerializeField]
    private UIMessageBox ui_MessageBox;
    [SerializeField]
    private UIMessageTips ui_MessageTips;

    /// <summary>
    /// Exposes the serialized canvas; nothing in this class reads it.
    /// </summary>
    public Canvas UICanvas { get { return _uiCanvas; } }
    /// <summary>
    /// 建筑图片资源
    /// </summary>
    public UIBuildingIconResources UIBuildingIconResources { get; private set; }
    /// <summary>
    /// 左上角玩家信息面板
    /// </summary>
    public UIMainInfo UIMainInfo { get; private set; }
    /// <summary>
    /// 回收、购买操作
    /// </summary>
    public UIBuildingEdit UIBuildingEdit { get; private set; }
    /// <summary>
    /// 商品面板
    /// </summary>
    public UIShop UIShop { get; private set; }
    /// <summary>
    /// 背包面板
    /// </summary>
    public UIBag UIBag { get; private set; }
    /// <summary>
    /// 回收面板
    /// </summary>
    public UIRecyclePanel UIRecyclePanel { get; private set; }
    /// <summary>
    /// 升级面板
    /// </summary>
    public UIBuildingUpgradePanel UIBuildingUpgradePanel { get; private set; }
    /// <summary>
    /// 建筑信息面板
    /// </summary>
    public UIBuildingInfo UIBuildingInfo { get; private set; }
    /// <summary>
    /// 建筑详情面板
    /// </summary>
    public UIBuildingDetailsPanel UIBuildingDetailsPanel { get; private set; }
    /// <summary>
    /// 等级升级面板
    /// </summary>
    public UILevelUpgradePanel UILevelUpgradePanel { get; private set; }
    /// <summary>
    /// 扩展地皮面板
    /// </summary>
    public UIExtendGroundPanel UIExtendGroundPanel { get; private set; }
    /// <summary>
    /// 新手引导面板
    /// </summary>
    public UINoviceGuidance UINoviceGuidance { get; private set; }
    /// <summary>
    /// 帮助面板
    /// </summary>
    public UIHelpPanel UIHelpPanel { get; private set; }

    /// <summary>
    /// The prefab-loaded panels above stay null until their load callback has run. These overlay
    /// accessors instead return serialized references that exist as soon as the scene is loaded.
    /// </summary>
    public UINetWaiting UINetWaiting { get { return ui_NetWaiting; } }
    /// <summary>
    /// 模态框
    /// </summary>
    public UIMessageBox UIMessageBox { get { return ui_MessageBox; } }
    /// <summary>
    /// 悬浮提示信息
    /// </summary>
    public UIMessageTips UIMessageTips { get { return ui_MessageTips; } }

    /// <summary>
    /// Requests every panel prefab, then sets up the serialized overlays, subscribes to HttpMessage
    /// and asks it for a timestamp. The load callbacks may run after this method returns, so code
    /// that reads a panel property must allow for null until then.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        #region 加载建筑图片资源
        // The callback receives the loaded prefab as o. Each block below repeats this pattern with
        // its own component type, sibling index and first state.
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_BuildingIconResources", (o) =>
        {
            // Instantiate makes a clone of the prefab. Whether the component lookup finds the
            // panel component decides if the clone is wired up.
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                // GetComponent returns null when the clone lacks this component. In that case the
                // property stays null and the whole setup is skipped.
                this.UIBuildingIconResources = obj.GetComponent<UIBuildingIconResources>();
                if (this.UIBuildingIconResources != null)
                {
                    // Instantiate names the clone after the prefab with a "(Clone)" suffix;
                    // copying o.name removes that suffix.
                    this.UIBuildingIconResources.gameObject.name = o.name;
                    // SetParent with no worldPositionStays argument keeps the world transform. The
                    // RectTransform helper calls that follow then adjust position, rotation and
                    // scale under the new parent.
                    this.UIBuildingIconResources.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIBuildingIconResources.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIBuildingIconResources.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIBuildingIconResources.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    // Index 0 makes this the first child, drawn beneath later siblings. The main
                    // info panel also asks for 0, so whichever callback runs second takes slot 0
                    // and pushes the other to 1.
                    this.UIBuildingIconResources.gameObject.GetComponent<RectTransform>().SetSiblingIndex(0);
                }
            }
        });
        #endregion

        #region 加载左上角玩家信息面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_MainInfo", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIMainInfo = obj.GetComponent<UIMainInfo>();
                if (this.UIMainInfo != null)
                {
                    this.UIMainInfo.gameObject.name = o.name;
                    this.UIMainInfo.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIMainInfo.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIMainInfo.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIMainInfo.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UIMainInfo.gameObject.GetComponent<RectTransform>().SetSiblingIndex(0);
                }
            }
        });
        #endregion

        #region 加载商店面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_Shop", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIShop = obj.GetComponent<UIShop>();
                if (this.UIShop != null)
                {
                    this.UIShop.gameObject.name = o.name;
                    this.UIShop.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIShop.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIShop.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIShop.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    // Panels ask for rising indices from 9 to 21 so that later entries draw above
                    // earlier ones. Each call moves only this child and shifts the others, so the
                    // final stacking also depends on the order in which the callbacks run.
                    this.UIShop.gameObject.GetComponent<RectTransform>().SetSiblingIndex(9);
                    // The shop starts hidden. UIShop is already assigned by the time the
                    // SDKRequest_ShowShop coroutine is started on GameManager on the next line.
                    this.UIShop.Show(false);
                    GameManager.Instance.StartInnerCoroutine(GameManager.Instance.SDKRequest_ShowShop());
                }
            }
        });
        #endregion

        #region 加载背包面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_Bag", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIBag = obj.GetComponent<UIBag>();
                if (this.UIBag != null)
                {
                    this.UIBag.gameObject.name = o.name;
                    this.UIBag.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIBag.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIBag.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIBag.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    // No sibling index is set here, so the bag stays where SetParent put it: the
                    // last child at that moment, until index changes by other panels shift it.
                    this.UIBag.Show(false);
                }
            }
        });
        #endregion

        #region 加载回收购买操作
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_BuildingEdit", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIBuildingEdit = obj.GetComponent<UIBuildingEdit>();
                if (this.UIBuildingEdit != null)
                {
                    this.UIBuildingEdit.gameObject.name = o.name;
                    this.UIBuildingEdit.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIBuildingEdit.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIBuildingEdit.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIBuildingEdit.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UIBuildingEdit.gameObject.GetComponent<RectTransform>().SetSiblingIndex(10);
                    // Both edit sub-panels start closed; the recycle panel call also passes true
                    // as its second flag.
                    this.UIBuildingEdit.ShowBuyPanel(false);
                    this.UIBuildingEdit.ShowRecyclePanel(false, true);
                }
            }
        });
        #endregion

        #region 加载回收面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_RecyclePanel", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIRecyclePanel = obj.GetComponent<UIRecyclePanel>();
                if (this.UIRecyclePanel != null)
                {
                    this.UIRecyclePanel.gameObject.name = o.name;
                    this.UIRecyclePanel.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIRecyclePanel.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIRecyclePanel.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIRecyclePanel.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UIRecyclePanel.gameObject.GetComponent<RectTransform>().SetSiblingIndex(11);
                    this.UIRecyclePanel.Show(false);
                }
            }
        });
        #endregion

        #region 加载升级面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_BuildingUpgradePanel", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIBuildingUpgradePanel = obj.GetComponent<UIBuildingUpgradePanel>();
                if (this.UIBuildingUpgradePanel != null)
                {
                    this.UIBuildingUpgradePanel.gameObject.name = o.name;
                    this.UIBuildingUpgradePanel.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIBuildingUpgradePanel.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIBuildingUpgradePanel.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIBuildingUpgradePanel.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UIBuildingUpgradePanel.gameObject.GetComponent<RectTransform>().SetSiblingIndex(12);
                    this.UIBuildingUpgradePanel.Show(false);
                }
            }
        });
        #endregion

        #region 加载建筑信息面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_BuildingInfo", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIBuildingInfo = obj.GetComponent<UIBuildingInfo>();
                if (this.UIBuildingInfo != null)
                {
                    this.UIBuildingInfo.gameObject.name = o.name;
                    this.UIBuildingInfo.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIBuildingInfo.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIBuildingInfo.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIBuildingInfo.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UIBuildingInfo.gameObject.GetComponent<RectTransform>().SetSiblingIndex(13);
                    this.UIBuildingInfo.Show(false);
                }
            }
        });
        #endregion

        #region 加载建筑详情面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_BuildingDetailsPanel", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIBuildingDetailsPanel = obj.GetComponent<UIBuildingDetailsPanel>();
                if (this.UIBuildingDetailsPanel != null)
                {
                    this.UIBuildingDetailsPanel.gameObject.name = o.name;
                    this.UIBuildingDetailsPanel.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIBuildingDetailsPanel.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIBuildingDetailsPanel.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIBuildingDetailsPanel.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UIBuildingDetailsPanel.gameObject.GetComponent<RectTransform>().SetSiblingIndex(14);
                    this.UIBuildingDetailsPanel.Show(false);
                }
            }
        });
        #endregion

        #region 加载等级升级面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_LevelUpgradePanel", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UILevelUpgradePanel = obj.GetComponent<UILevelUpgradePanel>();
                if (this.UILevelUpgradePanel != null)
                {
                    this.UILevelUpgradePanel.gameObject.name = o.name;
                    this.UILevelUpgradePanel.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UILevelUpgradePanel.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UILevelUpgradePanel.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UILevelUpgradePanel.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UILevelUpgradePanel.gameObject.GetComponent<RectTransform>().SetSiblingIndex(15);
                    this.UILevelUpgradePanel.Show(false);
                }
            }
        });
        #endregion

        #region 加载扩展地皮面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_ExtendGroundPanel", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIExtendGroundPanel = obj.GetComponent<UIExtendGroundPanel>();
                if (this.UIExtendGroundPanel != null)
                {
                    this.UIExtendGroundPanel.gameObject.name = o.name;
                    this.UIExtendGroundPanel.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIExtendGroundPanel.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIExtendGroundPanel.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIExtendGroundPanel.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    // This asks for 15, the same index as the level upgrade panel. Whichever of
                    // the two is placed later ends at 15, and the other moves by one place.
                    this.UIExtendGroundPanel.gameObject.GetComponent<RectTransform>().SetSiblingIndex(15);
                    this.UIExtendGroundPanel.Show(false);
                }
            }
        });
        #endregion

        #region 加载新手引导面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_NoviceGuidance", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UINoviceGuidance = obj.GetComponent<UINoviceGuidance>();
                if (this.UINoviceGuidance != null)
                {
                    this.UINoviceGuidance.gameObject.name = o.name;
                    this.UINoviceGuidance.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UINoviceGuidance.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UINoviceGuidance.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UINoviceGuidance.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UINoviceGuidance.gameObject.GetComponent<RectTransform>().SetSiblingIndex(20);
                    // Guidance is not hidden with a bool; it is started at
                    // ENoviceGuidanceStep.Finished.
                    this.UINoviceGuidance.Show(ENoviceGuidanceStep.Finished);
                }
            }
        });
        #endregion

        #region 加载帮助面板
        ResourcesManager.Instance.Loading<GameObject>("Prefabs/UI/ui_HelpPanel", (o) =>
        {
            GameObject obj = GameObject.Instantiate(o);
            if (obj != null)
            {
                this.UIHelpPanel = obj.GetComponent<UIHelpPanel>();
                if (this.UIHelpPanel != null)
                {
                    this.UIHelpPanel.gameObject.name = o.name;
                    this.UIHelpPanel.gameObject.transform.SetParent(this.gameObject.transform);
                    this.UIHelpPanel.gameObject.GetComponent<RectTransform>().ResetAnchoredPosition();
                    this.UIHelpPanel.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    this.UIHelpPanel.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    this.UIHelpPanel.gameObject.GetComponent<RectTransform>().SetSiblingIndex(21);
                    // The help panel starts with its crystals help view hidden.
                    this.UIHelpPanel.ShowCrystalsHelp(false);
                }
            }
        });
        #endregion

        // These calls run right away after the load requests. Indices 98 to 100 ask for places
        // above every panel index, putting the wait overlay, message box and tips on top in that
        // order.
        UINetWaiting.gameObject.GetComponent<RectTransform>().SetSiblingIndex(98);
        // Of the three overlays, only the network-wait overlay is shown at start; the message box
        // and tips begin hidden.
        UINetWaiting.Show(true);

        UIMessageBox.gameObject.GetComponent<RectTransform>().SetSiblingIndex(99);
        UIMessageBox.Show(false);

        UIMessageTips.gameObject.GetComponent<RectTransform>().SetSiblingIndex(100);
        UIMessageTips.Show(false);

        // The listener is attached before the timestamp request, so any OnRefreshDataReadyEvent
        // raised from this point on reaches OnRefreshDataReady.
        AddEventListener();

        // When no HttpMessage instance exists, both this request and the subscription are skipped,
        // and the data-ready handler never runs.
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.GetTimeStamp();
        }
    }

    /// <summary>
    /// Called every frame from Update; it adds nothing to the base behaviour.
    /// </summary>
    public override void OnRefresh()
    {
        base.OnRefresh();
    }

    /// <summary>
    /// Runs from OnDestroy. It unsubscribes first, then clears the loaded panel properties, then
    /// lets the base finish. The serialized overlay fields are left as they are.
    /// </summary>
    public override void OnDispose()
    {
        Debug.Log("释放UISystemMain资源。");
        // Without this, HttpMessage would keep a delegate to this destroyed component and could
        // still call OnRefreshDataReady.
        RemoveEventListener();
        this.UIBuildingIconResources = null;
        this.UIMainInfo = null;
        this.UIBuildingEdit = null;
        this.UIShop = null;
        this.UIRecyclePanel = null;
        this.UIBuildingUpgradePanel = null;
        this.UIBuildingInfo = null;
        this.UIBuildingDetailsPanel = null;
        this.UILevelUpgradePanel = null;
        this.UIExtendGroundPanel = null;
        this.UINoviceGuidance = null;
        this.UIHelpPanel = null;
        base.OnDispose();
    }

    #region Unity
    /// <summary>
    /// Start, not Awake, triggers OnInit, so every Awake in the scene has already run before any
    /// loading begins.
    /// </summary>
    private void Start()
    {
        // In Debug mode a GameManager is created when the scene has none, because the shop load
        // callback uses GameManager.Instance. Both branches then run OnInit.
        if (GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Debug)
        {
            if (FindObjectOfType<GameManager>() == null)
            {
                var go = new GameObject("GameManager");
                go.AddComponent<GameManager>();
                OnInit();
            }
            else
            {
                OnInit();
            }
        }
        else
        {
            // Outside Debug mode no GameManager is created here; OnInit runs directly.
            OnInit();
        }
    }

    private void Update()
    {
        OnRefresh();
    }

    /// <summary>
    /// Destroying this component tears down its UI state through OnDispose.
    /// </summary>
    private void OnDestroy()
    {
        OnDispose();
    }
    #endregion

    #region 事件
    /// <summary>
    /// No subscription is made if HttpMessage has not been created yet, and nothing here tries
    /// again later.
    /// </summary>
    private void AddEventListener()
    {
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshDataReadyEvent += OnRefreshDataReady;
        }
    }

    /// <summary>
    /// Mirrors AddEventListener. Removing a handler that was never added has no effect on a C#
    /// event.
    /// </summary>
    private void RemoveEventListener()
    {
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshDataReadyEvent -= OnRefreshDataReady;
        }
    }

    /// <summary>
    /// Runs each time HttpMessage raises OnRefreshDataReadyEvent. It only sends the follow-up
    /// requests; nothing here waits for or reads their results.
    /// </summary>
    private void OnRefreshDataReady()
    {
        // Candy's Debug.Log takes a colour argument; this line logs the user id and the
        // environment mode.
        Debug.Log("数据准备完毕！ UISystemMain userid=" + CommData.UserID + " environment:" +
            GlobalDefine.MODE_ENVIRONMENT, Color.red);
        // The three requests are sent back to back without waiting, so nothing here depends on the
        // order in which they complete.
        Singleton<HttpMessage>.Instance.GetUserInfo();
        Singleton<HttpMessage>.Instance.GetNewStepInfo();
        Singleton<HttpMessage>.Instance.GetBuildShop();
    }
    #endregion
}
