/*
 * Drives a levelled building on the tile map from placement through building, upgrading and reward
 * collection. Init stores status, level and timer values and tints a freshly spawned building by
 * whether its footprint fits. Taps, long taps and EasyTouch drag gestures move it between the
 * Normal, Editing and Finished states, and the shared _manager records which building is picked,
 * spawned or being edited. A long tap plays the arrow animation, and that animation's end callback
 * puts the building into Editing. Drags snap it to tilemap cells, and SetPos then commits or
 * reverts the cell and sends it through HttpMessage.MoveBuild. Reward records (CompleteBuild or
 * UpgradeBuild) are kept until the experience and population flyer chain has played, then cleared.
 */
using Candy;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Debug = Candy.Debug;


public class BuildingCommunityObject : BuildingObjectBase
{
    /// <summary>
    /// Building level, written by Init or the public setter and shown as "N级" text by ShowInfoUI.
    /// </summary>
    [SerializeField]
    private int _level;
    /// <summary>
    /// Only Init writes this and _totalTime here, because their property setters are private.
    /// </summary>
    [SerializeField]
    private int _remainTime;
    [SerializeField]
    private int _totalTime;
    //自定义的建筑物数据结构
    private UpgradeBuildInfo _upgradeBuild;
    /// <summary>
    /// Holds the status the building had just before it entered Editing, or Finished once the build
    /// countdown has ended.
    /// </summary>
    public EBuildingStatus LastBuildingStatus = EBuildingStatus.Normal;//上一次的状态
    [SerializeField]
    protected BuildingUITimer ui_Timer;
    /// <summary>
    /// Read by FinishCompleteBuild: when true at the moment the completion reply arrives, the
    /// reward animation starts at once and the flag is reset. When false, the reply is only stored.
    /// </summary>
    public bool AniQiQiuFinish;

    public int Level
    {
        get => _level;
        set => _level = value;
    }

    public int RemainTime
    {
        get => _remainTime;
        private set => _remainTime = value;
    }

    public int TotalTime
    {
        get => _totalTime;
        private set => _totalTime = value;
    }

    public UpgradeBuildInfo UpgradeBuild
    {
        get => _upgradeBuild;
        private set => _upgradeBuild = value;
    }



