/*
 * Runs the building shop panel. OnRefreshShop rebuilds the ordered tag list and resets the
 * activity countdown. Selecting a tag reorders the tag depths and rebuilds the item list by
 * cloning a hidden template item for each matching shop property. While the panel is shown, Update
 * runs the countdown; when it reaches zero, the shop is requested again and a tip appears. Buying
 * goes through a coroutine that waits one frame. It then either places the building and opens the
 * buy panel, or shows a not-enough-crystals tip, and finally hides the shop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Candy;
using Debug = Candy.Debug;

/// <summary>
/// 功能描述：建造商店UI系统
/// </summary>
public class UIShop : UIBase
{
    #region --变量定义--

    /// <summary>
    /// 限时优惠标签
    /// </summary>
    [SerializeField]
    private UIShopTag _tagDiscountNew;
    /// <summary>
    /// 房屋标签
    /// </summary>
    [SerializeField]
    private UIShopTag _tagHouse;
    /// <summary>
    /// 社区标签
    /// </summary>
    [SerializeField]
    private UIShopTag _tagCommunity;
    /// <summary>
    /// 装饰标签
    /// </summary>
    [SerializeField]
    private UIShopTag _tagDecorate;

    /// <summary>
    /// 商店普通标题
    /// </summary>
    [SerializeField]
    private Image img_Title;
    /// <summary>
    /// 限时优惠标题
    /// </summary>
    [SerializeField]
    private Image img_TitleDiscountNew;
    /// <summary>
    /// 倒计时Text-天数
    /// </summary>
    [SerializeField]
    private Text txt_CountdownDay;
    /// <summary>
    /// 倒计时Text-小时
    /// </summary>
    [SerializeField]
    private Text txt_CountdownHour;
    /// <summary>
    /// 超级简陋倒计时Text-分钟
    /// </summary>
    [SerializeField]
    private Text txt_CountdownMinute;
    /// <summary>
    /// 当前时间
    /// </summary>
    private float _timeCurrent = 0;
    /// <summary>
    /// 总时间
    /// </summary>
    private long _timeTotal = 0;

    /// <summary>
    /// 商品外置盒子
    /// </summary>
    [SerializeField]
    private ScrollRect sv_Items;

    /// <summary>
    /// 延迟隐藏整个UI的协程句柄
    /// </summary>
    private IEnumerator ie_DelayHideUI;

    /// <summary>
    /// 原始Item对象
    /// </summary>
    [SerializeField]
    private UIShopItem _itemOriginal;

    /// <summary>
    /// 标签列表
    /// </summary>
    private List<UIShopTag> _tags = new List<UIShopTag>();
    /// <summary>
    /// 商品列表
    /// </summary>
    private List<UIShopItem> _items = new List<UIShopItem>();
    /// <summary>
    /// 标志位-时间是否完成
    /// </summary>
    private bool _timeIsFinished = true;

    #endregion

    /// <summary>
    /// 超级简陋的倒计时方法
    /// </summary>
    private void Update()
    {
        if (IsShow)
        {
            if (CommData.ShopIsActivity)
            {
                if (!_timeIsFinished)
                {
                    // Elapsed seconds since OnRefreshShop last reset the counter.
                    _timeCurrent += Time.deltaTime;

                    // Remaining whole seconds are total minus the floored elapsed time, e.g. a
                    // total of 3700 and 100.4 elapsed give 3600. Convert.ToInt32 throws if the
                    // difference does not fit in an int.
                    int tempSeconds = System.Convert.ToInt32(_timeTotal - System.Convert.ToInt64(Mathf.Floor(_timeCurrent)));
                    int tempDay = 0, tempHour = 0, tempMinute = 0, tempSecond = 0;
                    TimeExtensions.ParseTime(tempSeconds, out tempDay, out tempHour, out tempMinute, out tempSecond);

                    txt_CountdownDay.text = tempDay.ToString();
                    txt_CountdownHour.text = tempHour.ToString();
                    txt_CountdownMinute.text = tempMinute.ToString();

                    // The flag is set even when the managers are missing, so the refresh and the
                    // tip happen at most once per countdown.
                    if (tempSeconds <= 0)
                    {
                        _timeIsFinished = true;
                        if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIMessageTips != null && Singleton<HttpMessage>.Instance != null)
                        {
                            Singleton<HttpMessage>.Instance.GetBuildShop();
                            MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(
                                true,
                                    ETipsContent.ShopActivityFinished.GetContent(),
                                        ETipsType.Error,
                                            2f,
                                                () => { },
                                                    false,
                                                        0.5f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示/隐藏该GameObject
    /// </summary>
    /// <param name="isShow">是否显示</param>
    public override void Show(bool isShow)
    {
        base.Show(isShow);

        // The template stays inactive at all times; only its clones are displayed.
        _itemOriginal.gameObject.SetActive(false);

        if (isShow)
        {
            if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
            {
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>(
                    "Audio/GameSounds/sou_PopUIPanel",
                    (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1);
                    });
            }
        }
        else
        {
            // Hiding destroys all clones, so the next tag selection starts from an empty list.
            ClearItems();
        }

        // Showing or hiding cancels any pending delayed buy action, so it cannot act after the
        // panel has changed state.
        if (ie_DelayHideUI != null)
        {
            StopCoroutine(ie_DelayHideUI);
            ie_DelayHideUI = null;
        }

        this.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 关闭商店UI按钮点击事件
    /// </summary>
    public void OnButtonClick_Close()
    {
        Show(false);
    }

    /// <summary>
    /// 标签值改变事件
    /// </summary>
    /// <param name="tag">发生改变的那个标签</param>
    public void OnTagChanged(UIShopTag tag)
    {
        Debug.Log("当前选中为：" + "tag=" + tag.Tag + " index=" + tag.Index);

        // The list is empty until OnRefreshShop has run; there are no depths to set or items to
        // build.
        if (_tags.Count == 0) 
        {
            return;
        }

        // The selected tag gets the largest depth value. With four tags: selecting index 0 gives
        // 3,2,1,0, selecting index 3 gives 0,1,2,3, and selecting index 1 gives 0,3,2,1. Tags on
        // the left ascend toward the selection, and tags on the right descend away from it.
        if (tag.Index == 0)
        {
            for(int i = 0; i < _tags.Count; i ++)
            {
                _tags[i].SetDepth(_tags.Count - 1 - i);
            }
        }
        else if (tag.Index == _tags.Count - 1)
        {
            for(int i = 0; i < _tags.Count; i ++)
            {
                _tags[i].SetDepth(i);
            }
        }
        else
        {
            _tags[tag.Index].SetDepth(_tags.Count - 1);

            int indexTemp = 0;
            for (int i = 0; i < tag.Index; i++)
            {
                _tags[i].SetDepth(i);
            }

            indexTemp = _tags.Count - 1;
            // indexTemp starts at Count-1 and is decremented before each use, so the first tag to
            // the right gets Count-2.
            for(int i = tag.Index + 1; i < _tags.Count; i ++)
            {
                indexTemp--;
                _tags[i].SetDepth(indexTemp);
            }
        }

        RefreshUI(tag.Tag);
    }

    /// <summary>
    /// 刷新商店UI
    /// </summary>
    public void OnRefreshShop()
    {
        // All four tags are hidden first; only those added to the list below are shown again.
        _tagDiscountNew.gameObject.SetActive(false);
        _tagHouse.gameObject.SetActive(false);
        _tagCommunity.gameObject.SetActive(false);
        _tagDecorate.gameObject.SetActive(false);

        _tags.Clear();

        // With an activity the discount tag takes index 0, so house, community and decoration move
        // from 0-2 to 1-3.
        if (CommData.ShopIsActivity)
        {
            _tags.Add(_tagDiscountNew);
        }
        _tags.Add(_tagHouse);
        _tags.Add(_tagCommunity);
        _tags.Add(_tagDecorate);
        
        for (int i = 0; i < _tags.Count; i ++)
        {
            var tag = _tags[i];
            if (tag != null)
            {
                // The index passed here is the position OnTagChanged uses for its depth ordering.
                tag.Init(this, i);
                tag.gameObject.SetActive(true);
            }
        }

        if (CommData.ShopIsActivity)
        {
            // Remaining time is the activity end time minus the current timestamp; Update treats
            // it as seconds. If it is not positive, the countdown is marked finished and Update
            // never runs it.
            _timeTotal = CommData.ShopActivityEndTime - TimeExtensions.GetTimeStamp(true);
            _timeIsFinished = _timeTotal > 0 ? false : true;
            _timeCurrent = 0;
        }
    }

    /// <summary>
    /// 刷新商店UI
    /// </summary>
    private void RefreshUI(EShopTag tag)
    {
        // Exactly one of the two title images is shown: the discount title for the discount tag,
        // the normal title for the rest.
        if (tag == EShopTag.eDiscountNew)
        {
            img_TitleDiscountNew.gameObject.SetActive(true);
            img_Title.gameObject.SetActive(false);
        }
        else
        {
            img_Title.gameObject.SetActive(true);
            img_TitleDiscountNew.gameObject.SetActive(false);
        }

        // A normalized position of 1 scrolls the list back to the top.
        sv_Items.verticalNormalizedPosition = 1f;
        ClearItems();

        _itemOriginal.gameObject.SetActive(false);

        // Category tags filter the shop items by comparing the tag's integer value with the
        // converted property type. This relies on those enum values lining up.
        if (tag == EShopTag.eHouse || tag == EShopTag.eCommunity || tag == EShopTag.eDecorate)
        {
            foreach (ShopProperty property in CommData.ShopItems)
            {
                if ((int)tag == (int)property.type.HttpDataConvertType())
                {
                    var shopItem = Object.Instantiate(_itemOriginal);
                    if (shopItem != null)
                    {
                        shopItem.name = "ui_Item_" + tag.ToString() + "_" + property.mark.ToString().UpperCaseFirstCharacter();
                        // Clones sit beside the template under the same parent. Passing false
                        // keeps local layout values instead of world position, and rotation and
                        // scale are reset afterwards.
                        shopItem.gameObject.transform.SetParent(_itemOriginal.transform.parent, false);
                        shopItem.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                        shopItem.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                        shopItem.gameObject.SetActive(true);
                        shopItem.Init(this, tag, property);
                        // Recorded so ClearItems can destroy this clone later.
                        _items.Add(shopItem);
                    }
                }
            }
        }
        else if (tag == EShopTag.eDiscountNew)
        {
            // The discount tag lists every activity item without any type filter.
            foreach (ShopProperty property in CommData.ShopActivityItems)
            {
                var shopItem = Object.Instantiate(_itemOriginal);
                if (shopItem != null)
                {
                    shopItem.name = "ui_Item_" + tag.ToString() + "_" + property.mark.ToString().UpperCaseFirstCharacter();
                    shopItem.gameObject.transform.SetParent(_itemOriginal.transform.parent, false);
                    shopItem.gameObject.GetComponent<RectTransform>().ResetLocalRotation();
                    shopItem.gameObject.GetComponent<RectTransform>().ResetLocalScale();
                    shopItem.gameObject.SetActive(true);
                    shopItem.Init(this, tag, property);
                    _items.Add(shopItem);
                }
            }
        }
    }

    /// <summary>
    /// 清理商品列表
    /// </summary>
    private void ClearItems()
    {
        foreach (UIShopItem item in _items)
        {
            // Destroyed Unity objects compare equal to null, so clones already removed elsewhere
            // are skipped.
            if (item != null)
            {
                Object.Destroy(item.gameObject);
            }
        }

        _items.Clear();
    }

    /// <summary>
    /// 商品购买事件
    /// </summary>
    /// <param name="mark">购买建筑mark</param>
    /// <param name="canBuy">当前是否可购买</param>
    public void OnItemBuy(EBuildings mark, bool canBuy)
    {
        // Only one delayed buy action runs at a time; a newer purchase cancels the pending one.
        if (ie_DelayHideUI != null)
        {
            StopCoroutine(ie_DelayHideUI);
            ie_DelayHideUI = null;
        }

        ie_DelayHideUI = OnDelayHideUI(mark, canBuy);
        StartCoroutine(ie_DelayHideUI);
    }

    /// <summary>
    /// 这里采用协程延迟一帧是因为要先初始化TempBuildDetail，协程保证时间顺序正确。
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnDelayHideUI(EBuildings mark, bool canBuy)
    {
        yield return null;

        // The branch decided by the item is acted on only after the one-frame wait.
        if (canBuy)
        {
            if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingEdit != null)
            {
                // Creates the bought building at the camera center, then opens the edit UI's buy
                // panel.
                MonoSingleton<BuildingObjectManager>.Instance.OnObjectCreateInCameraCenter(mark);
                MonoSingleton<UISystemMain>.Instance.UIBuildingEdit.ShowBuyPanel(true, false);
            }
        }
        else
        {
            if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIMessageTips != null && MonoSingleton<UISystemMain>.Instance.UIHelpPanel != null)
            {
                // The tip's callback opens the crystals help panel when the tip finishes.
                MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(
                    true, 
                        ETipsContent.CrystalsNotEnough.GetContent(), 
                            ETipsType.Error, 
                                2f, 
                                    () => 
                                    {
                                        MonoSingleton<UISystemMain>.Instance.UIHelpPanel.ShowCrystalsHelp(true);
                                    },
                                        true,
                                            0f);
            }
        }

        // The shop closes in both branches, but only after the wait.
        Show(false);
        Debug.Log("购买商品！" + mark);
    }
}
