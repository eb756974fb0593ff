/*
 * Shows what unlocking the next locked ground area costs and, on confirm, unlocks the area that
 * MapObjectManager.CurrentSelectLockedMap points to. Show picks an UnlockConfig by how many map
 * ids are already unlocked and compares its crystal cost and population requirement with the
 * user's values. It colours both and enables the button only when both are met. The extend handler
 * marks every template tile of the selected lock map as unlocked, adds placeholder map entries,
 * records the lock map id and sends the tile positions to the server. It then starts the area's
 * animation, clears the selection and calls SetSale on every other map.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 拓土地面UI
/// </summary>
public class UIExtendGroundPanel : UIBase
{
    [SerializeField]
    private Text txt_CostCrystals = null;
    [SerializeField]
    private Text txt_OwnCrystals = null;
    [SerializeField]
    private Text txt_AchievePopulation = null;
    [SerializeField]
    private Text txt_OwnPopulation = null;
    [SerializeField]
    private Button btn_Extend = null;


    /// <summary>
    /// 显示UI
    /// </summary>
    /// <param name="isShow"></param>
    public override void Show(bool isShow)
    {
        base.Show(isShow);

        // These stay 0 when hiding, and the shared code below still runs, so a hidden panel holds
        // "0" texts, red colours and a disabled button.
        int costCrystals = 0;
        int ownCrystals = 0;
        int achievePopulation = 0;
        int ownPopulation = 0;

        if (isShow)
        {
            //  打开UI打开特效
            if (ResourcesManager.Instance != null && AudioManager.Instance != null)
            {
                ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", (AudioClip o) =>
                {
                    AudioManager.Instance.PlayMultipleSound(o, false, 1);
                });
            }

            UnlockConfig unlockConfig = null;

            // The key is the count of unlocked map ids, e.g. three recorded ids select entry 3;
            // when no entry has that key, entry 15 is used, and the indexer throws if that one is
            // absent too.
            if (CommData.UnLockConfig.ContainsKey(CommData.UnlockedTmxMapId.Count))
            {
                unlockConfig = CommData.UnLockConfig[CommData.UnlockedTmxMapId.Count];
            }
            else
            {
                unlockConfig = CommData.UnLockConfig[15];
            }

            costCrystals = unlockConfig.magic_stone_cost;
            ownCrystals = CommData.UserInfo.magic_stone_available;

            achievePopulation = unlockConfig.people_num;
            // people_num is stored as a string, and int.Parse throws if it is not a number.
            ownPopulation = int.Parse(CommData.UserInfo.people_num);
        }


        txt_CostCrystals.text = costCrystals.ToString();
        // Green needs a positive balance as well as enough of it, e.g. a cost of 0 with 0 crystals
        // is still red.
        txt_CostCrystals.color = (ownCrystals > 0 && ownCrystals >= costCrystals) ? Color.green : Color.red;
        txt_OwnCrystals.text = ownCrystals.ToString();

        txt_AchievePopulation.text = achievePopulation.ToString();
        txt_AchievePopulation.color = (ownPopulation > 0 && ownPopulation >= achievePopulation) ? Color.green : Color.red;
        txt_OwnPopulation.text = ownPopulation.ToString();
        
        // Both balances must be positive and meet their requirement, following the same rules that
        // set the two colours.
        btn_Extend.interactable = (ownCrystals > 0 && ownPopulation > 0 && ownCrystals >= costCrystals && ownPopulation >= achievePopulation);


        gameObject.SetActive(isShow);
    }


    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnButtonClick_Close()
    {
        Show(false);

        // Closing also drops the selected locked area, so a later extend cannot act on it.
        MapObjectManager.Instance.CurrentSelectLockedMap = null;
    }


    /// <summary>
    /// 点击拓土地按钮
    /// </summary>
    public void OnButtonClick_Extend()
    {
        // Show(false) does not touch CurrentSelectLockedMap, so the selection is still available
        // below.
        Show(false);

        //  建造音效
        ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_Build", (AudioClip o) =>
        {
            AudioManager.Instance.PlayMultipleSound(o, false, 1);
        });

        //  拓土地
        if (MapObjectManager.Instance.CurrentSelectLockedMap != null && MapObjectManager.Instance.CurrentSelectLockedMap != null)
        {
            BuildingMapObject buildingMapObject = MapObjectManager.Instance.CurrentSelectLockedMap;

            // 在ReadTemplate MapInfoDic修改数据，用于MapObjectManager判断是否是可解锁的区域称为滚动区域
            System.Text.StringBuilder pos = new System.Text.StringBuilder();
            // Each template tile whose LockMapId matches the selected area adds "x,y|" to pos,
            // e.g. tiles (2,3) and (2,4) give "2,3|2,4|".
            foreach(var tmxInfo in ReadTemplate.getInstance().AllTmxInfoDic)
            {
                if(tmxInfo.Value.LockMapId == buildingMapObject.LockMapID)
                {
                    pos.Append(tmxInfo.Value.TmxPosition.x + "," + tmxInfo.Value.TmxPosition.y + "|");
                    //  解锁
                    tmxInfo.Value.TmxUnLock = true;
                    // 保存地图解锁状态
                    SingleMapInfo singleMapInfo = new SingleMapInfo();
                    // This is a placeholder entry for an empty unlocked tile; it is added only
                    // when the position is not yet in InitTmxInfo, so existing entries are kept.
                    singleMapInfo.build_id = -1;
                    singleMapInfo.level = 0;
                    singleMapInfo.mark = "";
                    singleMapInfo.produce_remain_time = 0;
                    singleMapInfo.remain_time = 0;
                    singleMapInfo.space_usage = 0;
                    singleMapInfo.status = 0;
                    singleMapInfo.tmx_position = tmxInfo.Value.TmxPosition;
                    singleMapInfo.user_build_id = 0;
                    if (!CommData.InitTmxInfo.ContainsKey(tmxInfo.Value.TmxPosition))
                        CommData.InitTmxInfo.Add(tmxInfo.Value.TmxPosition, singleMapInfo);
                    //更新内存中的地图解锁状态
                    if (ReadTemplate.getInstance().AllTmxInfoDic.ContainsKey(tmxInfo.Value.TmxPosition))
                    {
                        ReadTemplate.getInstance().AllTmxInfoDic[tmxInfo.Value.TmxPosition].TmxUnLock = true;
                    }
                }
            }
            // Recording the id raises UnlockedTmxMapId.Count, so the next Show reads the following
            // UnlockConfig entry.
            CommData.UnlockedTmxMapId.Add(buildingMapObject.LockMapID);
            // http请求拓土地接口
            HttpMessage.Instance.UnlockMap(pos.ToString(), MapObjectManager.Instance.CurrentSelectLockedMap.LockMapID);

            //设置特殊地图的解锁状态
            ReadTemplate.getInstance().MagicTreesTmxInfoDic.Remove(buildingMapObject.InitPos);
            

            //  开始拓土地动画
            Debug.Log(pos.ToString());
            // The animation runs on the selected area before the selection is cleared below, so
            // this order must stay.
            MapObjectManager.Instance.CurrentSelectLockedMap.OnAnimationStart_ExtendGround();
    

            //  记录当前被点击的土地已经被解锁
            MapObjectManager.Instance.CurrentSelectLockedMap = null;


            foreach (var map in MapObjectManager.Instance.Maps)          //  检测相邻地图块上有没有建筑物，如果有建筑物，则建筑物会上浮到最高层
            {
                BuildingMapObject mapObject = map.Value;

                // Maps are told apart by InitPos, and the area just unlocked is skipped.
                if (mapObject.InitPos != buildingMapObject.InitPos)
                {
                    mapObject.SetSale();
                }
            }
        }
    }
}
