/*
 * Shows the result of a level upgrade from CommData.CurrentUpgradeBuildInfo: the camp level, the
 * crystal reward and one cloned icon item per id in the comma-separated unlock_content. Show fills
 * or clears the panel, RefreshItems clones the hidden template item into the scroll view, and
 * ClearItems destroys the clones tracked in _unlockItems. The confirm handler hides the panel and
 * restores the shopping button. When build_index matches a known building, it also flies crystals
 * toward the crystals counter with a reward sound.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 升级界面
/// </summary>
public class UILevelUpgradePanel : UIBase
{
    [SerializeField]
    private Text txt_Tips = null;
    [SerializeField]
    private Text txt_Reward = null;
    [SerializeField]
    private ScrollRect sv_UnlockItems = null;
    [SerializeField]
    private UILevelUpgradePanelItem _unlockItemOriginal = null;


    private const string STRING_TIPS = "{0}";
    private const string STRING_REWARD = "x{0}";

    /// <summary>
    /// This list holds the clones this panel owns; every refresh and every hide destroys them
    /// before new ones are made.
    /// </summary>
    private List<UILevelUpgradePanelItem> _unlockItems = new List<UILevelUpgradePanelItem>();

    private string[] _unlockItemsInfo = new string[0];

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);

        UpgradeBuildInfo upgradeBuildInfo = CommData.CurrentUpgradeBuildInfo;
        if (isShow && upgradeBuildInfo != null && upgradeBuildInfo.up_level != null)
        {
            //  打开UI打开特效
            if (ResourcesManager.Instance != null && AudioManager.Instance != null)
            {
                ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", (AudioClip o) =>
                {
                    AudioManager.Instance.PlayMultipleSound(o, false, 1);
                });
            }

            // Split keeps empty pieces, e.g. "a,,b" gives three ids, and an empty unlock_content
            // gives one empty id whose item logs a failed parse.
            _unlockItemsInfo = upgradeBuildInfo.up_level.unlock_content.Split(new char[] { ',' });

            txt_Tips.text = string.Format(STRING_TIPS, upgradeBuildInfo.up_level.camp_level);
            txt_Reward.text = string.Format(STRING_REWARD, upgradeBuildInfo.up_level.magic_stone_reward);

            // A value of 1 scrolls the list to its top for each new result.
            sv_UnlockItems.verticalNormalizedPosition = 1f;

            RefreshItems();
        }
        else
        {
            _unlockItemsInfo = new string[] { };

            txt_Tips.text = string.Format(STRING_TIPS, 0);
            txt_Reward.text = string.Format(STRING_REWARD, 0);

            ClearItems();
        }

        // The template stays inactive in both branches, so it never shows as an item.
        _unlockItemOriginal.gameObject.SetActive(false);

        gameObject.SetActive(isShow);
    }


    /// <summary>
    /// 刷新解锁物品栏
    /// </summary>
    private void RefreshItems()
    {
        ClearItems();

        _unlockItemOriginal.gameObject.SetActive(false);

        foreach (string info in _unlockItemsInfo)
        {
            UILevelUpgradePanelItem unlockItem = GameObject.Instantiate(_unlockItemOriginal);
            if (unlockItem != null)
            {
                // The clone's name joins this panel's tag and the id, and the clone is parented
                // beside the template without keeping its world position.
                unlockItem.name = "ui_Item_" + tag + "_" + info;
                unlockItem.gameObject.transform.SetParent(_unlockItemOriginal.transform.parent, false);
                unlockItem.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                unlockItem.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                unlockItem.gameObject.SetActive(true);

                unlockItem.Init(info);

                _unlockItems.Add(unlockItem);
            }
        }
    }



    /// <summary>
    /// 清空所有已解锁物品栏
    /// </summary>
    private void ClearItems()
    {
        foreach (UILevelUpgradePanelItem item in _unlockItems)
        {
            // Unity destroys the objects at the end of the frame, while the list is emptied at
            // once.
            Destroy(item.gameObject);
        }

        _unlockItems.Clear();
    }




    /// <summary>
    /// 点击确认按钮
    /// </summary>
    public void OnButtonClick_Confirm()
    {
        Show(false);

        UpgradeBuildInfo upgradeBuildInfo = CommData.CurrentUpgradeBuildInfo;

        BuildingObjectBase buildingObject = null;
        // TryGetValue leaves buildingObject null when build_index is unknown, so only the
        // animation and the sound are skipped.
        BuildingObjectManager.Instance.Buildings.TryGetValue(upgradeBuildInfo.build_index, out buildingObject);

        UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);

        if (buildingObject != null)
        {
            buildingObject.ani_ShuiJingFlying.Play(UISystemMain.Instance.UIMainInfo.CrystalsPosition);

            ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", (AudioClip o) =>
            {
                AudioManager.Instance.PlayMultipleSound(o, false, 1);
            });
        }
    }
}
