/*
 * Keeps a building's visuals in step with its status. Init stores the building and runs Show,
 * which shows the construction cloud only in Building status, shows the finished prompt only in
 * Finished status, and resets every sprite to white. SetSROrder and SetImgsColor apply a sorting
 * order or a tint to all the building's sprites. The balloon callbacks hide the prompt and play
 * the balloon, then set the building to Normal. For a house or community building they then either
 * mark the balloon as done or, when a completion reply is already stored, start the reward
 * animation at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑状态显示：建造中的云朵、建造完成的提示、领取时的气球动画，以及建筑图片的颜色与层级
/// </summary>
public class BuildingObjectStatus : MonoBehaviour
{
    //建筑图片
    [SerializeField]
    private List<SpriteRenderer> ob_Images = new List<SpriteRenderer>();
    //建造中的云朵
    [SerializeField]
    private ANIBuildingCloud ani_BuildingCloud;
    //建造完成，点击领取的提示
    [SerializeField]
    private GameObject ui_Finished;
    //领取时的气球
    [SerializeField]
    private ANIBuildingQiQiuFlying ani_BuildingQiQiuFlying;

    private BuildingObjectBase _building;

    public void Init(BuildingObjectBase building)
    {
        _building = building;
        Show();
    }

    //状态改变时刷新（初始化之前也会被调用）
    public void Show()
    {
        if (_building == null)
        {
            return;
        }

        bool isBuilding = _building.Status == EBuildingStatus.Building;
        // Show is compared with activeSelf so that repeated calls during construction do not
        // restart the cloud animation; Play or Stop runs only when the state flips.
        if (ani_BuildingCloud.gameObject.activeSelf != isBuilding)
        {
            ani_BuildingCloud.gameObject.SetActive(isBuilding);
            if (isBuilding)
            {
                ani_BuildingCloud.Play(true);
            }
            else
            {
                ani_BuildingCloud.Stop();
            }
        }
        ui_Finished.SetActive(_building.Status == EBuildingStatus.Finished);
        //状态改变时恢复原色（拖到不能放置的位置时变红）
        SetImgsColor(Color.white);
    }

    //层级：在占地格之上
    public void SetSROrder(Vector3Int pos)
    {
        TmxInfo info;
        // The z of the position is dropped because the map table is looked up by cell at z 0. A
        // cell missing from the table leaves the sorting orders unchanged.
        if (ReadTemplate.getInstance().AllTmxInfoDic.TryGetValue(new Vector3Int(pos.x, pos.y, 0), out info))
        {
            foreach (SpriteRenderer image in ob_Images)
            {
                image.sortingOrder = info.TmxDeep + 2;
            }
        }
    }

    public void SetImgsColor(Color color)
    {
        foreach (SpriteRenderer image in ob_Images)
        {
            image.color = color;
        }
    }

    public void OnAnimationStart_BuildingQiQiuFlying()
    {
        ui_Finished.SetActive(false);
        ani_BuildingQiQiuFlying.gameObject.SetActive(true);
        ani_BuildingQiQiuFlying.Play(false);
    }

    //气球飞走：建筑回到正常状态；领取消息已返回时开始奖励动画
    public void OnAnimationEnd_BuildingQiQiuFlying()
    {
        ani_BuildingQiQiuFlying.Stop();
        ani_BuildingQiQiuFlying.gameObject.SetActive(false);
        _building.Status = EBuildingStatus.Normal;

        if (_building is BuildingHouseObject house)
        {
            house.AniQiQiuFinish = true;
            if (house.CompleteBuild != null)
            {
                house.AniQiQiuFinish = false;
                house.OnAnimationStart_MoFaLi();
            }
        }
        else if (_building is BuildingCommunityObject community)
        {
            community.AniQiQiuFinish = true;
            if (community.CompleteBuild != null)
            {
                community.AniQiQiuFinish = false;
                community.OnAnimationStart_MoFaLi();
            }
        }
    }
}
