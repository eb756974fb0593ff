/*
 * Fills the building details panel for the building currently picked in BuildingObjectManager,
 * using the server detail in CommData.CurrentBuildDetail. Show first hides all three content
 * sections and the level label. Then, when opening and the detail's mark matches the picked
 * building, it plays a pop sound, sets the name and icon, and enables the one section that fits
 * the building's class. The sections are decoration, house or community, and base camp with its
 * crystal output. Closing restores the picked building's own info display; for community buildings
 * this also reopens the building info panel and hides the shopping button.
 */
using Candy;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建筑详情UI
/// </summary>
public class UIBuildingDetailsPanel : UIBase
{
    [SerializeField]
    private Text txt_Name;                  //建筑名字

    [SerializeField]
    private Text txt_Level;             //建筑等级

    [SerializeField]
    private Image img_Icon;                  //建筑图标

    [SerializeField]
    private GameObject ui_Item1;            //装饰类
    [SerializeField]
    private Text txt_Item1_Describe;       //介绍 

    [SerializeField]
    private GameObject ui_Item2;            //房屋类
    [SerializeField]
    private Text txt_Item2_Describe;        //介绍
    [SerializeField]
    private Text txt_Item2_Population;      //人口数量

    [SerializeField]
    private GameObject ui_Item3;            //公共设施类
    [SerializeField]
    private Text txt_Item3_Describe;        //介绍
    [SerializeField]
    private Text txt_Item3_Crystals;        //产出魔晶
    [SerializeField]
    private Text txt_Item3_Population;      //人口数量

    /// <summary>
    /// Format for the level label; a level of 3 gives "LV3".
    /// </summary>
    const string STRING_LEVEL = "LV{0}";

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        // Everything is hidden up front so that a previous building's section never stays visible
        // when the panel is reused or the details don't match.
        ui_Item1.SetActive(false);
        ui_Item2.SetActive(false);
        ui_Item3.SetActive(false);
        txt_Level.gameObject.SetActive(false);
        BuildDetail buildDetail = CommData.CurrentBuildDetail;
        var curBuildInfo = MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding;
        if (isShow && buildDetail != null && curBuildInfo != null)
        {
            // Compares the detail's mark with the enum name of the picked building's Mark. If they
            // differ, the detail belongs to another building and the panel opens with every
            // section hidden.
            if (buildDetail.mark == curBuildInfo.Mark.ToString())
            {
                //播放音效
                if (Candy.Singleton<ResourcesManager>.Instance != null && Candy.Singleton<AudioManager>.Instance != null)
                    Candy.Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", o =>
                    {
                        Candy.Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });

                //名字
                txt_Name.text = curBuildInfo.Name;
                //图标
                if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources != null)
                {
                    // Decorations always use the level-1 icon; other buildings use the level
                    // reported by the detail.
                    int level = 0;
                    if (curBuildInfo is BuildingDecorateObject)
                    {
                        level = 1;
                    }
                    else
                    {
                        level = buildDetail.level;
                    }
                    img_Icon.sprite = MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources.GetIconByMarkLevel(curBuildInfo.Mark, level);
                }

                // The checks run in this order and the first matching class wins; only base camps
                // show the crystal output, in section 3.
                if (curBuildInfo is BuildingBaseCampObject)
                {
                    BuildingBaseCampObject buildingObject = curBuildInfo as BuildingBaseCampObject;

                    txt_Level.text = string.Format(STRING_LEVEL, buildingObject.Level);
                    txt_Item3_Describe.text = buildingObject.Describe;
                    txt_Item3_Crystals.text = buildDetail.produce_magic_stone;
                    txt_Item3_Population.text = buildDetail.people_num;
                    txt_Level.gameObject.SetActive(true);
                    ui_Item3.SetActive(true);
                }
                else if (curBuildInfo is BuildingCommunityObject)
                {
                    // Community buildings share the house layout in section 2, showing description
                    // and population, with the level taken from the object rather than the detail.
                    BuildingCommunityObject buildingObject = curBuildInfo as BuildingCommunityObject;

                    txt_Level.text = string.Format(STRING_LEVEL, buildingObject.Level);
                    txt_Item2_Describe.text = buildingObject.Describe;
                    txt_Item2_Population.text = buildDetail.people_num;
                    txt_Level.gameObject.SetActive(true);
                    ui_Item2.SetActive(true);
                }
                else if (curBuildInfo is BuildingHouseObject)
                {
                    BuildingHouseObject buildingObject = curBuildInfo as BuildingHouseObject;

                    txt_Level.text = string.Format(STRING_LEVEL, buildingObject.Level);
                    txt_Item2_Describe.text = buildingObject.Describe;
                    txt_Item2_Population.text = buildDetail.people_num;
                    txt_Level.gameObject.SetActive(true);
                    ui_Item2.SetActive(true);
                }
                else if (curBuildInfo is BuildingDecorateObject)
                {
                    // Decorations have no level or population, only the object's own description.
                    txt_Item1_Describe.text = curBuildInfo.Describe;
                    txt_Level.gameObject.SetActive(false);
                    ui_Item1.SetActive(true);
                }
            }
        }

        gameObject.SetActive(isShow);
    }

    public void OnButtonClick_Close()
    {
        // The panel is hidden first; the picked building and the detail are then read again to
        // restore its in-world info.
        Show(false);

        BuildDetail buildDetail = CommData.CurrentBuildDetail;
        var curBuildInfo = MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding;
        if (buildDetail != null && curBuildInfo != null)
        {
            // Community buildings turn their info UI on and bring back the building info panel,
            // while houses turn theirs off; other classes are left as they are.
            if (curBuildInfo is BuildingCommunityObject)
            {
                (curBuildInfo as BuildingCommunityObject).ShowInfoUI(true);

                if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingInfo != null)
                {
                    MonoSingleton<UISystemMain>.Instance.UIBuildingInfo.Show(true);
                }

                if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIMainInfo != null)
                {
                    MonoSingleton<UISystemMain>.Instance.UIMainInfo.ShowShoppingButton(false);
                }
            }
            else if (curBuildInfo is BuildingHouseObject)
            {
                (curBuildInfo as BuildingHouseObject).ShowInfoUI(false);
            }
        }
    }
}
