/*
 * Runs the confirmation panel for selling the building that is currently being edited. Showing the
 * panel plays a pop sound and subscribes to the sale-details refresh event on HttpMessage. Hiding
 * it unsubscribes, so the icon and texts are only filled while the panel is visible. Pressing sell
 * sends the sale request and starts the crystal flying animation, and the panel stays open until
 * the animation end callback hides it. Closing hands control back to the building edit UI and
 * hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Candy;

/// <summary>
/// 功能描述：建造回收UI系统
/// </summary>
public class UIRecyclePanel : UIBase
{
    /// <summary>
    /// 建筑物覆盖Image
    /// </summary>
    [SerializeField]
    private Image img_Icon;
    /// <summary>
    /// 回收建筑物标题Text
    /// </summary>
    [SerializeField]
    private Text txt_Title;
    /// <summary>
    /// 回收建筑物内容Text
    /// </summary>
    [SerializeField]
    private Text txt_Content;
    /// <summary>
    /// 回收建筑物水晶数Text
    /// </summary>
    [SerializeField]
    private Text txt_Crystals;

    /// <summary>
    /// 水晶飞入动画管理对象
    /// </summary>
    [SerializeField]
    private ANIShuiJingFlying ani_ShuiJingFlying;

    /// <summary>
    /// 标题文本字符串
    /// </summary>
    private const string STRING_TITLE = "出售{0}";
    /// <summary>
    /// 回收建筑物内容文本字符串
    /// </summary>
    private const string STRING_CONTENT = "确定要卖掉{0}吗？";

    /// <summary>
    /// 显示/隐藏该GameObject
    /// </summary>
    /// <param name="isShow">是否显示</param>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        this.gameObject.SetActive(isShow);

        // Each show adds one handler and each hide removes one, so show and hide calls need to
        // alternate to keep exactly one subscription.
        if (isShow)
        {
            // The clip is loaded through a callback and played when the load finishes; the sound
            // is skipped if either manager is missing.
            if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
            {
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>(
                    "Audio/GameSounds/sou_PopUIPanel",
                    (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1);
                    });
            }

            if (Singleton<HttpMessage>.Instance != null)
            {
                Singleton<HttpMessage>.Instance.OnRefreshSaleBuildingDetailsCompleteEvent += OnRefreshSaleBuildingDetailsCompleteEvent;
            }
        }
        else
        {
            if (Singleton<HttpMessage>.Instance != null)
            {
                Singleton<HttpMessage>.Instance.OnRefreshSaleBuildingDetailsCompleteEvent -= OnRefreshSaleBuildingDetailsCompleteEvent;
            }
        }
    }

    /// <summary>
    /// 回收UI取消按钮点击事件
    /// </summary>
    public void OnButtonClick_Close()
    {
        if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingEdit != null)
        {
            // Returns to the building edit UI's recycle panel before this panel hides itself.
            MonoSingleton<UISystemMain>.Instance.UIBuildingEdit.ShowRecyclePanel(true, true);
        }

        Show(false);
    }

    /// <summary>
    /// 回收UI确认按钮点击事件
    /// P.S.这里不关闭回收UI，因为动画完成后才隐藏以实现水晶飞入动画。
    /// </summary>
    public void OnButtonClick_Sell()
    {
        // The sale request goes out only when there is a current edit building and HttpMessage
        // exists; the animation below plays in every case.
        if (MonoSingleton<BuildingObjectManager>.Instance != null 
        && MonoSingleton<BuildingObjectManager>.Instance.CurrentEditBuilding != null
        && Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.SaleBuild(MonoSingleton<BuildingObjectManager>.Instance.CurrentEditBuilding.UserBuildID);
        }

        // 播放水晶飞入动画
        ani_ShuiJingFlying.gameObject.SetActive(true);
        // The animation flies toward the crystals position of the main info UI; the panel is
        // hidden in OnAnimationEnd_ShuiJing, not here.
        ani_ShuiJingFlying.Play(MonoSingleton<UISystemMain>.Instance.UIMainInfo.CrystalsPositionNoSwitch);
    }

    /// <summary>
    /// 水晶动画完成事件
    /// </summary>
    public void OnAnimationEnd_ShuiJing()
    {
        // Hiding first also removes the refresh-event subscription, then the animation object is
        // turned off for the next sale.
        Show(false);
        ani_ShuiJingFlying.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新建筑物售卖完成回调
    /// </summary>
    private void OnRefreshSaleBuildingDetailsCompleteEvent()
    {
        // The details come from shared data and are applied only when their mark string equals the
        // current edit building's Mark.ToString(), so details for any other building are ignored.
        BuildDetail buildDetail = CommData.CurrentBuildDetail;
        if (buildDetail != null && MonoSingleton<BuildingObjectManager>.Instance != null)
        {
            BuildingObjectBase objectBuilding = MonoSingleton<BuildingObjectManager>.Instance.CurrentEditBuilding;
            if (buildDetail != null && objectBuilding != null)
            {
                if (buildDetail.mark == objectBuilding.Mark.ToString())
                {
                    // The label depends on the runtime class; any other building type leaves it
                    // empty, so the title shows only the fixed text around the placeholder.
                    string type = string.Empty;
                    if (objectBuilding is BuildingCommunityObject)
                    {
                        type = "社区";
                    }
                    else if (objectBuilding is BuildingHouseObject)
                    {
                        type = "房屋";
                    }
                    else if (objectBuilding is BuildingDecorateObject)
                    {
                        type = "装饰";
                    }

                    if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources != null)
                    {
                        // Decorations always use the level 1 icon; communities and houses use the
                        // level from the sale details.
                        int level = 0;
                        if (objectBuilding is BuildingDecorateObject)
                        {
                            level = 1;
                        }
                        else
                        {
                            level = buildDetail.level;
                        }
                        img_Icon.sprite = MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources.GetIconByMarkLevel(
                            objectBuilding.Mark, 
                            level);
                    }
                    txt_Title.text = string.Format(STRING_TITLE, type);
                    txt_Content.text = string.Format(STRING_CONTENT, objectBuilding.Name);
                    // The crystal count from the sale details is formatted through
                    // ParsePositiveNegativeString.
                    txt_Crystals.text = IntExtensions.ParsePositiveNegativeString(buildDetail.sell_stone_num);
                }
            }
        }
    }
}
