/*
 * Drives the two edit panels used while placing buildings. The buy panel is for a newly spawned
 * building taken from the shop or the bag, and the recycle panel is for an existing building being
 * moved or sold. Opening either panel plays a pop sound and hides the main shopping button;
 * closing shows it again, except while the second novice guidance stage is in progress, when it
 * stays hidden. The button handlers read BuildingObjectManager's CurrentSpawnBuilding or
 * CurrentEditBuilding, send the matching HttpMessage request or restore the building's state, then
 * clear that reference and hide the _GeziTmx object. ShowBuyPanel(true, ...) must run before the
 * buy confirm, because it records _isFromBag, which selects a bag placement or a shop purchase.
 */
using Candy;

using DG.Tweening;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Debug = Candy.Debug;

/// <summary>
/// Holds serialized references to both panels' widgets; _isFromBag is the only runtime state kept
/// between calls.
/// </summary>
public class UIBuildingEdit : UIBase
{
    #region 成员

    [SerializeField]
    private GameObject ui_BuyPanel;

    [SerializeField]
    private Text txt_Crystals;

    /// <summary>
    /// Shown and hidden together with txt_Crystals and img_Crystals by SetBuyTip, so the whole
    /// price row appears or disappears as one.
    /// </summary>
    [SerializeField]
    private Text txt_StatciBuy;

    [SerializeField]
    private GameObject img_Crystals;

    [SerializeField]
    private Button btn_BuyConfirm;

    [SerializeField]
    private GameObject ui_RecyclePanel;

    /// <summary>
    /// Its visibility is set by ShowRecyclePanel's second argument independently of the panel
    /// itself, so the panel can open without the recycle option.
    /// </summary>
    [SerializeField]
    private Button btn_RecycleRecycle;

    [SerializeField]
    private Button btn_RecycleConfirm;

    /// <summary>
    /// 如果是背包建筑，则true
    /// </summary>
    private bool _isFromBag = false;

    #endregion

