/*
 * Drives the main player-info panel: the experience bar and level, population, crystals, the bag
 * red dot, the shop button with its discount badge, and buttons that open help, shop or bag, or
 * quit. Start subscribes to HttpMessage's player-refresh event and OnDestroy removes it. Each
 * refresh rereads CommData.UserInfo into the texts and the bar. The position properties turn
 * anchor transforms seen by the UI camera into points on the canvas plane as seen by the main
 * camera. Touch gesture handlers show a help panel while pressed and hide it on release.
 */
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using Candy;
using Debug = Candy.Debug;

/// <summary>
/// UI界面系统：玩家主要信息UI
/// </summary>
public class UIMainInfo : UIBase
{
    #region Unity Inspector

    [SerializeField]
    private Image img_Experience; //UI经验条
    /// <summary>
    /// ExperiencePosition reads this through UICamera.WorldToScreenPoint, so its position must be
    /// meaningful to the UI camera, not the main camera.
    /// </summary>
    [SerializeField]
    private Transform tf_Experience; //UI经验条位置，注意使用的是世界坐标
    [SerializeField]
    private Text txt_ExperienceLevel; //UI经验等级
    [SerializeField]
    private Text txt_ExperienceCurrentNumber; //UI经验当前数值
    [SerializeField]
    private Text txt_ExperienceTotalNumber; //UI经验总值

    [SerializeField]
    private Transform tf_Population; //UI玩家人口位置，注意使用的是世界坐标
    [SerializeField]
    private Text txt_PopulationNumber; //UI玩家人口数值

    [SerializeField]
    private Transform tf_Crystals; //UI水晶位置，注意使用的是世界坐标
    [SerializeField]
    private Text txt_CrystalsNumber; //UI水晶数值

    [SerializeField]
    private Button btn_Friends; //UI好友按钮
    [SerializeField]
    private Button btn_SelectMap; //UI选择地图按钮
    [SerializeField]
    private Button btn_Shopping; //UI商城按钮

    [SerializeField]
    private Image img_ShoppingDiscountNew; //UI商城按钮打折按钮图标
    [SerializeField]
    private GameObject img_BagRemind; //UI背包按钮红点显示

    [SerializeField]
    private Text txt_DebugInfo; //调试信息

