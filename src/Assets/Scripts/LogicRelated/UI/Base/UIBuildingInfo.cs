/*
 * Popup for the currently picked building that shows its name and level, with buttons for details
 * and upgrade. Show always clears and hides everything first, then reopens only for a picked
 * community or house building, so any other type leaves it hidden. Each button hides the popup,
 * shows the network waiting indicator and sends a request keyed by the building's UserBuildID.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIBuildingInfo : UIBase
{
    #region 成员

    [SerializeField]
    private Text txt_Info;

    [SerializeField]
    private Image img_Cost;

    [SerializeField]
    private Text txt_Cost;

    /// <summary>
    /// {0} is the building name and {1} its level; a name N at level 3 gives "N(3级)".
    /// </summary>
    private const string STRING_INFO = "{0}({1}级)";

    #endregion



    #region 接口

    /// <summary>
    /// Every call starts from a blank, hidden state; the cost image and text are hidden here and
    /// are not re-enabled anywhere in this class.
    /// </summary>
    public override void Show(bool isShow)
    {
        // 置字符串为空
        txt_Info.text = string.Empty;

        // 隐藏window
        this.gameObject.SetActive(false);

        // 隐藏cost
        img_Cost.gameObject.SetActive(false);
        txt_Cost.gameObject.SetActive(false);

        // With isShow false, or no picked building, the method ends with the window hidden and the
        // text empty.
        if (isShow && BuildingObjectManager.Instance != null
            && BuildingObjectManager.Instance.CurrentPickedBuilding != null)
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

            // 显示window

            if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingCommunityObject)
            {
                BuildingCommunityObject temp = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingCommunityObject;
                if (temp != null)
                {
                    txt_Info.text = string.Format(STRING_INFO, temp.Name, temp.Level);
                    this.gameObject.SetActive(true);
                }
            }
            else if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingHouseObject)
            {
                BuildingHouseObject temp = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingHouseObject;
                if (temp != null)
                {
                    txt_Info.text = string.Format(STRING_INFO, temp.Name, temp.Level);
                    this.gameObject.SetActive(true);
                }
            }
        }
    }

    #endregion



    #region 按键

    /// <summary>
    /// Hides the popup and shows the waiting indicator before the details request, keyed by the
    /// picked building's UserBuildID.
    /// </summary>
    public void OnButtonClick_Details()
    {
        Debug.Log("打开详情。");
        Show(false);
        if(UISystemMain.Instance != null && UISystemMain.Instance.UINetWaiting != null)
        {
            UISystemMain.Instance.UINetWaiting.Show(true);
        }

        if (BuildingObjectManager.Instance != null 
            && BuildingObjectManager.Instance.CurrentPickedBuilding != null)
        {
            if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingCommunityObject)
            {
                BuildingCommunityObject temp = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingCommunityObject;
                if (temp != null)
                {
                    HttpMessage.Instance.BuildingDetails(temp.UserBuildID);

                }
            }
            else if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingHouseObject)
            {
                BuildingHouseObject temp = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingHouseObject;
                if (temp != null)
                {
                    HttpMessage.Instance.BuildingDetails(temp.UserBuildID);
                }
            }
        }
    }

    /// <summary>
    /// Same sequence as details but sends an upgrade request; here each branch also checks that
    /// HttpMessage.Instance exists.
    /// </summary>
    public void OnButtonClick_Upgrade()
    {
        Debug.Log("打开升级。");
        Show(false);
        if(UISystemMain.Instance != null && UISystemMain.Instance.UINetWaiting != null)
        {
            UISystemMain.Instance.UINetWaiting.Show(true);
        }

        if (BuildingObjectManager.Instance != null
            && BuildingObjectManager.Instance.CurrentPickedBuilding != null)
        {
            if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingCommunityObject)
            {
                BuildingCommunityObject temp = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingCommunityObject;
                if (temp != null && HttpMessage.Instance != null)
                {
                    HttpMessage.Instance.BuildingUpgrade(temp.UserBuildID);
                }
            }
            else if (BuildingObjectManager.Instance.CurrentPickedBuilding is BuildingHouseObject)
            {
                BuildingHouseObject temp = BuildingObjectManager.Instance.CurrentPickedBuilding as BuildingHouseObject;
                if (temp != null && HttpMessage.Instance != null)
                {
                    HttpMessage.Instance.BuildingUpgrade(temp.UserBuildID);
                }
            }
        }
    }

    #endregion
}
