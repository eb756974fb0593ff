/*
 * Shows the player's bag as a grid of slots cloned from a hidden template item. The slots are
 * rebuilt from CommData.BagDatas whenever HttpMessage raises its bag-refresh event while the panel
 * is open. Showing the panel subscribes to that event, and hiding it unsubscribes and destroys the
 * clones, so the clones exist only while the panel is visible. An item's place button calls
 * OnItemPut; one frame later it spawns the chosen building at the camera centre, opens the
 * building-edit buy panel and closes the bag.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建筑物拾取界面类
/// </summary>
public class UIBag : UIBase
{
    /// <summary>
    /// Handle of the pending delayed-hide coroutine, kept so that a new placement or a Show call
    /// can stop it before another one starts.
    /// </summary>
    IEnumerator ie_DelayHideUI;

    List<UIBagItem> _items = new List<UIBagItem>();

    [SerializeField]
    private UIBagItem _itemOriginal;                    //用于复制的条目

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        // The template stays inactive so that only its clones appear as slots.
        _itemOriginal.gameObject.SetActive(false);      //隐藏原始条目

        if (isShow)
        {
            //播放音效
            if (Candy.Singleton<ResourcesManager>.Instance != null && Candy.Singleton<AudioManager>.Instance != null)
                Candy.Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", o =>
                {
                    Candy.Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                });

            AddEventListener();//添加事件监听
        }
        else
        {
            // Unsubscribing on hide stops a closed panel from rebuilding slots when the event
            // fires.
            RemoveEventListener();//移除事件监听
            ClearItems();
        }

        // Any placement still waiting for its frame is cancelled whenever visibility changes.
        if (ie_DelayHideUI != null)
        {
            StopCoroutine(ie_DelayHideUI);
            ie_DelayHideUI = null;
        }

        // Resets the top edge on every show and hide while keeping the current horizontal offset.
        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(gameObject.GetComponent<RectTransform>().offsetMax.x, 200f);        //按px位移

        gameObject.SetActive(isShow);
    }




    #region 主要功能
    public void OnButtonClick_Close()
    {
        Show(false);
    }

    void AddEventListener()
    {
        if (Candy.Singleton<HttpMessage>.Instance != null)
        {
            Candy.Singleton<HttpMessage>.Instance.OnRefreshBagEvent += OnRefreshBag;
        }
    }

    void RemoveEventListener()
    {
        if (Candy.Singleton<HttpMessage>.Instance != null)
        {
            Candy.Singleton<HttpMessage>.Instance.OnRefreshBagEvent -= OnRefreshBag;
        }
    }

    void OnRefreshBag()
    {
        Candy.Debug.Log("此时应该刷新背包信息！", Color.red);
        RefreshItems();
    }

    void RefreshItems()
    {
        Candy.Debug.Log("刷新" + this.tag + "条目！");

        // Old clones are destroyed first so that repeated refresh events don't stack duplicate
        // slots.
        ClearItems();

        _itemOriginal.gameObject.SetActive(false);

        // With an empty bag, twelve placeholder slots are built so the grid is never blank.
        if (CommData.BagDatas.Count == 0)
        {
            for (int i = 0; i < 12; i++)
            {
                UIBagItem item = GameObject.Instantiate(_itemOriginal);

                if (item != null)
                {
                    item.name = "ui_Item_" + this.tag + "_" + i;
                    item.gameObject.transform.SetParent(_itemOriginal.transform.parent, false);
                    item.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    item.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    item.gameObject.SetActive(true);

                    item.InitEmptyItem(this);

                    _items.Add(item);
                }
            }
        }
        else
        {
            foreach (var item in CommData.BagDatas)
            {
                UIBagItem bagItem = GameObject.Instantiate(_itemOriginal);

                if (bagItem != null)
                {
                    bagItem.name = "ui_Item_" + this.tag + "_" + item.mark.ToString().UpperCaseFirstCharacter();
                    bagItem.gameObject.transform.SetParent(_itemOriginal.transform.parent, false);
                    bagItem.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    bagItem.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    bagItem.gameObject.SetActive(true);

                    // Enum.Parse throws if the server's mark string matches no EBuildings name;
                    // GetBuildType maps the type string to a category.
                    bagItem.InitItem(this, (EBuildings)Enum.Parse(typeof(EBuildings), item.mark), item.unlock_camp_level, item.has_num, item.is_lock, GetBuildType(item.type));

                    _items.Add(bagItem);
                }
            }
        }
    }


    /// <summary>
    /// Maps the server's type string to a tag category. For example, "house" gives eHouse, and any
    /// unknown or null string falls to the default and gives eNone.
    /// </summary>
    EBuildingsType GetBuildType(string type)
    {
        EBuildingsType buildType = EBuildingsType.eNone;
        switch (type)
        {
            case "building":
                buildType = EBuildingsType.eCommunity;
                break;
            case "house":
                buildType = EBuildingsType.eHouse;
                break;
            case "decoration":
                buildType = EBuildingsType.eDecorate;
                break;
            default:
                buildType = EBuildingsType.eNone;
                break;
        }
        return buildType;
    }

    void ClearItems()
    {
        foreach (var item in _items)
        {
            if (item != null)
            {
                GameObject.Destroy(item.gameObject);
            }
        }

        _items.Clear();
    }

    #endregion


    //摆放物品
    public void OnItemPut(EBuildings mark)
    {
        if (ie_DelayHideUI != null)
        {
            StopCoroutine(ie_DelayHideUI);
            ie_DelayHideUI = null;
        }

        // Only one placement is pending at a time, so a second click before the next frame
        // replaces the first.
        ie_DelayHideUI = OnDelayHideUI(mark);
        StartCoroutine(ie_DelayHideUI);
    }

    IEnumerator OnDelayHideUI(EBuildings mark)
    {
        // The rest runs on the next frame, after the click that started it has been handled.
        yield return null;

        // The building is spawned and the buy panel opened only when the main UI and its
        // building-edit panel exist; the bag closes either way.
        if (Candy.MonoSingleton<UISystemMain>.Instance != null && Candy.MonoSingleton<UISystemMain>.Instance.UIBuildingEdit != null)
        {
            Candy.MonoSingleton<BuildingObjectManager>.Instance.OnObjectCreateInCameraCenter(mark);

            Candy.MonoSingleton<UISystemMain>.Instance.UIBuildingEdit.ShowBuyPanel(true, true);
        }

        Show(false);

        Candy.Debug.Log("摆放背包物品！" + mark);
    }
}