    #region 接口
    /// <summary>
    /// 显示购买面板
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowBuyPanel(bool isShow, bool isFromBag = false)
    {
        ui_BuyPanel.SetActive(isShow);

        // new_step_2 counts as in guidance when it lies in [Unfinished, Finished); in that range
        // the shopping button stays hidden whether the panel opens or closes, otherwise it is
        // visible exactly when the panel is hidden.
        if (CommData.UserNewStepInfo != null
            && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished
            && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
            }
        }
        else
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(!isShow);
            }
        }

        if (isShow)
        {
            // Audio
            if (ResourcesManager.Instance != null
                && AudioManager.Instance != null)
            {
                // The clip is loaded asynchronously and played in the callback; both managers are
                // checked first so the panel still opens without audio.
                ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", (o) =>
                {
                    AudioManager.Instance.PlayMultipleSound(o);
                });
            }

            // For bag buildings the price row is hidden and no shop price is looked up below.
            SetBuyTip(!isFromBag);

            if (!isFromBag)
            {
                ShopProperty building_detail = null;
                CommData.BuildTimes.TryGetValue(BuildingObjectManager.Instance.CurrentSpawnBuilding.Mark, out building_detail);
                // The discounted price is used only when there is no reward and a positive
                // discount: reward 0 and discount_price 80 shows "80", while reward 0 and
                // discount_price 0, or any non-zero reward, shows shop_magic_stone_cost.
                if (building_detail.reward == 0 && building_detail.discount_price > 0)
                {
                    txt_Crystals.text = building_detail.discount_price.ToString();
                }
                else
                {
                    txt_Crystals.text = building_detail.shop_magic_stone_cost.ToString();
                }
            }

            // Only updated when opening; closing with ShowBuyPanel(false, false) leaves the last
            // value in place until the next open.
            _isFromBag = isFromBag;
        }
    }

    /// <summary>
    /// Toggles the three price widgets as one unit.
    /// </summary>
    private void SetBuyTip(bool isShow)
    {
        txt_Crystals.gameObject.SetActive(isShow);
        txt_StatciBuy.gameObject.SetActive(isShow);
        img_Crystals.SetActive(isShow);
    }

    /// <summary>
    /// 显示回收面板
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowRecyclePanel(bool isShow, bool isShowRecycleButton = true)
    {
        // Every handler in this class closes the panel with isShowRecycleButton true, so the
        // button is visible again on the next open unless the caller hides it.
        btn_RecycleRecycle.gameObject.SetActive(isShowRecycleButton);
        ui_RecyclePanel.SetActive(isShow);

        if (CommData.UserNewStepInfo != null
            && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished
            && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
            }
        }
        else
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(!isShow);
            }
        }

        if (isShow)
        {
            // Audio
            if (ResourcesManager.Instance != null
                && AudioManager.Instance != null)
            {
                ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", (o) =>
                {
                    AudioManager.Instance.PlayMultipleSound(o);
                });
            }
        }
    }

    /// <summary>
    /// 是否可以购买
    /// </summary>
    /// <param name="canPlace"></param>
    public void CanBuyBuildingPlace(bool canPlace)
    {
        // The caller reports whether the current spot is placeable; confirming stays disabled
        // until it passes true.
        btn_BuyConfirm.interactable = canPlace;
    }

    public void CanRecycleBuildingPlace(bool canPlace)
    {
        // Same rule for the recycle panel's confirm button.
        btn_RecycleConfirm.interactable = canPlace;
    }

    #endregion

    #region 按键

    /// <summary>
    /// Sends the purchase or bag placement for CurrentSpawnBuilding at its CurrentPos, then closes
    /// the buy panel and either advances guidance or restores the shopping button.
    /// </summary>
    public void OnButtonClick_OnBuyConfirm()
    {
        // Audio
        ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PutBuidling", (o) =>
        {
            AudioManager.Instance.PlayMultipleSound(o);
        });

        Debug.Log("购买编辑面板-确定！");

        if (_isFromBag)
        {
            Debug.Log("购买编辑面板-确定！背包");
            MyBagInfo mybaginfo = null;
            for(int i = 0; i < CommData.BagDatas.Count; ++i)
            {
                // Linear search of BagDatas comparing the stored mark string with the building's
                // Mark.ToString(); the first match wins, and its first obj_id is the one placed.
                if(CommData.BagDatas[i].mark == BuildingObjectManager.Instance.CurrentSpawnBuilding.Mark.ToString())
                {
                    mybaginfo = CommData.BagDatas[i];
                    break;
                }
            }
            Debug.Log(mybaginfo.obj_id[0]);
            HttpMessage.Instance.PutBagBuilding(mybaginfo.obj_type, mybaginfo.obj_id[0], BuildingObjectManager.Instance.CurrentSpawnBuilding.CurrentPos);
        }
        else
        {
            Debug.Log("购买编辑面板-确定！商店");
            ShopProperty building_detail = null;
            // Shop path: the shop entry is looked up by the building's Mark, and its id is sent
            // with the chosen position.
            CommData.BuildTimes.TryGetValue(BuildingObjectManager.Instance.CurrentSpawnBuilding.Mark, out building_detail);
            HttpMessage.Instance.BuyBuilding(building_detail.id, BuildingObjectManager.Instance.CurrentSpawnBuilding.CurrentPos);
        }

        ShowBuyPanel(false, false);
        // During guidance the first purchase moves guidance to S12_InBuilding in both the UI and
        // the server; all four instances must be present, otherwise neither the UI nor the server
        // step changes.
        if (CommData.UserNewStepInfo != null
            && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished
            && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null
                && UISystemMain.Instance.UINoviceGuidance != null && HttpMessage.Instance != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
                UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.S12_InBuilding);
                // 如果是新手引导的第一次建筑物购买，则向服务端发送消息
                HttpMessage.Instance.NewStep(ENoviceGuidanceStep.S12_InBuilding);
            }
        }
        else
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
            }
        }
    }

    /// <summary>
    /// Discards the spawned building: removes it by Index, clears the reference and hides the grid
    /// before the panel closes.
    /// </summary>
    public void OnButtonClick_OnBuyCancel()
    {
        Debug.Log("购买编辑面板-取消！");
        if (BuildingObjectManager.Instance.CurrentSpawnBuilding != null)
        {
            BuildingObjectManager.Instance.Remove(BuildingObjectManager.Instance.CurrentSpawnBuilding.Index);
            BuildingObjectManager.Instance.CurrentSpawnBuilding = null;
            BuildingObjectManager.Instance._GeziTmx.SetActive(false);
        }

        ShowBuyPanel(false, false);
        if (CommData.UserNewStepInfo != null
            && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished
            && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            // Backing out during guidance stops all sounds and returns guidance to S9_Shopping,
            // reported to the server so both sides agree.
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.StopAllMultipleSound();
            }

            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null
                && UISystemMain.Instance.UINoviceGuidance != null && HttpMessage.Instance != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
                UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.S9_Shopping);
                HttpMessage.Instance.NewStep(ENoviceGuidanceStep.S9_Shopping);
            }
        }
        else
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
            }
        }
    }

    /// <summary>
    /// Commits a moved building. Each known type gets its status restored, SetFinalPos and
    /// ShowInfoUI(false), then the edit reference is cleared.
    /// </summary>
    public void OnButtonClick_OnRecycleConfirm()
    {
        Debug.Log("回收编辑面板-确定！");

        // Audio
        ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PutBuidling", (o) =>
        {
            AudioManager.Instance.PlayMultipleSound(o);
        });

        ShowRecyclePanel(false, true);
        // Types are tested in order Community, House, Decorate; a building matching none of them
        // is still cleared from CurrentEditBuilding below.
        if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingCommunityObject)
        {
            BuildingCommunityObject building_object = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingCommunityObject;

            building_object.Status = building_object.LastBuildingStatus;
            building_object.SetFinalPos();
            building_object.ShowInfoUI(false);

            // 如果有产出，则按产出显示状态显示
            if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingBaseCampObject)
            {
                BuildingBaseCampObject temp = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingBaseCampObject;

                if (temp.CanReceiveProduce)
                {
                    temp.ShowProduceUI(temp.CanReceiveProduce);
                }
            }
        }
        else if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingHouseObject)
        {
            BuildingHouseObject building_object = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingHouseObject;

            building_object.Status = building_object.LastBuildingStatus;
            building_object.SetFinalPos();
            building_object.ShowInfoUI(false);
        }
        else if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingDecorateObject)
        {
            BuildingDecorateObject building_object = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingDecorateObject;

            // Decorations return to Normal rather than to a saved LastBuildingStatus.
            building_object.Status = EBuildingStatus.Normal;
            building_object.SetFinalPos();
            building_object.ShowInfoUI(false);
        }

        // Clearing CurrentEditBuilding and hiding the grid ends the edit session; the next edit
        // starts from a new pick.
        BuildingObjectManager.Instance.CurrentEditBuilding = null;
        BuildingObjectManager.Instance._GeziTmx.SetActive(false);

        if (CommData.UserNewStepInfo != null
            && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished
            && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
            }
        }
        else
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
            }
        }
    }

    /// <summary>
    /// Requests the sale details for the edited building and opens the network waiting indicator
    /// and recycle panel. CurrentEditBuilding is left set here, unlike in the confirm and quit
    /// handlers.
    /// </summary>
    public void OnButtonClick_OnRecycleRecycle()
    {
        Debug.Log("回收编辑面板-回收！");
        ShowRecyclePanel(false, true);

        if (HttpMessage.Instance != null 
            && BuildingObjectManager.Instance != null && BuildingObjectManager.Instance.CurrentEditBuilding != null)
        {
            HttpMessage.Instance.SaleBuildingDetails(BuildingObjectManager.Instance.CurrentEditBuilding.UserBuildID);
        }
        if(UISystemMain.Instance != null && UISystemMain.Instance.UINetWaiting != null && UISystemMain.Instance.UIRecyclePanel != null)
        {
            UISystemMain.Instance.UINetWaiting.Show(true);
            UISystemMain.Instance.UIRecyclePanel.Show(true);
        }
    }

    /// <summary>
    /// Cancels a move. It follows the same type dispatch as the recycle confirm but calls
    /// SetInitPos and HideUIInfo instead of SetFinalPos and ShowInfoUI(false).
    /// </summary>
    public void OnButtonClick_OnRecycleQuit()
    {
        Debug.Log("回收编辑面板-退出！");
        ShowRecyclePanel(false, true);

        if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingCommunityObject)
        {
            BuildingCommunityObject building_object = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingCommunityObject;

            building_object.Status = building_object.LastBuildingStatus;
            building_object.SetInitPos();
            building_object.HideUIInfo();

            // 如果有产出，则按产出显示状态显示
            if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingBaseCampObject)
            {
                BuildingBaseCampObject temp = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingBaseCampObject;

                if (temp.CanReceiveProduce)
                {
                    temp.ShowProduceUI(temp.CanReceiveProduce);
                }
            }
        }
        else if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingHouseObject)
        {
            BuildingHouseObject building_object = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingHouseObject;

            building_object.Status = building_object.LastBuildingStatus;
            building_object.SetInitPos();
            building_object.HideUIInfo();
        }
        else if (BuildingObjectManager.Instance.CurrentEditBuilding is BuildingDecorateObject)
        {
            BuildingDecorateObject building_object = BuildingObjectManager.Instance.CurrentEditBuilding as BuildingDecorateObject;

            building_object.Status = EBuildingStatus.Normal;
            building_object.SetInitPos();
            building_object.HideUIInfo();
        }

        BuildingObjectManager.Instance.CurrentEditBuilding = null;
        BuildingObjectManager.Instance._GeziTmx.SetActive(false);

        if (CommData.UserNewStepInfo != null
            && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished
            && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
            }
        }
        else
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
            {
                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
            }
        }
    }

    #endregion
}
