/*
 * Shows one shop entry for a building and turns its clicks into a purchase, an activity jump or a
 * tip. Init reads a ShopProperty, sorts the item into a non-activity, discount, new-not-obtained
 * or new-obtained state and works out whether the player can afford it. It then sets the button
 * sprites, texts, price labels, tag and lock mask from that state and the building type. The
 * pointer and click handlers read the fields Init stored, so Init must run first.
 */
using Candy;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIShopItem : MonoBehaviour
{
    /// <summary>
    /// Label for the crystals button when an activity item has not been obtained yet (eNewGet); it
    /// replaces the price icon.
    /// </summary>
    private static readonly string TEXT_CRYSTALSBUTTON_GET = "去获取";
    /// <summary>
    /// Label for the crystals button once an activity item has been obtained (eNewGot).
    /// </summary>
    private static readonly string TEXT_CRYSTALSBUTTON_GOT = "已获得";

    [SerializeField]
    private Button btn_Buy;
    [SerializeField]
    private Image spr_BuyButton;
    [SerializeField]
    private UIResourceDictionary dic_BuyButtonSprites;

    [SerializeField]
    private Text txt_Level;
    [SerializeField]
    private Image img_Icon;
    [SerializeField]
    private Text txt_Name;
    [SerializeField]
    private Text txt_Counts;
    [SerializeField]
    private Text txt_Experience;
    [SerializeField]
    private Text txt_Experience_Decorate;
    [SerializeField]
    private Text txt_Population;

    [SerializeField]
    private Image img_CrystalsButton;
    [SerializeField]
    private UIResourceDictionary dic_CrystalsButtonSprites;
    [SerializeField]
    private Text txt_CrystalsButtonText;
    [SerializeField]
    private Image img_Crystals;
    [SerializeField]
    private Text txt_Crystals;
    [SerializeField]
    private Image img_CrystalsStrikeout;
    [SerializeField]
    private Text txt_CrystalsDiscount;

    [SerializeField]
    private Image img_TagDiscountNew;
    [SerializeField]
    private UIResourceDictionary dic_TagDiscountNewSprites;

    [SerializeField]
    private Button btn_LockMask;

    /// <summary>
    /// Receives purchases through OnItemBuy; while it is null, clicking a buyable item does
    /// nothing.
    /// </summary>
    private UIShop _manager;

    private EShopTag _tag;
    private EBuildingsType _type;
    private EBuildings _mark;
    private int _level;
    /// <summary>
    /// Assigned only for eNone and eDiscount items; the activity states never read it.
    /// </summary>
    private bool _canBuy;
    private EShopActivityType _activity;
    private bool _isLocked;

    /// <summary>
    /// Passed to the activity jump request when an eNewGet item is clicked.
    /// </summary>
    private string _url = string.Empty;

    public void Init(UIShop manager, EShopTag tag, ShopProperty sp)
    {
        _manager = manager;
        _tag = tag;

        // With no data, only the manager and tag are stored and every widget keeps whatever it
        // showed before.
        if (sp == null)
        {
            return;
        }

        _type = sp.type.HttpDataConvertType();  // 转换协议返回数据中的type（0家庭1社区2装饰）
        // Enum.Parse is case-sensitive and throws when the mark string matches no EBuildings name
        // or number.
        _mark = (EBuildings)System.Enum.Parse(typeof(EBuildings), sp.mark); // 将协议返回数据中'mark'(mark类型为string)转换到枚举中'EBuildings'
        _level = sp.unlock_camp_level;
        _url = sp.url;

        // Example: reward 0 with discount_price 0 gives eNone, reward 0 with discount_price 150
        // gives eDiscount, and reward 1 with is_attend 1 gives eNewGot.
        if (sp.reward == 0 && sp.discount_price <= 0)    // 非活动物品
        {
            _activity = EShopActivityType.eNone;
        }
        else if (sp.reward == 0 && sp.discount_price > 0)    // 打折物品
        {
            _activity = EShopActivityType.eDiscount;
        }
        else if (sp.reward == 1 && sp.is_attend == 0) // 活动物品 - 未获得
        {
            _activity = EShopActivityType.eNewGet;
        }
        else if (sp.reward == 1 && sp.is_attend == 1) // 活动物品 - 已获得
        {
            _activity = EShopActivityType.eNewGot;
        }

        if (_activity == EShopActivityType.eNone)
        {
            // Example: 120 stones available against a cost of 100 gives true. With no UserInfo the
            // result is always false.
            _canBuy = CommData.UserInfo != null && CommData.UserInfo.magic_stone_available >= sp.shop_magic_stone_cost;
        }
        else if (_activity == EShopActivityType.eDiscount)
        {
            _canBuy = CommData.UserInfo != null && CommData.UserInfo.magic_stone_available >= sp.discount_price;
        }

        // Only is_lock == 1 counts as locked; any other value is treated as unlocked.
        _isLocked = sp.is_lock == 1 ? true : false;

        // 设置Buy按钮(状态包括普通、按下、禁用/灰色)
        if (_tag == EShopTag.eHouse || _tag == EShopTag.eCommunity)
        {
            // Only obtained items keep ColorTint, so the disabled button set below is tinted by
            // Unity. The other items use None because the pointer handlers swap sprites
            // themselves.
            this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_HouseCommunityNormal"] as Sprite;
            btn_Buy.transition = _activity == EShopActivityType.eNewGot ? Selectable.Transition.ColorTint : Selectable.Transition.None;
        }
        else if (_tag == EShopTag.eDecorate)
        {
            this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_DecorateNormal"] as Sprite;
            btn_Buy.transition = _activity == EShopActivityType.eNewGot ? Selectable.Transition.ColorTint : Selectable.Transition.None;
        }
        else if (_tag == EShopTag.eDiscountNew)
        {
            // The discount/new tab uses the pressed sprite as its resting look, chosen by building
            // type; any other type leaves the sprite unchanged.
            if (_type == EBuildingsType.eHouse || _type == EBuildingsType.eCommunity)
            {
                this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_HouseCommunityPressed"] as Sprite;
            }
            else if (_type == EBuildingsType.eDecorate)
            {
                this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_DecoratePressed"] as Sprite;
            }

            btn_Buy.transition = Selectable.Transition.ColorTint;
        }

        btn_Buy.interactable = _activity == EShopActivityType.eNewGot ? false : true;
        // The same flag goes to the UITriggerEvents component, which must exist on the button, or
        // GetComponent returns null and this line throws.
        btn_Buy.gameObject.GetComponent<UITriggerEvents>().Interactable = _activity == EShopActivityType.eNewGot ? false : true;

        // 设置建筑基本信息(level、icon、name、count、experience、population)
        this.txt_Level.text = _level.ToString();

        if (Candy.MonoSingleton<UISystemMain>.Instance != null && Candy.MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources != null)
        {
            // The icon is always fetched for level 1, whatever _level is. It is skipped, keeping
            // the old sprite, when UISystemMain or its icon resources are absent.
            this.img_Icon.sprite = Candy.MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources.GetIconByMarkLevel(_mark, 1);
        }

        this.txt_Name.text = sp.name;

        // 建筑分类(家庭、社区、装饰)
        if (_type == EBuildingsType.eHouse || _type == EBuildingsType.eCommunity)
        {
            // Shown as "owned / max", for example "2 / 5"; decorations hide the count.
            this.txt_Counts.text = sp.has_num.ToString() + " / " + sp.max_num.ToString();
            this.txt_Counts.gameObject.SetActive(true);
        }
        else if (_type == EBuildingsType.eDecorate)
        {
            this.txt_Counts.gameObject.SetActive(false);
        }

        if (_type == EBuildingsType.eHouse || _type == EBuildingsType.eCommunity)
        {
            // Houses and communities use a different experience label from decorations; one is
            // shown and the other hidden.
            this.txt_Experience.text = sp.xp_get.ToString();
            this.txt_Experience.gameObject.SetActive(true);
            this.txt_Experience_Decorate.gameObject.SetActive(false);
        }
        else if (_type == EBuildingsType.eDecorate)
        {
            this.txt_Experience_Decorate.text = sp.xp_get.ToString();
            this.txt_Experience_Decorate.gameObject.SetActive(true);
            this.txt_Experience.gameObject.SetActive(false);
        }

        if (_type == EBuildingsType.eHouse || _type == EBuildingsType.eCommunity)
        {
            this.txt_Population.text = sp.people_get.ToString();
            this.txt_Population.gameObject.SetActive(true);
        }
        else if (_type == EBuildingsType.eDecorate)
        {
            this.txt_Population.gameObject.SetActive(false);
        }

        // 设置购买按钮(状态包括普通、按下、禁用/灰色)、购买按钮上的文本(状态包括显示货币和显示文本)
        if (_tag == EShopTag.eHouse || _tag == EShopTag.eCommunity || _tag == EShopTag.eDecorate)
        {
            // Regular tabs use the blue sprite and the discount/new tab uses green; obtained items
            // get the disabled sprite on both.
            if (_activity == EShopActivityType.eNone || _activity == EShopActivityType.eDiscount || _activity == EShopActivityType.eNewGet)
            {
                this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Normal_blue"] as Sprite;
            }
            else if (_activity == EShopActivityType.eNewGot)
            {
                this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Disable"] as Sprite;
            }
        }
        else if (_tag == EShopTag.eDiscountNew)
        {
            if (_activity == EShopActivityType.eNone || _activity == EShopActivityType.eDiscount || _activity == EShopActivityType.eNewGet)
            {
                this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Normal_green"] as Sprite;
            }
            else if (_activity == EShopActivityType.eNewGot)
            {
                this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Disable"] as Sprite;
            }
        }
        // Resets the tint, since OnButtonPointerDown_Buy can leave it grey.
        this.img_CrystalsButton.color = Color.white;

        if (_activity == EShopActivityType.eNone || _activity == EShopActivityType.eDiscount)
        {
            // Priced items show the crystal icon; activity items show one of the two labels
            // instead.
            this.img_Crystals.gameObject.SetActive(true);
            this.txt_CrystalsButtonText.gameObject.SetActive(false);
        }
        else if (_activity == EShopActivityType.eNewGet)
        {
            this.txt_CrystalsButtonText.text = TEXT_CRYSTALSBUTTON_GET;
            this.txt_CrystalsButtonText.gameObject.SetActive(true);
            this.img_Crystals.gameObject.SetActive(false);
        }
        else if (_activity == EShopActivityType.eNewGot)
        {
            this.txt_CrystalsButtonText.text = TEXT_CRYSTALSBUTTON_GOT;
            this.txt_CrystalsButtonText.gameObject.SetActive(true);
            this.img_Crystals.gameObject.SetActive(false);
        }

        // 设置原价和价格
        this.txt_Crystals.text = sp.shop_magic_stone_cost.ToString();

        // Red marks an unaffordable regular item. A discount item keeps its original price white
        // and colours the discount price instead.
        if (!_canBuy && _activity == EShopActivityType.eNone)
        {
            this.txt_Crystals.color = Color.red;
        }
        else
        {
            this.txt_Crystals.color = Color.white;
        }

        // The original price shows only for items that are bought with stones.
        this.txt_Crystals.gameObject.SetActive((_activity == EShopActivityType.eNone || _activity == EShopActivityType.eDiscount) ? true : false);

        if (_activity == EShopActivityType.eDiscount)
        {
            // Example: cost 200, discount 150 and 160 stones available gives a struck-out 200 and
            // a white 150.
            this.txt_CrystalsDiscount.text = sp.discount_price.ToString();
            this.txt_CrystalsDiscount.color = _canBuy == true ? Color.white : Color.red;

            this.img_CrystalsStrikeout.gameObject.SetActive(true);
            this.txt_CrystalsDiscount.gameObject.SetActive(true);
        }
        else
        {
            this.img_CrystalsStrikeout.gameObject.SetActive(false);
            this.txt_CrystalsDiscount.gameObject.SetActive(false);
        }

        // 设置活动/打折标签状态(禁用/启用)
        if (_activity == EShopActivityType.eDiscount)
        {
            // Discount items get the discount tag, both activity states get the new tag, and
            // regular items hide it.
            this.img_TagDiscountNew.sprite = this.dic_TagDiscountNewSprites.Resources["spr_TagDiscount"] as Sprite;
            this.img_TagDiscountNew.gameObject.SetActive(true);
        }
        else if (_activity == EShopActivityType.eNewGet || _activity == EShopActivityType.eNewGot)
        {
            this.img_TagDiscountNew.sprite = this.dic_TagDiscountNewSprites.Resources["spr_TagNew"] as Sprite;
            this.img_TagDiscountNew.gameObject.SetActive(true);
        }
        else
        {
            this.img_TagDiscountNew.gameObject.SetActive(false);
        }

        // 设置屏蔽层显示状态
        if (_type == EBuildingsType.eHouse || _type == EBuildingsType.eCommunity)
        {
            // For houses and communities the mask is hidden only when the item is unlocked and
            // below its cap; at 3 / 3 the mask shows even when unlocked.
            if (_isLocked == false && sp.has_num < sp.max_num)
            {
                this.btn_LockMask.gameObject.SetActive(false);
            }
            else
            {
                this.btn_LockMask.gameObject.SetActive(true);
            }
        }
        else if (_type == EBuildingsType.eDecorate)
        {
            // Decorations have no cap, so only the lock decides the mask.
            this.btn_LockMask.gameObject.SetActive(_isLocked);
        }
    }

    /// <summary>
    /// Because the button transition is None on regular tabs, the pressed look comes from swapping
    /// sprites here. The crystals button turns green, and on the discount/new tab it is also tinted
    /// grey.
    /// </summary>
    public void OnButtonPointerDown_Buy(UnityEngine.Object sender, PointerEventData eventData)
    {
        // 按钮背景精灵和下层显示图精灵都需要切换
        if (_tag == EShopTag.eHouse || _tag == EShopTag.eCommunity)
        {
            this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_HouseCommunityPressed"] as Sprite;
            this.btn_Buy.transition = Selectable.Transition.None;
        }
        else if (_tag == EShopTag.eDecorate)
        {
            this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_DecoratePressed"] as Sprite;
            this.btn_Buy.transition = Selectable.Transition.None;
        }
        else if (_tag == EShopTag.eDiscountNew)
        {
            if (_type == EBuildingsType.eHouse || _type == EBuildingsType.eCommunity)
            {
                this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_HouseCommunityPressed"] as Sprite;
            }
            else if (_type == EBuildingsType.eDecorate)
            {
                this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_DecoratePressed"] as Sprite;
            }

            btn_Buy.transition = Selectable.Transition.ColorTint;
        }

        if (_tag == EShopTag.eHouse || _tag == EShopTag.eCommunity || _tag == EShopTag.eDecorate)
        {
            this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Normal_green"] as Sprite;
            this.img_CrystalsButton.color = Color.white;
        }
        else if (_tag == EShopTag.eDiscountNew)
        {
            this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Normal_green"] as Sprite;
            this.img_CrystalsButton.color = Color.grey;
        }
    }

    /// <summary>
    /// Restores the resting sprites Init chose: blue on regular tabs, and green and white on the
    /// discount/new tab. The discount/new tab keeps its pressed background sprite, matching Init.
    /// </summary>
    public void OnButtonPointerUp_Buy(UnityEngine.Object sender, PointerEventData eventData)
    {
        // 按钮背景精灵和下层显示图精灵都需要切换
        if (_tag == EShopTag.eHouse || _tag == EShopTag.eCommunity)
        {
            this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_HouseCommunityNormal"] as Sprite;
            this.btn_Buy.transition = Selectable.Transition.None;
        }
        else if (_tag == EShopTag.eDecorate)
        {
            this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_DecorateNormal"] as Sprite;
            this.btn_Buy.transition = Selectable.Transition.None;
        }
        else if (_tag == EShopTag.eDiscountNew)
        {
            if (_type == EBuildingsType.eHouse || _type == EBuildingsType.eCommunity)
            {
                this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_HouseCommunityPressed"] as Sprite;
            }
            else if (_type == EBuildingsType.eDecorate)
            {
                this.spr_BuyButton.sprite = this.dic_BuyButtonSprites.Resources["spr_DecoratePressed"] as Sprite;
            }

            btn_Buy.transition = Selectable.Transition.ColorTint;
        }

        if (_tag == EShopTag.eHouse || _tag == EShopTag.eCommunity || _tag == EShopTag.eDecorate)
        {
            this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Normal_blue"] as Sprite;
            this.img_CrystalsButton.color = Color.white;
        }
        else if (_tag == EShopTag.eDiscountNew)
        {
            this.img_CrystalsButton.sprite = this.dic_CrystalsButtonSprites.Resources["btn_Normal_green"] as Sprite;
            this.img_CrystalsButton.color = Color.white;
        }
    }

    /// <summary>
    /// Routes the click by activity state: stone-priced items go to the manager, unobtained
    /// activity items open the activity and obtained ones only log.
    /// </summary>
    public void OnButtonClick_Buy()
    {
        if (_activity == EShopActivityType.eNone || _activity == EShopActivityType.eDiscount)
        {
            if (_manager != null)
            {
                // _canBuy is passed along, so the manager receives both the building and whether
                // the player can afford it.
                _manager.OnItemBuy(_mark, _canBuy);
            }
        }
        else if (_activity == EShopActivityType.eNewGet)     // 活动物品 - 未获得
        {
            // Runs the jump request as a coroutine on GameManager, using the url taken from the
            // shop data.
            Candy.MonoSingleton<GameManager>.Instance.StartInnerCoroutine(Candy.MonoSingleton<GameManager>.Instance.SDKRequest_JumpToHM5Activity(_url));
        }
        else if (_activity == EShopActivityType.eNewGot)     // 活动物品 - 已获得
        {
            Candy.Debug.Log("您已获取该物体！");
        }
    }

    /// <summary>
    /// Explains the mask: a locked item gets the unlock-level tip, and an unlocked one can only be
    /// masked by its cap, so it gets the limit-reached tip. Both are formatted with _level. Nothing
    /// is shown if UISystemMain or its tips view is absent.
    /// </summary>
    public void OnButtonClick_LockMask()
    {
        if (Candy.MonoSingleton<UISystemMain>.Instance != null && Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
        {
            if (this._isLocked)
            {
                Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true, string.Format(ETipsContent.BuyLockBuilding.GetContent(), _level));
            }
            else
            {
                Candy.MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true, string.Format(ETipsContent.BuyBuildingHasReachedItsLimit.GetContent(), _level));
            }
        }
    }
}