    //经验条，世界坐标
    public Vector3 ExperiencePosition
    {
        get
        {
            Vector3 worldPosition = Vector3.zero;
            // All five references are checked before any is used. If any is null the getter
            // returns Vector3.zero, which a caller cannot tell apart from a real point at the
            // origin.
            if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UICanvas != null && MonoSingleton<CameraController>.Instance != null && MonoSingleton<CameraController>.Instance.UICamera != null && MonoSingleton<CameraController>.Instance.MainCamera != null)
            {
                RectTransform parent = MonoSingleton<UISystemMain>.Instance.UICanvas.gameObject.GetComponent<RectTransform>();
                // This is a two-step conversion. The anchor is projected to screen pixels with the
                // UI camera, then that pixel is cast onto the canvas rectangle's plane with the
                // main camera, so the result lies in the main camera's world space.
                Vector3 screenPosition = MonoSingleton<CameraController>.Instance.UICamera.WorldToScreenPoint(tf_Experience.position);
                RectTransformUtility.ScreenPointToWorldPointInRectangle(parent, screenPosition, MonoSingleton<CameraController>.Instance.MainCamera, out worldPosition);
            }
            return worldPosition;
        }
    }

    //玩家人口，世界坐标
    public Vector3 PopulationPosition
    {
        get
        {
            Vector3 worldPosition = Vector3.zero;
            // This uses the same guard and the same UI-camera-to-main-camera conversion as
            // ExperiencePosition, applied to the population anchor.
            if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UICanvas != null && MonoSingleton<CameraController>.Instance != null && MonoSingleton<CameraController>.Instance.UICamera != null && MonoSingleton<CameraController>.Instance.MainCamera != null)
            {
                RectTransform parent = MonoSingleton<UISystemMain>.Instance.UICanvas.gameObject.GetComponent<RectTransform>();
                Vector3 screenPosition = MonoSingleton<CameraController>.Instance.UICamera.WorldToScreenPoint(tf_Population.position);
                RectTransformUtility.ScreenPointToWorldPointInRectangle(parent, screenPosition, MonoSingleton<CameraController>.Instance.MainCamera, out worldPosition);
            }
            return worldPosition;
        }
    }

    //水晶，世界坐标，经过UI相机换算
    public Vector3 CrystalsPosition
    {
        get
        {
            Vector3 worldPosition = Vector3.zero;
            // This uses the same guard and conversion as ExperiencePosition, applied to the
            // crystals anchor.
            if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UICanvas != null && MonoSingleton<CameraController>.Instance != null && MonoSingleton<CameraController>.Instance.UICamera != null && MonoSingleton<CameraController>.Instance.MainCamera != null)
            {
                RectTransform parent = MonoSingleton<UISystemMain>.Instance.UICanvas.gameObject.GetComponent<RectTransform>();
                Vector3 screenPosition = MonoSingleton<CameraController>.Instance.UICamera.WorldToScreenPoint(tf_Crystals.position);
                RectTransformUtility.ScreenPointToWorldPointInRectangle(parent, screenPosition, MonoSingleton<CameraController>.Instance.MainCamera, out worldPosition);
            }
            return worldPosition;
        }
    }

    //水晶，世界坐标，不经过换算
    public Vector3 CrystalsPositionNoSwitch
    {
        get
        {
            Vector3 worldPosition = Vector3.zero;
            // It checks the same references as the converted variants but returns the anchor's raw
            // world position, so the value stays in the UI camera's space.
            if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UICanvas != null && MonoSingleton<CameraController>.Instance != null && MonoSingleton<CameraController>.Instance.UICamera != null && MonoSingleton<CameraController>.Instance.MainCamera != null)
            {
                worldPosition = tf_Crystals.position;
            }
            return worldPosition;
        }
    }

    #endregion

    #region Init

    private void Start()
    {
        // The friends and map buttons are hidden at start; their click handlers only log.
        btn_Friends.gameObject.SetActive(false);
        btn_SelectMap.gameObject.SetActive(false);

        // Subscribing here and unsubscribing in OnDestroy keeps the pair balanced. If
        // HttpMessage.Instance is null at Start, this panel never receives refresh events.
        AddEventListener();
    }

    void OnDestroy()
    {
        RemoveEventListener();
    }

    private void AddEventListener()
    {
        // The HttpMessage singleton may not exist yet, or may already be gone during teardown, so
        // both add and remove are guarded.
        if (HttpMessage.Instance != null)
        {
            HttpMessage.Instance.OnRefreshPlayerInfoEvent += OnRefreshPlayerInfo;
        }
    }

    private void RemoveEventListener()
    {
        if (HttpMessage.Instance != null)
        {
            HttpMessage.Instance.OnRefreshPlayerInfoEvent -= OnRefreshPlayerInfo;
        }
    }

    #endregion

    #region UI Event

    /// <summary>
    /// UI界面点击按钮：水晶帮助
    /// </summary>
    public void OnButtonClick_CrystalsHelp()
    {
        Debug.Log("打开水晶帮助面板！");

        if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIHelpPanel != null)
        {
            MonoSingleton<UISystemMain>.Instance.UIHelpPanel.ShowCrystalsHelp(true);
        }
    }

    /// <summary>
    /// UI界面点击按钮：退出
    /// </summary>
    public void OnButtonClick_Quit()
    {
        Debug.Log("退出游戏！");

        // Quitting is delegated: the coroutine returned by SDKRequest_QuitUnity is started through
        // GameManager rather than on this panel.
        MonoSingleton<GameManager>.Instance.StartInnerCoroutine(MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
    }

    /// <summary>
    /// UI界面点击按钮：好友
    /// </summary>
    public void OnButtonClick_Friends()
    {
        Debug.Log("打开好友列表！");
    }

    /// <summary>
    /// UI界面点击按钮：选择地图
    /// </summary>
    public void OnButtonClick_SelectMap()
    {
        Debug.Log("打开选择地图！");
    }

    /// <summary>
    /// UI界面点击按钮：商城
    /// </summary>
    public void OnButtonClick_Shopping()
    {
        Debug.Log("打开商店购买！");

        //关闭当前选中建筑的信息面板
        if (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding != null)
        {
            // Only house and decorate buildings have their info UI closed; a picked building of
            // any other type keeps its panel.
            if (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding is BuildingHouseObject)
            {
                (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding as BuildingHouseObject).ShowInfoUI(false);
            }
            else if (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding is BuildingDecorateObject)
            {
                (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding as BuildingDecorateObject).ShowInfoUI(false);
            }
        }

        // The whole block is skipped if HttpMessage, the UI system or its shop panel is missing.
        // Otherwise the shop data request is sent before the panel is shown.
        if (HttpMessage.Instance != null && MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIShop != null)
        {
            //新的商店
            HttpMessage.Instance.GetBuildShop();

            MonoSingleton<UISystemMain>.Instance.UIShop.Show(true);
        }
    }

    /// <summary>
    /// UI界面点击按钮：背包
    /// </summary>
    public void OnButtonClick_Knapsack()
    {
        Debug.Log("打开背包！");

        //关闭当前选中建筑的信息面板
        if (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding != null)
        {
            if (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding is BuildingHouseObject)
            {
                (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding as BuildingHouseObject).ShowInfoUI(false);
            }
            else if (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding is BuildingDecorateObject)
            {
                (MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding as BuildingDecorateObject).ShowInfoUI(false);
            }
        }

        // Bag data is requested on every opening, then the bag panel is shown.
        if (HttpMessage.Instance != null && MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIShop != null)
        {
            //每次点开背包都请求数据
            HttpMessage.Instance.GetMyBagData();

            MonoSingleton<UISystemMain>.Instance.UIBag.Show(true);
        }
    }

    #endregion

    #region Logic Function

    /// <summary>
    /// 设置玩家经验信息
    /// </summary>
    public void SetPlayerInfo()
    {
        if (CommData.UserInfo != null)
        {
            // A magic_exp_need of zero would make the fill ratio a division by zero, so the bar
            // and both numbers show 0 instead. Example: with now 30 and need 120, the texts show
            // "30" and "120" and fillAmount is 0.25.
            if (CommData.UserInfo.magic_exp_need != 0)
            {
                float expNow = CommData.UserInfo.magic_exp_now;
                float expNeed = CommData.UserInfo.magic_exp_need;
                txt_ExperienceCurrentNumber.text = expNow.ToString();
                txt_ExperienceTotalNumber.text = expNeed.ToString();
                // Unity's Image clamps fillAmount to 0..1, so expNow above expNeed shows a full
                // bar while the texts still show the raw numbers.
                img_Experience.fillAmount = expNow / expNeed;
            }
            else
            {
                txt_ExperienceCurrentNumber.text = "0";
                txt_ExperienceTotalNumber.text = "0";
                img_Experience.fillAmount = 0;
            }

            // The level is written whichever branch ran above.
            txt_ExperienceLevel.text = CommData.UserInfo.magic_level.ToString();
        }
    }

    /// <summary>
    /// 设置玩家人口
    /// </summary>
    public void SetPopulation()
    {
        if (CommData.UserInfo != null)
        {
            // people_num is assigned to the text directly, with no ToString as the other counters
            // use.
            txt_PopulationNumber.text = CommData.UserInfo.people_num;
        }
    }

    /// <summary>
    /// 设置玩家水晶
    /// </summary>
    public void SetCrystals()
    {
        if (CommData.UserInfo != null)
        {
            txt_CrystalsNumber.text = CommData.UserInfo.magic_stone_available.ToString();
        }
    }

    /// <summary>
    /// 设置背包提醒
    /// </summary>
    public void SetBagRemind()
    {
        if (CommData.UserInfo != null)
        {
            // The red dot shows only when bag_remind equals 1; any other value hides it.
            img_BagRemind.SetActive(CommData.UserInfo.bag_remind == 1);
        }
    }

    /// <summary>
    /// 显示商城按钮
    /// </summary>
    public void ShowShoppingButton(bool isShow)
    {
        //在刚开始没有新手引导数据时，进游戏立即退出时，“CommData.UserNewStepInfo.new_step_2”的值为初值0
        //剧情完成并且退回到外星球时显示商店
        if (CommData.UserNewStepInfo == null || (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 == (int)ENoviceGuidanceStep.Finished))
        {
            // isShow is honoured only when there is no guide info or step 2 is Finished. For steps
            // strictly between Unfinished and Finished the button is forced hidden. Any other
            // value, such as Unfinished itself, leaves the button's current state untouched.
            btn_Shopping.gameObject.SetActive(isShow);
        }
        else if (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 > (int)ENoviceGuidanceStep.Unfinished && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            btn_Shopping.gameObject.SetActive(false);
        }

        // The discount badge is refreshed on every call, whichever branch ran, even while the shop
        // button is hidden.
        OnRefreshShop();
    }

    public void OnRefreshShop()
    {
        // Badge visibility simply mirrors CommData.ShopIsActivity, so this can also be called on
        // its own to resync the badge.
        img_ShoppingDiscountNew.gameObject.SetActive(CommData.ShopIsActivity);
    }

    #endregion

    #region Http Event

    /// <summary>
    /// EVENT：Http请求通信——SendGetPlayerData请求（从Server端检索到玩家数据）时触发刷新玩家数据
    /// </summary>
    void OnRefreshPlayerInfo()
    {
        Debug.Log("此时应该刷新用户信息！", Color.red);

        // Each of the four setters checks UserInfo for null itself, so a refresh with no user data
        // leaves the panel as it was.
        SetPlayerInfo();
        SetPopulation();
        SetCrystals();
        SetBagRemind();

        //特殊提示
        if (GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Debug || GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Preannouncement)
        {
            // Debug and Preannouncement both show the same label; Release hides it; any other mode
            // leaves it as it was.
            txt_DebugInfo.text = "当前模式：调试模式";
            txt_DebugInfo.gameObject.SetActive(true);
        }
        else if (GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Release)
        {
            txt_DebugInfo.gameObject.SetActive(false);
        }
    }

    #endregion

    #region GestureEvent

    public void OnGestureTouchDown(Gesture gesture)
    {
        // This is paired with OnGestureTouchUp, so the experience help is visible only while the
        // touch is held. UISystemMain and its help panel are not null-checked here.
        MonoSingleton<UISystemMain>.Instance.UIHelpPanel.ShowExperienceHelp(true);
    }

    public void OnGestureTouchUp(Gesture gesture)
    {
        MonoSingleton<UISystemMain>.Instance.UIHelpPanel.ShowExperienceHelp(false);
    }

    public void OnGestureTouchDownInPop(Gesture gesture)
    {
        // This is paired with OnGestureTouchUpInPop, so the population help is visible only while
        // the touch is held.
        MonoSingleton<UISystemMain>.Instance.UIHelpPanel.ShowPopulationHelp(true);
    }

    public void OnGestureTouchUpInPop(Gesture gesture)
    {
        MonoSingleton<UISystemMain>.Instance.UIHelpPanel.ShowPopulationHelp(false);
    }

    #endregion
}
