/*
 * Drives one placed house on the tile map. It sets up its state, area and timer from server
 * values, reacts to tap, long-tap and drag gestures, and sends complete, upgrade and move requests
 * through the HttpMessage singleton. A long tap only plays the arrow animation; the house becomes
 * the manager's edit building with status Editing when that animation ends. Drags then snap the
 * house to cells and recolour it by whether its area fits, and SetPos commits or rolls back the
 * move through the area helper. Countdown ends and the completion reward chain of flying
 * animations change Status, which the base class forwards to the status display.
 */
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using Candy;
using Debug = Candy.Debug;

public class BuildingHouseObject : BuildingObjectBase
{
    //建筑的级别
    [SerializeField]
    private int _level;
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    //倒计时剩余的时间
    [SerializeField]
    private int _remainTime;
    public int RemainTime
    {
        get { return _remainTime; }
        private set { _remainTime = value; }
    }

    //倒计时总时间
    [SerializeField]
    private int _totalTime;
    public int TotalTime
    {
        get { return _totalTime; }
        private set { _totalTime = value; }
    }

    [SerializeField]
    private BuildingUITimer ui_Timer;

    //长按后建筑升级状态，用于记录点击松开后的状态
    public EBuildingStatus LastBuildingStatus = EBuildingStatus.Normal;
    //升级完成气球动画结束
    public bool AniQiQiuFinish = false;

    /// <summary>
    /// Order matters: base.Init must run first because it stores the manager and position that
    /// ob_Area.Init reads when it maps its cells, and ob_Status.SetSROrder uses the same cell. The
    /// status number is cast straight to EBuildingStatus with no range check.
    /// </summary>
    public void Init(BuildingObjectManager manager, int id, EBuildings mark, int status, int level, Vector3Int position, int userBuildID, int remainTime, int totalTime)
    {
        base.Init(manager, id, mark, position);
        //状态
        Status = (EBuildingStatus)status;
        //级别
        Level = level;
        UserBuildID = userBuildID;
        //剩余时间
        RemainTime = remainTime;
        //总时间
        TotalTime = totalTime;
        //占用区域
        ob_Area.Init(this);
        //状态
        ob_Status.Init(this);
        ui_Timer.Init(this);
        //长按后显示的信息面板
        ShowInfoUI(false);
        //本物体层级Order设置
        ob_Status.SetSROrder(position);

        //表示这是一个新创建的物体，是通过商城界面中点击创建的
        if (BuildingObjectManager.Instance.CurrentSpawnBuilding != null)
        {
            //检测是否和已有物体有重叠
            if (ob_Area.GetIsCanMove() == true)
            {
                // This branch runs whenever any building is being spawned, not only this one.
                // White with buying allowed means every occupied cell is free or already this
                // building's; red disallows buying.
                ob_Status.SetImgsColor(Color.white);
                UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(true);
            }
            else
            {
                ob_Status.SetImgsColor(Color.red);
                UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(false);
            }
            // Z -2 moves the object off the z 0 plane that Init and the position setters use for
            // placed buildings.
            SetGoPosZ(-2);
        }

        //新手引导判断，如果步骤符合
        if (CommData.UserNewStepInfo != null
            && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.S12_InBuilding       //在12和13步骤的时候有特殊功能
            && CommData.UserNewStepInfo.new_step_2 <= (int)ENoviceGuidanceStep.S13_BuildFinish
            && CommData.UserNewStepInfo.build!=null)
        {
            // The guidance hand appears only when the saved step is S12 through S13 inclusive and
            // the guidance build's mark string equals this building's Mark name. For example, a
            // mark of baseCamp matches only a building whose Mark is EBuildings.baseCamp.
            if (CommData.UserNewStepInfo.build.mark.Equals(this.Mark.ToString()))
            {
                ShowDeicticHandAnimation(true);
            }
        }
    }

    /// <summary>
    /// First closes the info panel of whichever house or community building was last picked. It
    /// then leaves without starting edit mode while a building is spawning, any building is being
    /// edited, or this one is Finished or Editing. Otherwise it starts the arrow animation, and
    /// that animation's end handler does the actual switch to edit mode.
    /// </summary>
    public void OnLongTap()
    {
        //如果有正在显示的信息面板，则取消显示
        if (_manager.CurrentPickedBuilding != null)
        {
            if (_manager.CurrentPickedBuilding is BuildingCommunityObject)
            {
                (_manager.CurrentPickedBuilding as BuildingCommunityObject).HideUIInfo();
            }
            else if (_manager.CurrentPickedBuilding is BuildingHouseObject)
            {
                (_manager.CurrentPickedBuilding as BuildingHouseObject).HideUIInfo();
            }

            _manager.CurrentPickedBuilding = null;
        }

        //如果当前正在建造,则直接跳过该方法
        if (_manager.CurrentSpawnBuilding != null)
        {
            return;
        }

        if (_manager.CurrentEditBuilding != null)
        {
            return;
        }

        //如果房屋当前是建造完成的状态，则不能进行编辑模式
        if (Status == EBuildingStatus.Finished)
        {
            return;
        }
        if (Status == EBuildingStatus.Editing)
        {
            return;
        }
        //开始播放箭头动画
        OnAnimationStart_BuildingArrow();
    }

