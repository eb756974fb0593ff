/*
 * Builds the building-upgrade popup from CommData.CurrentBuildDetail and turns the upgrade click
 * into a server request. Show fills in the name, level range, experience, population and crystal
 * cost. It picks the button sprites and the cost colour from can_upgrade, and loads the icons for
 * the current and next level. The upgrade handler hides the panel and the picked building's info
 * UI. It then either shows a tip saying why the upgrade cannot happen, or sends UpgradeBuild,
 * clears the picked building and deducts the cost locally. The close handler hides the panel and
 * restores the picked building's info UI, and both handlers read
 * BuildingObjectManager.Instance.CurrentPickedBuilding, so a building must be picked before the
 * panel opens.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 建筑升级界面
/// </summary>
public class UIBuildingUpgradePanel : UIBase
{
    [SerializeField]
    private Text txt_Name = null;
    [SerializeField]
    private Text txt_Level = null;
    [SerializeField]
    private Image img_PreIcon = null;
    [SerializeField]
    private Image img_NextIcon = null;
    [SerializeField]
    private Text txt_Experience = null;
    [SerializeField]
    private Text txt_Population = null;
    [SerializeField]
    private Button btn_Upgrade = null;
    [SerializeField]
    private Text txt_Crystals = null;


    private const string STRING_TITLE_NAME = "{0}";
    /// <summary>
    /// Example: level 3 with next_level 4 gives "LV3 - LV4".
    /// </summary>
    private const string STRING_TITLE_LEVEL = "LV{0} - LV{1}";

	/// <summary>
	/// 显示界面
	/// </summary>
	/// <param name="isShow"></param>
	public override void Show(bool isShow)
    {
        base.Show(isShow);

        // Show(false) does not reset CommData, so the click handlers can still read this detail
        // after they hide the panel.
        BuildDetail buildDetail = CommData.CurrentBuildDetail;

        // Show(true) with no current detail falls into the else branch, so the panel is cleared
        // and hidden rather than shown empty.
        if (isShow && buildDetail != null)
        {
            //  打开UI打开特效
            if (ResourcesManager.Instance != null && AudioManager.Instance != null)
            {
                // The pop sound is played from the load callback, and only when both managers
                // exist.
                ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", (AudioClip o) =>
                {
                    AudioManager.Instance.PlayMultipleSound(o, false, 1);
                });
            }

            txt_Name.text = string.Format(STRING_TITLE_NAME, buildDetail.name);
            txt_Level.text = string.Format(STRING_TITLE_LEVEL, buildDetail.level, buildDetail.next_level);
            txt_Experience.text = IntExtensions.ParsePositiveNegativeString(buildDetail.upgrade_xp_get);
            txt_Population.text = IntExtensions.ParsePositiveNegativeString(buildDetail.upgrade_people_get);


            // The sprites come from a UIResourceDictionary on the button's own object, looked up
            // by key.
            UIResourceDictionary resourceDictionary = btn_Upgrade.gameObject.GetComponent<UIResourceDictionary>();
            //  开始升级按钮可点击
            if (buildDetail.can_upgrade == 1)
            {
                // An upgradeable building gets the normal confirm sprite for idle and highlight,
                // plus separate pressed and disabled sprites, and the crystal cost is white.
                btn_Upgrade.gameObject.GetComponent<Image>().sprite = resourceDictionary.Resources["spr_UpgradeConfirmNormal"] as Sprite;
                SpriteState spriteState = new SpriteState();
                spriteState.highlightedSprite = resourceDictionary.Resources["spr_UpgradeConfirmNormal"] as Sprite;
                spriteState.pressedSprite = resourceDictionary.Resources["spr_UpgradeConfirmPress"] as Sprite;
                spriteState.disabledSprite = resourceDictionary.Resources["spr_UpgradeConfirmDisable"] as Sprite;
                btn_Upgrade.spriteState = spriteState;

                txt_Crystals.color = Color.white;
            }
            else
            {
                // Otherwise every sprite state uses the disabled sprite and the cost turns red,
                // but interactable is not changed, so the click still reaches
                // OnButtonClick_Upgrade, which explains the refusal.
                btn_Upgrade.gameObject.GetComponent<Image>().sprite = resourceDictionary.Resources["spr_UpgradeConfirmDisable"] as Sprite;
                SpriteState spriteState = new SpriteState();
                spriteState.highlightedSprite = resourceDictionary.Resources["spr_UpgradeConfirmDisable"] as Sprite;
                spriteState.pressedSprite = resourceDictionary.Resources["spr_UpgradeConfirmDisable"] as Sprite;
                spriteState.disabledSprite = resourceDictionary.Resources["spr_UpgradeConfirmDisable"] as Sprite;
                btn_Upgrade.spriteState = spriteState;

                txt_Crystals.color = Color.red;
            }

            // The cost is negated before formatting, e.g. a cost of 30 is passed as -30, while the
            // experience and population gains are passed as they are.
            txt_Crystals.text = IntExtensions.ParsePositiveNegativeString(-buildDetail.upgrade_magic_stone_cost);

            if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingIconResources != null)
            {
                // Enum.Parse throws if mark names no EBuildings member; the same mark gives the
                // icon for both the current and the next level.
                img_PreIcon.sprite = UISystemMain.Instance.UIBuildingIconResources.GetIconByMarkLevel((EBuildings)System.Enum.Parse(typeof(EBuildings), buildDetail.mark), buildDetail.level);
                img_NextIcon.sprite = UISystemMain.Instance.UIBuildingIconResources.GetIconByMarkLevel((EBuildings)System.Enum.Parse(typeof(EBuildings), buildDetail.mark), buildDetail.next_level);
            }

            gameObject.SetActive(true);
        }
        else
        {
            // Hiding blanks every text but leaves the icons and button sprites as they were; the
            // next Show(true) overwrites them.
            txt_Name.text = string.Empty;
            txt_Level.text = string.Empty;
            txt_Experience.text = string.Empty;
            txt_Population.text = string.Empty;
            txt_Crystals.text = string.Empty;

            gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnButtonClick_Close()
    {
        // Hiding first blanks the texts; CommData still holds the detail, which here only decides
        // whether anything is restored.
        Show(false);

        BuildDetail buildDetail = CommData.CurrentBuildDetail;

        BuildingObjectBase buildingObjectBase = BuildingObjectManager.Instance.CurrentPickedBuilding;

        if (buildDetail != null && buildingObjectBase != null)
        {
            // A community building gets its own info UI and the building info panel back, with the
            // shopping button hidden; a house building instead has its info UI hidden.
            if (buildingObjectBase is BuildingCommunityObject)
            {
                BuildingCommunityObject buildingObject = buildingObjectBase as BuildingCommunityObject;
                buildingObject.ShowInfoUI(true);

                if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingInfo != null)
                {
                    UISystemMain.Instance.UIBuildingInfo.Show(true);
                }

                if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
                {
                    UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
                }
            }
            else if (buildingObjectBase is BuildingHouseObject)
            {
                BuildingHouseObject buildingObject = buildingObjectBase as BuildingHouseObject;
                buildingObject.ShowInfoUI(false);
            }
        }
    }




    /// <summary>
    /// 点击升级按钮
    /// </summary>
    public void OnButtonClick_Upgrade()
    {
        // Hides the panel before branching; both the refusal path and the upgrade path read
        // CommData afterwards.
        Show(false);

        if (BuildingObjectManager.Instance != null && BuildingObjectManager.Instance.CurrentPickedBuilding != null)
        {
            if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingCommunityObject)
            {
                BuildingCommunityObject buildingObject = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingCommunityObject;
                if (buildingObject != null && HttpMessage.Instance != null)
                {
                    // The picked object's info UI is hidden only when HttpMessage.Instance exists.
                    buildingObject.ShowInfoUI(false);
                }
            }
            else if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingHouseObject)
            {
                BuildingHouseObject buildingObject = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingHouseObject;
                if (buildingObject != null && HttpMessage.Instance != null)
                {
                    buildingObject.ShowInfoUI(false);
                }
            }

            //  建筑升级花费不满足条件
            if (CommData.CurrentBuildDetail.can_upgrade == 0)
            {
                //  消耗水晶数超过当前持有水晶数
                if (CommData.CurrentBuildDetail.upgrade_magic_stone_cost > CommData.UserInfo.magic_stone_available)
                {
                    // Not enough crystals: the tip is given a callback that opens the crystals
                    // help of UIHelpPanel.
                    if (UISystemMain.Instance != null && UISystemMain.Instance.UIMessageTips != null)
                    {
                        UISystemMain.Instance.UIMessageTips.Show(true, ETipsContent.CrystalsNotEnough.GetContent(), ETipsType.Normal, 2f, () =>
                        {
                            UISystemMain.Instance.UIHelpPanel.ShowCrystalsHelp(true);
                        }, true);
                    }
                }
                //  大本营等级限制
                else
                {
                    // The crystals suffice but can_upgrade is still 0, so the reason shown is the
                    // base camp level.
                    if (UISystemMain.Instance != null && UISystemMain.Instance.UIMessageTips != null)
                    {
                        UISystemMain.Instance.UIMessageTips.Show(true, "先去升级大本营的等级吧！", ETipsType.Normal, 2f, null);
                    }
                }
            }
            else
            {
                // Any nonzero can_upgrade reaches this branch.
                if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingCommunityObject)
                {
                    //  大本营播放不同的声音
                    if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingBaseCampObject)
                    {
                        //  建筑升级音效
                        ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_BasecampLevelUpgrade", (AudioClip o) =>
                        {
                            AudioManager.Instance.PlayMultipleSound(o, false, 1);
                        });
                    }

                    BuildingCommunityObject buildingObject = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingCommunityObject;
                    if (buildingObject != null && HttpMessage.Instance != null)
                    {
                        // Both building kinds send the same request with their user build id and
                        // index.
                        HttpMessage.Instance.UpgradeBuild(buildingObject.UserBuildID, buildingObject.Index);
                    }
                }
                else if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingHouseObject)
                {
                    BuildingHouseObject buildingObject = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingHouseObject;
                    if (buildingObject != null && HttpMessage.Instance != null)
                    {
                        HttpMessage.Instance.UpgradeBuild(buildingObject.UserBuildID, buildingObject.Index);
                    }
                }

                // Clearing the picked building ends the selection, and the shopping button comes
                // back.
                BuildingObjectManager.Instance.CurrentPickedBuilding = null;
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);



                BuildDetail buildDetail = CommData.CurrentBuildDetail;

                // The cost is subtracted locally right after the request is sent, without waiting
                // for a reply; e.g. 120 available and a cost of 30 leave 90, which SetCrystals
                // then displays.
                CommData.UserInfo.magic_stone_available -= buildDetail.upgrade_magic_stone_cost;         //  魔法水晶减少

                UISystemMain.Instance.UIMainInfo.SetCrystals();
            }
        }
    }
}
