/*
 * Maps a building's occupancy child sprites onto tile cells and keeps the shared
 * CommData.InitTmxInfo table in step with them. In that table, space_usage 0 means free and any
 * other value is the owning building's Index. Each child's local position is turned into a world
 * point and then into a cell with z forced to 0. initChildrenTmxPos holds the cells last marked as
 * owned, and currentChildrenTmxPos holds the cells under the building now. SetSpaceUsagePos
 * refreshes the current cells during drags, GetIsCanMove tests them, and SetMark moves ownership
 * from the old cells to the current ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingObjectArea:ObjectBase
{
    [SerializeField]
    private List<SpriteRenderer> Area = new List<SpriteRenderer>();     //存放空间占用子物体
    private BuildingObjectBase _building;                               //母物体
    private List<Vector3Int> initChildrenTmxPos = new List<Vector3Int>();       //中用到的空间占用子物体的坐标
    private List<Vector3Int> currentChildrenTmxPos = new List<Vector3Int>();    //子物体现在的Tmx坐标

    //初始化区域块
    public void Init(BuildingObjectBase building)
    {
        // Both lists start with the same cells. Each child cell is expected to be a key of
        // InitTmxInfo, and it is marked with this building's Index unless this building is the
        // manager's spawn building, which only gets marked when SetMark commits it.
        _building = building;
        //获取子孙坐标
        for (int i = 0; i < Area.Count; i++)
        {
            //拿到相对于物体父对象的位置
            Vector3 vNew1 = Area[i].transform.localPosition;
            //通过某物体的坐标和大小，求出相对世界坐标系的坐标和大小
            Vector3 tmpGameObjPosition1 = gameObject.transform.TransformPoint(vNew1);
            Vector3Int tmxTmpPos1 = _building.Manager.Tilemap.WorldToCell(tmpGameObjPosition1);
            tmxTmpPos1 = new Vector3Int(tmxTmpPos1.x, tmxTmpPos1.y, 0);
            //获取占用块的初始坐标
            initChildrenTmxPos.Add(tmxTmpPos1);
            currentChildrenTmxPos.Add(tmxTmpPos1);
            //如果是新生成的建筑，则不在这里标记占用
            if (BuildingObjectManager.Instance.CurrentSpawnBuilding != _building)
            {
                //设置建筑物和TMX的关系
                SingleMapInfo tmp = null;
                CommData.InitTmxInfo.TryGetValue(tmxTmpPos1, out tmp);
                tmp.space_usage = _building.Index;
            }
        }

        //如果可以移动
        if (GetIsCanMove())
        {
            // Alpha 0 hides the overlay when the spot fits; 0.8 shows it when it does not.
            SetAreaColor(0f);
        }
        else
        {
            SetAreaColor(0.8f);
        }
    }
    //修改占用空间块的坐标和层级
    public void SetSpaceUsagePos()
    {
        // Rebuilds the current cells and re-sorts each child. A cell outside InitTmxInfo, or owned
        // by another building's Index, gets alpha 0.8; a free cell or one of this building's own
        // cells gets 0.2.
        currentChildrenTmxPos.Clear();
        for (int i = 0; i < Area.Count; i++)
        {
            //拿到相对于物体父对象的位置
            Vector3 vNew1 = Area[i].transform.localPosition;
            //通过某物体的坐标和大小，求出相对世界坐标系的坐标和大小
            Vector3 tmpGameObjPosition1 = gameObject.transform.TransformPoint(vNew1);
            Vector3Int tmxTmpPos1 = _building.Manager.Tilemap.WorldToCell(tmpGameObjPosition1);
            tmxTmpPos1 = new Vector3Int(tmxTmpPos1.x, tmxTmpPos1.y, 0);
            currentChildrenTmxPos.Add(tmxTmpPos1);
            SetSROrder(tmxTmpPos1, Area[i]);
            if (CommData.InitTmxInfo.ContainsKey(tmxTmpPos1))
            {
                SingleMapInfo tmp = null;
                CommData.InitTmxInfo.TryGetValue(currentChildrenTmxPos[i], out tmp);
                if (tmp.space_usage != 0 && tmp.space_usage != _building.Index)
                {
                    Area[i].color = new Color(1, 1, 1, 0.8f);
                }
                else
                {
                    Area[i].color = new Color(1, 1, 1, 0.2f);
                }
            }
            else
            {
                Area[i].color = new Color(1, 1, 1, 0.8f);
            }
        }
    }
    //设置颜色
    public void SetAreaColor(float al)
    {
        // Applies one alpha to every child and re-sorts each child by its present cell; the cell
        // lists are not changed.
        for (int i = 0; i < Area.Count; i++)
        {
            Area[i].color = new Color(1, 1, 1, al);
            //拿到相对于物体父对象的位置
            Vector3 vNew1 = Area[i].transform.localPosition;
            //通过某物体的坐标和大小，求出相对世界坐标系的坐标和大小
            Vector3 tmpGameObjPosition1 = gameObject.transform.TransformPoint(vNew1);
            Vector3Int tmxTmpPos1 = _building.Manager.Tilemap.WorldToCell(tmpGameObjPosition1);
            tmxTmpPos1 = new Vector3Int(tmxTmpPos1.x, tmxTmpPos1.y, 0);
            SetSROrder(tmxTmpPos1, Area[i]);
        }
    }
    //设置子孙层级
    public void SetSROrder(Vector3Int pos, SpriteRenderer sr)
    {
        // Z is dropped so the lookup matches keys stored with z 0. A cell with TmxDeep 5 gets
        // sortingOrder 6, one above the tile; a cell missing from the dictionary keeps its order
        // and is only logged.
        pos = new Vector3Int(pos.x, pos.y, 0);
        if (ReadTemplate.getInstance().AllTmxInfoDic.ContainsKey(pos))
        {
            TmxInfo tmpInfo;
            ReadTemplate.getInstance().AllTmxInfoDic.TryGetValue(pos, out tmpInfo);
            sr.sortingOrder = tmpInfo.TmxDeep + 1;
        }
        else
        {
            Debug.Log("不在深度字典中：" + pos);
        }
    }
    //是否可以移动
    public bool GetIsCanMove()
    {
        // True only when every current cell is in the template map and in InitTmxInfo, and is free
        // or owned by this building. The loop stops at the first failing cell, and an empty list
        // gives true.
        bool canMove = true;
        for (int k = 0; k < currentChildrenTmxPos.Count; k++)
        {
            if (ReadTemplate.getInstance().AllTmxInfoDic.ContainsKey(currentChildrenTmxPos[k]))
            {
                if (CommData.InitTmxInfo.ContainsKey(currentChildrenTmxPos[k]))
                {
                    SingleMapInfo TmpInfo = null;
                    CommData.InitTmxInfo.TryGetValue(currentChildrenTmxPos[k], out TmpInfo);
                    if (TmpInfo.space_usage == 0 || TmpInfo.space_usage == _building.Index)
                    {

                    }
                    else
                    {
                        canMove = false;
                        break;
                    }
                }
                else
                {
                    canMove = false;
                    break;
                }
            }
            else
            {
                canMove = false;
                break;
            }
        }
        return canMove;
    }
    //设置占用信息
    public void SetMark()
    {
        // ClearMark must run before initChildrenTmxPos is overwritten, because it frees the old
        // cells listed there. Cells shared by the old and new positions are freed and then marked
        // again.
        ClearMark();
        initChildrenTmxPos.Clear();
        for (int k = 0; k < currentChildrenTmxPos.Count; k++)
        {
            initChildrenTmxPos.Add(currentChildrenTmxPos[k]);
            if (CommData.InitTmxInfo.ContainsKey(initChildrenTmxPos[k]))
            {
                SingleMapInfo TmpInfo = null;
                CommData.InitTmxInfo.TryGetValue(initChildrenTmxPos[k], out TmpInfo);
                TmpInfo.space_usage = _building.Index;
            }
        }
    }

    /// <summary>
    /// Zeroes space_usage on every previously marked cell without checking which building owns it.
    /// </summary>
    public void ClearMark()
    {
        //清除建筑物和TMX的关系
        for (int k = 0; k < initChildrenTmxPos.Count; k++)
        {
            if (CommData.InitTmxInfo.ContainsKey(initChildrenTmxPos[k]))
            {
                SingleMapInfo TmpInfo = null;
                CommData.InitTmxInfo.TryGetValue(initChildrenTmxPos[k], out TmpInfo);
                TmpInfo.space_usage = 0;
            }
        }
    }
}