    /// <summary>
    /// The int status is cast straight to EBuildingStatus. The data fields are assigned before
    /// ob_Area, ob_Status and ui_Timer are initialised with this building, and the info bar starts
    /// hidden.
    /// </summary>
    public virtual void Init(BuildingObjectManager manager, int id, EBuildings mark, int status, int level, Vector3Int position, int userBuildID, int remainTime, int totalTime)
    {
        base.Init(manager, id, mark, position);
        base.Status = (EBuildingStatus)status;
        this.Level = level;
        this.UserBuildID = userBuildID;
        this.RemainTime = remainTime;
        this.TotalTime = totalTime;
        ob_Area.Init(this);
        ob_Status.Init(this);
        ui_Timer.Init(this);
        ShowInfoUI(false);
        ob_Status.SetSROrder(position);
        if (BuildingObjectManager.Instance.CurrentSpawnBuilding != null)//判断建筑物是否从购买菜单生成的
        {
            // A white tint and an enabled buy button mean the footprint fits at the spawn cell.
            // Red means it does not.
            if (this.ob_Area.GetIsCanMove())
            {
                ob_Status.SetImgsColor(Color.white);
                UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(true);
            }
            else
            {
                ob_Status.SetImgsColor(Color.red);
                UISystemMain.Instance.UIBuildingEdit.CanBuyBuildingPlace(false);
            }
            // Uses the same z offset as the drag and edit paths.
            SetGoPosZ(-2);
        }
    }
    /// <summary>
    /// 建筑长按事件
    /// </summary>
    public void OnLongTap()
    {
        // This runs before any guard, so a long tap that is then rejected still closes another
        // building's info bar and clears the picked building.
        if (_manager.CurrentPickedBuilding != null)//如果有其他建筑物的信息条打开，则关闭
        {
            if (_manager.CurrentPickedBuilding is BuildingCommunityObject)
            {
                var building = _manager.CurrentPickedBuilding as BuildingCommunityObject;
                building.HideUIInfo();
            }
            else if (_manager.CurrentPickedBuilding is BuildingHouseObject)
            {
                var building = _manager.CurrentPickedBuilding as BuildingHouseObject;
                building.HideUIInfo();
            }
            _manager.CurrentPickedBuilding = null;
        }

        if (_manager.CurrentSpawnBuilding != null)//刚从购买菜单中生成的不能编辑
        {
            return;
        }

        if (_manager.CurrentEditBuilding != null)//长按编辑菜单中有建筑，其他建筑不能编辑
        {
            return;
        }

        // Only Finished and Editing are rejected here; any other status goes on to the arrow
        // animation. The switch into Editing happens later, in OnAnimationEnd_BuildingArrow.
        if (Status == EBuildingStatus.Finished || Status == EBuildingStatus.Editing)//非Normal和Selected状态的建筑不能编辑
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
        if (ui_Info.activeSelf)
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

    /// <summary>
    /// The level and name texts are rewritten on every call, including when the bar is being
    /// hidden.
    /// </summary>
    public void ShowInfoUI(bool isShow)
    {
        ui_Info.SetActive(isShow);

        txt_InfoLevel.text = Level + "级";

        txt_InfoName.text = Name;

        // For a base camp, the timer and the produce UI are never shown together. Showing the info
        // bar hides both. Hiding it shows the produce UI if the timer has finished, and the timer
        // otherwise.
        if (this is BuildingBaseCampObject)
        {
            BuildingBaseCampObject building = this as BuildingBaseCampObject;

            if (isShow)
            {
                ui_Timer.Show(false);
                building.ShowProduceUI(false);
            }
            else
            {
                if (ui_Timer.GetIsFinish())
                {
                    building.ShowProduceUI(true);
                    ui_Timer.Show(false);
                }
                else
                {
                    building.ShowProduceUI(false);
                    ui_Timer.Show(true);
                }
            }
        }
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// A Finished building may first advance the novice guide, when new_step_2 is at least
    /// Unfinished and below Finished. It then sends the completion request and starts the balloon
    /// animation on ob_Status. Normal forwards the tap to the manager, and any other status is
    /// ignored.
    /// </summary>
    public virtual void OnTap()
    {
        switch (Status)
        {
            case EBuildingStatus.Finished:
                if (CommData.UserNewStepInfo != null)
                {          //建造完成领取第1个建筑
                    if (CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
                    {
                        if (UISystemMain.Instance != null && UISystemMain.Instance.UINoviceGuidance != null && HttpMessage.Instance != null)
                        {
                            HttpMessage.Instance.NewStep(ENoviceGuidanceStep.S13_BuildFinish);
                            UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.S13_BuildFinish);
                        }
                    }
                }
                HttpMessage.Instance.CompleteBuild(UserBuildID);
                //播放气球动画
                ob_Status.OnAnimationStart_BuildingQiQiuFlying();
                break;
            case EBuildingStatus.Normal:
                this._manager.OnObjectTouch(this, EBuildingTouchType.Tap);
                break;
        }
    }

    /// <summary>
    /// 建筑拖动开始事件
    /// </summary>
    /// <param name="gesture"></param>
    public void OnGestureDragStart(Gesture gesture)
    {
        if (_manager != null)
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
        // Multi-touch input is ignored, so a two-finger gesture never moves the building.
        if (gesture.touchCount > 1)
        {
            return;
        }

        if (_manager == null)
        {
            return;
        }

        // Only a building that the long-tap flow has put into Editing can be dragged.
        if (this.Status != EBuildingStatus.Editing)
        {
            return;
        }

        // The touch point is snapped to its cell and converted back to that cell's world origin,
        // so the building jumps from cell to cell instead of following the finger smoothly.
        Vector3Int currentPosition = _manager.Tilemap.WorldToCell(gesture.GetTouchToWorldPoint(0));
        Vector3 worldPosition = _manager.Tilemap.CellToWorld(currentPosition);
        this.gameObject.transform.position = new Vector3(worldPosition.x, worldPosition.y, 0);
        ob_Area.SetSpaceUsagePos();
        ob_Status.SetSROrder(currentPosition);
        SetGoPosZ(-2);


        if (CameraController.Instance != null)
        {
            Vector3 pos = CameraController.Instance.MainCamera.WorldToViewportPoint(this.gameObject.transform.position);

            // The viewport position is checked against the central box from 0.2 to 0.8 on both
            // axes. For example, (0.5, 0.5) calls Follow(false), while (0.9, 0.5) calls
            // Follow(true).
            if (pos.x > 0.2f && pos.x < 0.8f  && pos.y > 0.2f && pos.y < 0.8f)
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
            ob_Status.SetImgsColor(Color.white);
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

        // The manager is told about the drag only after CurrentPos and the edit buttons are
        // updated for this step.
        if (_manager != null)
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
    /// 到时间了，切换状态
    /// </summary>
    /// <param name="eTimer">倒计时的类型</param>
    public void OnTimerCountdownFinished(ETimerType eTimer)
    {
        Debug.Log("建筑的倒计时结束！");

        // Upgrade returns the building to Normal and starts the reward animation. Building marks
        // it Finished. If the building is the one being edited at that moment, its position is
        // committed or reverted, the recycle panel and grid are closed, and editing ends.
        switch (eTimer)
        {
            case ETimerType.Upgrade:
                this.Status = EBuildingStatus.Normal;//升级完成，改建筑状态
                OnAnimationStart_MoFaLi();//播放收获动画
                break;
            case ETimerType.Building:
                this.Status = EBuildingStatus.Finished;//建造完成，改建筑状态
                LastBuildingStatus = Status;
                if (_manager.CurrentEditBuilding != null && _manager.CurrentEditBuilding == this)
                {
                    this.SetPos();
                    UISystemMain.Instance.UIBuildingEdit.ShowRecyclePanel(false, true);
                    _manager.CurrentEditBuilding = null;
                    BuildingObjectManager.Instance._GeziTmx.SetActive(false);
                    UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
                }
                break;
            default:
                break;
        }
        // The timer is hidden for every timer type, including unknown ones.
        ui_Timer.Show(false);
    }

    /// <summary>
    /// This reverts to the last committed cell. It snaps the transform there, moves the footprint,
    /// resets the area colour, and still sends MoveBuild with InitPos.
    /// </summary>
    public void SetInitPos()
    {
        CurrentPos = InitPos;
        Vector3 setWorldPos = _manager.Tilemap.CellToWorld(InitPos);
        this.gameObject.transform.position = new Vector3(setWorldPos.x, setWorldPos.y, 0);
        ob_Area.SetSpaceUsagePos();
        ob_Area.SetAreaColor(0); //把状态设回普通状态
        HttpMessage.Instance.MoveBuild(UserBuildID, InitPos);
    }

    public void SetFinalPos()
    {
        // SetMark is called while InitPos still holds the old cell. Assigning CurrentPos to
        // InitPos afterwards makes this cell the new point that later reverts return to.
        ob_Area.SetMark();
        ob_Area.SetAreaColor(0); //把状态设回普通状态
        InitPos = CurrentPos;
        Vector3 setWorldPos = _manager.Tilemap.CellToWorld(CurrentPos);
        this.gameObject.transform.position = new Vector3(setWorldPos.x, setWorldPos.y, 0);
        HttpMessage.Instance.MoveBuild(UserBuildID, CurrentPos);
    }

    /// <summary>
    /// GetIsCanMove is evaluated at the time of the call, so a building released on a blocked cell
    /// goes back to InitPos.
    /// </summary>
    public void SetPos()
    {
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

    /// <summary>
    /// 显示进度条
    /// </summary>
    /// <param name="remainTimes">剩余时间（分钟）</param>
    /// <param name="totalTime">总共需要化费的时间（分钟）</param>
    public void ShowUITimer(int remainTimes, int totalTime, ETimerType eTimer)
    {
        // The remaining time, total time and timer type are set before the timer is shown and the
        // countdown begins. The same ETimerType reaches OnTimerCountdownFinished.
        ui_Timer.SetTotalTimesAndType(remainTimes, totalTime, eTimer);
        ui_Timer.Show(true);
        ui_Timer.BeginCountDown();
    }


    #region 播放各种升级动画
    public void OnAnimationStart_BuildingArrow()
    {
        this.ani_BuildingUpgrade.gameObject.SetActive(true);
        this.ani_BuildingUpgrade.Play(false);
    }

    /// <summary>
    /// This is the second half of a long tap. It shows the info bar, makes this the manager's
    /// CurrentEditBuilding, shows the _GeziTmx grid and sets AfterLongTapDrag. It records the prior
    /// status in LastBuildingStatus before switching to Editing.
    /// </summary>
    public void OnAnimationEnd_BuildingArrow()
    {
        this.ShowInfoUI(true); 
        this.ani_BuildingUpgrade.Stop();
        this.ani_BuildingUpgrade.gameObject.SetActive(false);
        this._manager.CurrentEditBuilding = this;
        BuildingObjectManager.Instance._GeziTmx.SetActive(true);
        this._manager.AfterLongTapDrag = true;
        SetGoPosZ(-2);

        LastBuildingStatus = Status;
        this.Status = EBuildingStatus.Editing;

        if (UISystemMain.Instance != null)
        {
            if (UISystemMain.Instance.UIBuildingEdit != null)
            {
                // The second argument is false for a base camp and true for every other building.
                UISystemMain.Instance.UIBuildingEdit.ShowRecyclePanel(true, !(this is BuildingBaseCampObject));
            }
        }
    }

    public void FinishCompleteBuild(CompleteBuild completeBuild)
    {
        // The reward record is kept either way, so a later OnAnimationStart_MoFaLi call can still
        // play it.
        _completeBuild = completeBuild;

        if (AniQiQiuFinish)
        {
            AniQiQiuFinish = false;
            OnAnimationStart_MoFaLi();
        }
    }

    /// <summary>
    /// This only stores the upgrade reward. It is played when the Upgrade countdown ends and
    /// OnAnimationStart_MoFaLi runs.
    /// </summary>
    public void UpgradeCompleteBuild(UpgradeBuildInfo upgradeBuildInfo)
    {
        _upgradeBuild = upgradeBuildInfo;
    }


    //播放经验条动画
    public void OnAnimationStart_MoFaLi()
    {
        if (this.CompleteBuild != null)
        {
            if(this.CompleteBuild.xp_get != 0)
            {
                //播放经验动画音效
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", o =>
                {
                    Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1f);
                });

                this.ani_MoFaLiFlying.gameObject.SetActive(true);
                this.ani_MoFaLiFlying.Play(UISystemMain.Instance.UIMainInfo.ExperiencePosition);
            }
            else if(this.CompleteBuild.people_num != 0)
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

        if (UpgradeBuild != null)
        {
            if (UpgradeBuild.magic_exp != 0)
            {
                //播放经验动画音效
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", o =>
                {
                    Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1f);
                });

                this.ani_MoFaLiFlying.gameObject.SetActive(true);
                this.ani_MoFaLiFlying.Play(UISystemMain.Instance.UIMainInfo.ExperiencePosition);
            }
            else if (UpgradeBuild.people_num != 0)
            {
                //播放人口动画音效
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", o =>
                {
                    Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1f);
                });

                this.ani_RenKouFlying.gameObject.SetActive(true);
                this.ani_RenKouFlying.Play(UISystemMain.Instance.UIMainInfo.PopulationPosition);
                this.ani_RenKouFlying.SetTxtNumber(UpgradeBuild.people_num);
            }
            else
            {
                _upgradeBuild = null;
            }
        }
    }

