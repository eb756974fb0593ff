/*
 * Handles a decoration on the tile map, which has no level or timers but follows the same tap,
 * long-tap, drag and placement flow as a levelled building. The shared _manager records which
 * object is picked, spawned or being edited. A long tap on a Normal decoration plays the arrow
 * animation, and its end callback switches the decoration to Editing. Drags snap it to cells, and
 * SetPos commits or reverts the cell, sends it through HttpMessage.MoveBuild and refreshes the
 * sort order. The CompleteBuild reward starts the experience-then-population flyer chain as soon
 * as it is handed in, and the record is cleared when the chain ends.
 */
using Candy;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class BuildingDecorateObject : BuildingObjectBase
{
    /// <summary>
    /// The int status is cast straight to EBuildingStatus. There is no level or timer data, and the
    /// info bar starts hidden.
    /// </summary>
    public void Init(BuildingObjectManager manager, int id, EBuildings mark, int status, Vector3Int position, int userBuildID)
    {
        base.Init(manager, id, mark, position);
        base.Status = (EBuildingStatus)status;
        this.UserBuildID = userBuildID;
        ob_Area.Init(this);
        ob_Status.Init(this);
        ShowInfoUI(false);
        ob_Status.SetSROrder(position);
        if (BuildingObjectManager.Instance.CurrentSpawnBuilding != null)//判断这个物体是否是从购买菜单生成的
        {
            // A white tint and an enabled buy button mean the footprint fits at the spawn cell.
            // Red means it does not.
            if(ob_Area.GetIsCanMove())
            {
                ob_Status.SetImgsColor(Color.white);
                UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(true);
            }
            else
            {
                ob_Status.SetImgsColor(Color.red);
                UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(false);
            }
            SetGoPosZ(-2);
        }
    }


    /// <summary>
    /// 建筑长按事件
    /// </summary>
    public void OnLongTap()
    {
        // This runs before any guard, so even a rejected long tap closes another object's info
        // bar.
        if (_manager.CurrentPickedBuilding != null)//判断是否有其他建筑的信息是开着的，有就关掉
        {
            if(_manager.CurrentPickedBuilding is BuildingCommunityObject)
            {
                BuildingCommunityObject building = _manager.CurrentPickedBuilding as BuildingCommunityObject;
                building.HideUIInfo();
            }
            else if (_manager.CurrentPickedBuilding is BuildingHouseObject)
            {
                BuildingHouseObject building = _manager.CurrentPickedBuilding as BuildingHouseObject;
                building.HideUIInfo();
            }
            _manager.CurrentPickedBuilding = null;
        }

        if (_manager.CurrentSpawnBuilding != null)//刚从购买菜单中生成的不能编辑
        {
            return;
        }
          
        if (_manager.CurrentEditBuilding != null)//编辑菜单中有只能编辑有建筑，其他建筑不能编辑
        {
            return;
        }
        // Only a Normal decoration reaches the arrow animation. OnAnimationEnd_BuildingArrow then
        // makes it Editing.
        if (Status != EBuildingStatus.Normal || _manager.CurrentEditBuilding != null)//非Normal和Selected状态的建筑不能编辑
        {
            return;
        }

        OnAnimationStart_BuildingArrow();
    }
    /// <summary>
    /// 点击关闭UI信息条时调用
    /// </summary>
    public void HideUIInfo()
    {
        if(ui_Info.activeSelf)
        {
            this.ShowInfoUI(false);

            if (UISystemMain.Instance != null)
            {
                if (UISystemMain.Instance.UIBuildingInfo != null)
                {
                    UISystemMain.Instance.UIBuildingInfo.Show(false);
                }
            }
        }       
    }

    public void ShowInfoUI(bool isShow)
    {
        ui_Info.SetActive(isShow);

        // Decorations have no level, so the level text always reads "0级".
        txt_InfoLevel.text = 0 + "级";

        txt_InfoName.text = Name;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// A Finished decoration may advance the novice guide first. It then starts the balloon
    /// animation before sending the completion request. Normal forwards the tap to the manager, and
    /// other statuses are ignored.
    /// </summary>
    public void OnTap()
    {
        switch (Status)
        {
            case EBuildingStatus.Finished:
                if (CommData.UserNewStepInfo != null)
                {
                    if (CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
                    {
                        if (UISystemMain.Instance != null && UISystemMain.Instance.UINoviceGuidance != null && HttpMessage.Instance != null)
                        {
                            HttpMessage.Instance.NewStep(ENoviceGuidanceStep.S13_BuildFinish);
                            UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.S13_BuildFinish);
                        }
                    }
                }
                //播放气球动画
                ob_Status.OnAnimationStart_BuildingQiQiuFlying();
                HttpMessage.Instance.CompleteBuild(UserBuildID);
                break;
            case EBuildingStatus.Normal:
                this._manager.OnObjectTouch(this, EBuildingTouchType.Tap);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 建筑拖动开始事件
    /// </summary>
    /// <param name="gesture"></param>
    public void OnGestureDragStart(Gesture gesture)
    {
        if(_manager != null)
        {
            _manager.OnObjectTouch(this, EBuildingTouchType.Drag);
        }
    }
    /// <summary>
    /// 建筑拖动
    /// </summary>
    /// <param name="gesture"></param>
    public void OnGestureDrag(Gesture gesture)
    {
        // Multi-touch input is ignored, and only an Editing decoration moves.
        if (gesture.touchCount > 1)
        {
            return;
        }

        if (_manager == null)
        {
            return;
        }

        if (this.Status != EBuildingStatus.Editing)
        {
            return;
        }

        // The touch point is snapped to its cell and converted back to that cell's world origin,
        // so the decoration moves one cell at a time.
        Vector3Int currentPosition = _manager.Tilemap.WorldToCell(gesture.GetTouchToWorldPoint(0));
        Vector3 worldPosition = _manager.Tilemap.CellToWorld(currentPosition);
        this.gameObject.transform.position = new Vector3(worldPosition.x, worldPosition.y, 0);
        ob_Area.SetSpaceUsagePos();
        ob_Status.SetSROrder(currentPosition);
        SetGoPosZ(-2);

        if (CameraController.Instance != null)
        {
            Vector3 pos = CameraController.Instance.MainCamera.WorldToViewportPoint(this.gameObject.transform.position);

            // Inside the central viewport box from 0.2 to 0.8 on both axes, Follow gets false; at
            // or beyond the box edge it gets true. For example, (0.1, 0.5) calls Follow(true).
            if (pos.x > 0.2f && pos.x < 0.8f && pos.y > 0.2f && pos.y < 0.8f)
            {
                CameraController.Instance.Follow(false, this.gameObject.transform.position);
            }
            else
            {
                CameraController.Instance.Follow(true, this.gameObject.transform.position);
            }
        }

        //值改变的时候再改变当前位置
        //判断是否超出了可操作网格范围
        if (this.ob_Area.GetIsCanMove())
        {
            this.CurrentPos = new Vector3Int(currentPosition.x, currentPosition.y, 0);
            ob_Status.SetImgsColor( Color.white );
            UISystemMain.Instance.UIBuildingEdit.CanRecycleBuildingPlace(true);
            UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(true);
        }
        else
        {
            this.CurrentPos = this.InitPos;
            ob_Status.SetImgsColor(Color.red);
            UISystemMain.Instance.UIBuildingEdit.CanRecycleBuildingPlace(false);
            UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(false);
        }

        if(_manager != null)
        {
            _manager.OnObjectTouch(this, EBuildingTouchType.Drag);
        }
    }
    /// <summary>
    /// 结束拖动
    /// </summary>
    /// <param name="gesture"></param>
    public void OnGestureDragEnd(Gesture gesture)
    {
        if (_manager != null)
        {
            _manager.OnObjectTouch(this, EBuildingTouchType.Drag);
        }
    }

    /// <summary>
    /// This reverts to InitPos, resends that cell through MoveBuild, and resets the sort order for
    /// it.
    /// </summary>
    public void SetInitPos()
    {
        CurrentPos = InitPos;
        Vector3 setWorldPos = _manager.Tilemap.CellToWorld(InitPos);
        this.gameObject.transform.position = new Vector3(setWorldPos.x, setWorldPos.y, 0);
        ob_Area.SetSpaceUsagePos();
        ob_Area.SetAreaColor(0); //把状态设回普通状态
        HttpMessage.Instance.MoveBuild(UserBuildID, InitPos);
        this.SetBuildingSortOrder(this.InitPos);
    }

    public void SetFinalPos()
    {
        // Unlike the levelled building, the colour is reset before SetMark. InitPos becomes the
        // new cell, and the sort order is recomputed for it.
        ob_Area.SetAreaColor(0); //把状态设回普通状态
        ob_Area.SetMark();
        InitPos = CurrentPos;
        Vector3 setWorldPos = _manager.Tilemap.CellToWorld(CurrentPos);
        this.gameObject.transform.position = new Vector3(setWorldPos.x, setWorldPos.y, 0);
        HttpMessage.Instance.MoveBuild(UserBuildID, CurrentPos);
        this.SetBuildingSortOrder(this.InitPos);
    }

    public void SetPos()
    {
        // Whether the current footprint fits decides between committing and reverting.
        if (this.ob_Area.GetIsCanMove())
        {
            SetFinalPos();
            return;
        }
        SetInitPos();
    }

    public void ClearMark()
    {
        ob_Area.ClearMark();
    }

    #region 播放各种升级动画
    public void OnAnimationStart_BuildingArrow()
    {
        this.ani_BuildingUpgrade.gameObject.SetActive(true);
        this.ani_BuildingUpgrade.Play(false);
    }

    /// <summary>
    /// This enters editing without recording a previous status. The recycle panel's second argument
    /// is always true for decorations.
    /// </summary>
    public void OnAnimationEnd_BuildingArrow()
    {
        //显示建筑信息
        this.ShowInfoUI(true);
        this.ani_BuildingUpgrade.Stop();
        this.ani_BuildingUpgrade.gameObject.SetActive(false);
        this._manager.CurrentEditBuilding = this;
        BuildingObjectManager.Instance._GeziTmx.SetActive(true);
        this._manager.AfterLongTapDrag = true;
        this.Status = EBuildingStatus.Editing;
        SetGoPosZ(-2);
        if (UISystemMain.Instance != null)
        {
            if (UISystemMain.Instance.UIBuildingEdit != null)
            {
                UISystemMain.Instance.UIBuildingEdit.ShowRecyclePanel(true, true);
            }
        }

    }

    public void FinishCompleteBuild(CompleteBuild completeBuild)
    {
        // There is no balloon flag here, so the reward animation starts as soon as the record
        // arrives.
        _completeBuild = completeBuild;
        OnAnimationStart_MoFaLi();
    }

    //播放经验条动画
    public void OnAnimationStart_MoFaLi()
    {
        // A nonzero xp_get starts the experience flyer. Otherwise a nonzero people_num starts the
        // population flyer with that number. If both are zero, nothing plays.
        if (this.CompleteBuild.xp_get != 0)
        {
            //播放经验动画音效
            Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", o =>
            {
                Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1f);
            });

            this.ani_MoFaLiFlying.gameObject.SetActive(true);
            this.ani_MoFaLiFlying.Play(UISystemMain.Instance.UIMainInfo.ExperiencePosition);
        }
        else if (this.CompleteBuild.people_num != 0)
        {
            //播放人口动画音效
            Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", o =>
            {
                Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1f);
            });

            this.ani_RenKouFlying.gameObject.SetActive(true);
            this.ani_RenKouFlying.Play(UISystemMain.Instance.UIMainInfo.PopulationPosition);
            this.ani_RenKouFlying.SetTxtNumber(this.CompleteBuild.people_num);
        }
    }

    /// <summary>
    /// After the experience flyer, player info is refreshed. The chain continues to the population
    /// flyer when people_num is nonzero, and the record is cleared otherwise.
    /// </summary>
    public void OnAnimationEnd_MoFaLi()
    {
        this.ani_MoFaLiFlying.gameObject.SetActive(false);

        this.ani_MoFaLiFlying.Stop();
        UISystemMain.Instance.UIMainInfo.SetPlayerInfo();

        if (this.CompleteBuild.people_num != 0)
        {
            //播放人口动画音效
            Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", o =>
            {
                Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1f);
            });

            this.ani_RenKouFlying.gameObject.SetActive(true);
            this.ani_RenKouFlying.Play(UISystemMain.Instance.UIMainInfo.PopulationPosition);
            this.ani_RenKouFlying.SetTxtNumber(this.CompleteBuild.people_num);
        }
        else
        {
            _completeBuild = null;
        }
    }

    /// <summary>
    /// This ends the chain: it hides the population flyer, drops the reward record and refreshes
    /// the population display.
    /// </summary>
    public void OnAnimationEnd_RenKou()
    {
        this.ani_RenKouFlying.gameObject.SetActive(false);
        this.ani_RenKouFlying.Stop();
        _completeBuild = null;
        UISystemMain.Instance.UIMainInfo.SetPopulation();
    }
    #endregion

    #region 各种隐藏动画
    /// <summary>
    /// This stops and hides the arrow animation only when it is active, so calling it when idle
    /// does nothing.
    /// </summary>
    public void HideBuildingArrow()
    {
        if (this.ani_BuildingUpgrade.gameObject.activeSelf)
        {
            this.ani_BuildingUpgrade.Stop();
            this.ani_BuildingUpgrade.gameObject.SetActive(false);
        }
    }

    #endregion
}
