/*
 * Drives one bag slot. UIBag calls either InitItem, which shows a building's icon, count, category
 * tag and lock mask, or InitEmptyItem, which hides all of these for a placeholder. The slot keeps
 * its owning UIBag so that the place button can hand the building mark back for placement. It also
 * keeps the level and lock state for the locked tip.
 */
using Candy;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建筑物拾取条目类
/// </summary>
public class UIBagItem : MonoBehaviour
{
    [SerializeField]
    private Image img_Build;     //建筑物图标

    [SerializeField]
    private Text txt_Count;          //建筑物数量

    [SerializeField]
    private GameObject btn_Mask;     //建筑物蒙版

    [SerializeField]
    private GameObject tag_Decorate;
    [SerializeField]
    private GameObject tag_House;
    [SerializeField]
    private GameObject tag_Community;
    [SerializeField]
    private GameObject btn_Put;
    [SerializeField]
    private GameObject tagGroup;
    [SerializeField]
    private GameObject img_Count;                      //建筑物标记

    private UIBag _manager;                   //管理类

    private EBuildings _mark;                //记录标记

    /// <summary>
    /// Camp level needed to unlock the item; UIBag fills it from the bag entry's unlock level, and
    /// the locked tip inserts it into its text.
    /// </summary>
    private int _level;                //记录等级
    private int _locked;                 //记录是否锁住

    public void InitItem(UIBag manager, EBuildings mark, int level, int curcount, int locked, EBuildingsType eBuildingsType)
    {
        _manager = manager;
        _mark = mark;
        _level = level;
        _locked = locked;

        //初始化图标
        if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources != null)
        {
            img_Build.sprite = MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources.GetIconByMarkLevel(mark, level);
        }
        //初始化数量
        txt_Count.text = curcount.ParseString();
        //初始化标签
        SetBuildTag(eBuildingsType);
        //初始化锁
        btn_Mask.SetActive(_locked != 0);
    }

    public void InitEmptyItem(UIBag manager)
    {
        _manager = manager;
        // Hiding the place button matters because _mark is never set for an empty slot.
        btn_Put.SetActive(false);
        img_Build.gameObject.SetActive(false);
        tagGroup.SetActive(false);
        img_Count.SetActive(false);
        btn_Mask.SetActive(false);
    }

    #region 设置Tag
    /// <summary>
    /// Shows exactly one of the three tags for a known category and hides all three for any other
    /// value, such as eNone.
    /// </summary>
    void SetBuildTag(EBuildingsType eBuildingsType)
    {
        switch (eBuildingsType)
        {
            case EBuildingsType.eCommunity:
                tag_Community.SetActive(true);
                tag_Decorate.SetActive(false);
                tag_House.SetActive(false);
                break;
            case EBuildingsType.eDecorate:
                tag_Community.SetActive(false);
                tag_Decorate.SetActive(true);
                tag_House.SetActive(false);
                break;
            case EBuildingsType.eHouse:
                tag_Community.SetActive(false);
                tag_Decorate.SetActive(false);
                tag_House.SetActive(true);
                break;
            default:
                tag_Community.SetActive(false);
                tag_Decorate.SetActive(false);
                tag_House.SetActive(false);
                break;
        }
    }
    #endregion

    public void OnButtonClick_Put()
    {
        if (_manager != null)
        {
            _manager.OnItemPut(_mark);
        }
    }

    public void OnButtonClick_LockMask()
    {
        // The tip appears only when _locked is exactly 1, while the mask shows for any non-zero
        // value; the format fills the tip text with the unlock level.
        if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIMessageTips != null && _locked == 1)
        {
            MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true, string.Format(ETipsContent.BuyLockBuilding.GetContent(), _level), ETipsType.Error);
        }
    }
}