    /// <summary>
    /// Acts only when the panel is visible, so on a building whose panel is already hidden the
    /// shared UIBuildingInfo is left untouched.
    /// </summary>
    public void HideUIInfo()
    {
        //如果已经显示，表明当前的物体是最近点击过的，则执行隐藏动作
        if (ui_Info.activeSelf == true)
        {
            ShowInfoUI(false);
            //隐藏信息UI
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingInfo != null)
            {
                UISystemMain.Instance.UIBuildingInfo.Show(false);
            }
        }
    }

    /// <summary>
    /// The texts are refreshed on hide as well as on show. The level label is the number followed
    /// by 级, so level 3 shows 3级.
    /// </summary>
    public void ShowInfoUI(bool isShow)
    {
        ui_Info.SetActive(isShow);
        txt_InfoLevel.text = _level + "级";
        txt_InfoName.text = base.Name;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// Normal forwards the tap to the manager. Finished advances guidance to S13 when the step is
    /// in the unfinished range, starts the flying animation and asks the server to complete the
    /// build by UserBuildID. The Upgrade check sits after the switch, so a tap in Upgrade status
    /// moves to Building and starts an Upgrade timer with remaining 20 and total 0.
    /// </summary>
    public void OnTap()
    {
        switch (base.Status)
        {
            case EBuildingStatus.Normal:
                _manager.OnObjectTouch(this, EBuildingTouchType.Tap);
                break;
            case EBuildingStatus.Finished:
                //新手引导，点击
                if (CommData.UserNewStepInfo != null
                    && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished
                    && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished
                    && UISystemMain.Instance != null
                    && UISystemMain.Instance.UINoviceGuidance != null
                    && Singleton<HttpMessage>.Instance != null)
                {
                    Singleton<HttpMessage>.Instance.NewStep(ENoviceGuidanceStep.S13_BuildFinish);
                    UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.S13_BuildFinish);
                }

                //飞气球动画
                ob_Status.OnAnimationStart_BuildingQiQiuFlying();

                Singleton<HttpMessage>.Instance.CompleteBuild(UserBuildID);
                break;
        }

        if (Status == EBuildingStatus.Upgrade)
        {
            Status = EBuildingStatus.Building;
            ShowUITimer(20, 0, ETimerType.Upgrade);
        }
    }

    public void OnGestureDragStart(Gesture gesture)
    {
        if (_manager!=null)
        {
            _manager.OnObjectTouch(this, EBuildingTouchType.Drag);
        }
    }

    public void OnGestureDrag(Gesture gesture)
    {
        //当有多个手指碰触的时候不作任何处理
        if (gesture.touchCount > 1 || _manager == null || Status != EBuildingStatus.Editing)
        {
            return;
        }

        //在Tmx中计算出来的坐标，
        Vector3Int tmxPos = _manager.Tilemap.WorldToCell(gesture.GetTouchToWorldPoint(0f));
        //将Tmx坐标转换为世界坐标
        Vector3 vNewPos = _manager.Tilemap.CellToWorld(tmxPos);
        // WorldToCell followed by CellToWorld snaps the building onto a cell position. Z is set to
        // 0 here and only raised to -2 after the area cells and sort order are updated.
        gameObject.transform.position = new Vector3(vNewPos.x, vNewPos.y, 0);
        //设置占用空间
        base.ob_Area.SetSpaceUsagePos();
        //设置层级SORDER
        base.ob_Status.SetSROrder(tmxPos);
        //高度Z
        SetGoPosZ(-2);
        //判断是否需要移动相机的位置
        if (CameraController.Instance != null)
        {
            Vector3 screenPos = CameraController.Instance.MainCamera.WorldToViewportPoint(gameObject.transform.position);
            // Viewport coordinates run from 0 to 1. A position inside the central 0.2 to 0.8 band
            // on both axes calls Follow with false; anything nearer an edge, for example x 0.9,
            // calls it with true.
            if (screenPos.x > 0.2f && screenPos.x < 0.8f && screenPos.y > 0.2f && screenPos.y < 0.8f)
            {
                CameraController.Instance.Follow(false, gameObject.transform.position);
            }
            else
            {
                CameraController.Instance.Follow(true, gameObject.transform.position);
            }
        }

        if (ob_Area.GetIsCanMove() == true)
        {
            // CurrentPos holds the dragged cell only while every area cell fits; otherwise it
            // falls back to the committed InitPos. The recycle and buy buttons follow the same
            // test.
            CurrentPos = new Vector3Int(tmxPos.x, tmxPos.y,0);
            //修改颜色
            ob_Status.SetImgsColor(Color.white);
            UISystemMain.Instance.UIBuildingEdit.CanRecycleBuildingPlace(true);
            UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(true);
        }
        else
        {
            CurrentPos = InitPos;
            ob_Status.SetImgsColor(Color.red);
            //如果该物体不能和当前位置匹配，则回收按钮不能继续使用
            UISystemMain.Instance.UIBuildingEdit.CanRecycleBuildingPlace(false);
            UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(false);
        }
        if (_manager!=null)
        {
            // The manager is told about every drag step, as well as about the drag start and end.
            _manager.OnObjectTouch(this, EBuildingTouchType.Drag);
        }
    }

    public void OnGestureDragEnd(Gesture gesture)
    {
        if (_manager != null)
        {
            _manager.OnObjectTouch(this, EBuildingTouchType.Drag);
        }
    }

    /// <summary>
    /// Upgrade returns the house to Normal and reports the upgrade with UserBuildID and Index.
    /// Building becomes Finished; if this house is the one being edited, the pending move is
    /// committed or rolled back through SetPos and edit mode is closed. The timer UI is hidden for
    /// every timer type.
    /// </summary>
    public void OnTimerCountdownFinished(ETimerType eTimer)
    {
        Debug.Log("建筑的倒计时结束！");

        //到时间的时候应该转换状态
        switch (eTimer)
        {
            case ETimerType.Upgrade:
                Status = EBuildingStatus.Normal;
                Singleton<HttpMessage>.Instance.UpgradeBuild(UserBuildID, Index);
                break;
            case ETimerType.Building:
                base.Status = EBuildingStatus.Finished;
                LastBuildingStatus = base.Status;
                if (_manager.CurrentEditBuilding != null 
                    && _manager.CurrentEditBuilding==this)
                {
                    SetPos();
                    UISystemMain.Instance.UIBuildingEdit.ShowRecyclePanel(false, true);
                    _manager.CurrentEditBuilding = null;
                    BuildingObjectManager.Instance._GeziTmx.SetActive(false);

                    UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
                }
                break;
        }

        ui_Timer.Show(false);
    }

    //恢复到最初的位置
    public void SetInitPos()
    {
        // Rollback: CurrentPos, the transform and the area's current cells all go back to InitPos,
        // the overlay becomes invisible, and the server is sent InitPos. The occupancy marks are
        // left as they are.
        CurrentPos = InitPos;
        Vector3 vNewPos = _manager.Tilemap.CellToWorld(InitPos);
        gameObject.transform.position = new Vector3(vNewPos.x, vNewPos.y, 0);
        ob_Area.SetSpaceUsagePos();
        ob_Area.SetAreaColor(0f);
        Singleton<HttpMessage>.Instance.MoveBuild(UserBuildID, InitPos);
        //SortOrder设置根据Y轴来定
        SetBuildingSortOrder(InitPos);
    }

    //设置最终位置
    public void SetFinalPos()
    {
        // Commit: SetMark frees the previously marked cells and marks the current ones. InitPos
        // then becomes CurrentPos, so later rollbacks return here, and the server receives the new
        // cell.
        ob_Area.SetAreaColor(0f);
        ob_Area.SetMark();
        InitPos = CurrentPos;
        Vector3 vNewPos = _manager.Tilemap.CellToWorld(CurrentPos);
        gameObject.transform.position = new Vector3(vNewPos.x, vNewPos.y, 0);
        Singleton<HttpMessage>.Instance.MoveBuild(UserBuildID, CurrentPos);
        //SortOrder设置根据Y轴来定
        SetBuildingSortOrder(InitPos);
    }

    //设置位置
    public void SetPos()
    {
        // Fit is checked again instead of being taken from the last drag step, so SetFinalPos only
        // runs when each cell is free or owned by this building.
        if (ob_Area.GetIsCanMove() == true)
        {
            SetFinalPos();
        }
        else
        {
            SetInitPos();
        }
    }

    public void ClearMark()
    {
        ob_Area.ClearMark();
    }

    /// <summary>
    /// The arguments go to the timer in the order remaining, total, type, and the countdown starts
    /// at once.
    /// </summary>
    public void ShowUITimer(int remainTimes, int totalTime, ETimerType eTimer)
    {
        ui_Timer.SetTotalTimesAndType(remainTimes, totalTime, eTimer);
        ui_Timer.Show(true);
        ui_Timer.BeginCountDown();
    }

    #region 与本类中的动画相关的事件
    public void OnAnimationStart_BuildingArrow()
    {
        //显示当前建筑升级箭头的gameObject
        ani_BuildingUpgrade.gameObject.SetActive(true);
        ani_BuildingUpgrade.Play(false);
    }
    /// <summary>
    /// Entering edit mode: LastBuildingStatus saves the status held before the switch to Editing.
    /// The placement grid is shown, and the manager records this house as its edit building with
    /// AfterLongTapDrag set.
    /// </summary>
    public void OnAnimationEnd_BuildingArrow()
    {
        //显示信息UI
        ShowInfoUI(true);
        //停止建筑提升箭头
        ani_BuildingUpgrade.Stop();
        ani_BuildingUpgrade.gameObject.SetActive(false);
        _manager.CurrentEditBuilding = this;
        //显示位置放置方格
        BuildingObjectManager.Instance._GeziTmx.SetActive(true);
        _manager.AfterLongTapDrag = true;

        LastBuildingStatus = base.Status;
        //编辑状态
        Status = EBuildingStatus.Editing;
        //高度Z
        SetGoPosZ(-2);
        //显示右边的回收处理面板
        if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingEdit != null)
        {
            UISystemMain.Instance.UIBuildingEdit.ShowRecyclePanel(true, true);
        }


    }

    /// <summary>
    /// Stores the server's completion data. The reward animation starts here only if AniQiQiuFinish
    /// is already true, and the flag is reset so one completion starts it once.
    /// </summary>
    public void FinishCompleteBuild(CompleteBuild completeBuild)
    {
        _completeBuild = completeBuild;

        //执行完气球动画之后才能动画提升

            if (AniQiQiuFinish == true)
        {
            AniQiQiuFinish = false;
            OnAnimationStart_MoFaLi();
        }

    }

    /// <summary>
    /// xp_get takes priority. If it is nonzero, only the first animation plays now and the
    /// population animation follows from its end handler. If only people_num is nonzero, the
    /// population animation plays directly; if both are zero, nothing starts.
    /// </summary>
    public void OnAnimationStart_MoFaLi()
    {
        if (CompleteBuild.xp_get != 0)
        {
            Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", (o) => {
                Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1);
            });
            ani_MoFaLiFlying.gameObject.SetActive(true);
            ani_MoFaLiFlying.Play(UISystemMain.Instance.UIMainInfo.ExperiencePosition);
        }
        else if (CompleteBuild.people_num != 0)
        {
            Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", (o) => {
                Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1);
            });
            ani_RenKouFlying.gameObject.SetActive(true);
            ani_RenKouFlying.Play(UISystemMain.Instance.UIMainInfo.PopulationPosition);
            ani_RenKouFlying.SetTxtNumber(CompleteBuild.people_num);
        }
    }

    /// <summary>
    /// Second step of the reward chain: refreshes the player info, then either plays the population
    /// animation or, when there is no population reward, drops the completion data.
    /// </summary>
    public void OnAnimationEnd_MoFaLi()
    {
        ani_MoFaLiFlying.gameObject.SetActive(false);
        ani_MoFaLiFlying.Stop();
        UISystemMain.Instance.UIMainInfo.SetPlayerInfo();
        if (CompleteBuild.people_num != 0)
        {
            Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", (o) => {
                Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1);
            });
            ani_RenKouFlying.gameObject.SetActive(true);
            ani_RenKouFlying.Play(UISystemMain.Instance.UIMainInfo.PopulationPosition);
            ani_RenKouFlying.SetTxtNumber(CompleteBuild.people_num);
        }
        else
        {
            _completeBuild=null;
        }
    }

    /// <summary>
    /// Last step of the chain: the completion data is cleared and the population display is
    /// refreshed.
    /// </summary>
    public void OnAnimationEnd_RenKou()
    {
        ani_RenKouFlying.gameObject.SetActive(false);
        ani_RenKouFlying.Stop();
        _completeBuild = null;
        UISystemMain.Instance.UIMainInfo.SetPopulation();
    }

    /// <summary>
    /// Does nothing when the arrow object is already inactive.
    /// </summary>
    public void HideBuildingArrow()
    {
        if (ani_BuildingUpgrade.gameObject.activeSelf == true)
        {
            ani_BuildingUpgrade.Stop();
            ani_BuildingUpgrade.gameObject.SetActive(false);
        }
    }
    #endregion
}