    /// <summary>
    /// After the experience flyer ends, player info is refreshed and the chain continues to the
    /// population flyer when people_num is nonzero. Otherwise the record is cleared here, because
    /// no later step will run.
    /// </summary>
    public void OnAnimationEnd_MoFaLi()
    {
        this.ani_MoFaLiFlying.gameObject.SetActive(false);

        this.ani_MoFaLiFlying.Stop();
        UISystemMain.Instance.UIMainInfo.SetPlayerInfo();

        if (this.CompleteBuild != null)
        {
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

        if (UpgradeBuild != null)
        {
            if (UpgradeBuild.people_num != 0)
            {
                //播放人口动画音效
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards", o =>
                {
                    Singleton<AudioManager>.Instance.PlayMultipleSound(o, false, 1f);
                });

                this.ani_RenKouFlying.gameObject.SetActive(true);
                this.ani_RenKouFlying.Play(UISystemMain.Instance.UIMainInfo.PopulationPosition);
                this.ani_RenKouFlying.SetTxtNumber(UpgradeBuild.people_num);
            }
            else
            {
                _upgradeBuild = null;
            }
        }
    }

    /// <summary>
    /// This is the last step of the reward chain. It refreshes population, drops both reward
    /// records and asks HttpMessage for fresh user info.
    /// </summary>
    public void OnAnimationEnd_RenKou()
    {
        this.ani_RenKouFlying.gameObject.SetActive(false);
        this.ani_RenKouFlying.Stop();
        UISystemMain.Instance.UIMainInfo.SetPopulation();

        if (this.CompleteBuild != null)
        {
            _completeBuild = null;
        }

        if (UpgradeBuild != null)
        {
            _upgradeBuild = null;
        }

        HttpMessage.Instance.GetUserInfo();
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
