/*
 * Counts a remaining time down in seconds of game time, redrawing the text and the progress bar
 * each frame. At zero it passes the timer type to the owning building's finish handler. While no
 * countdown runs, Update keeps calling StartConstruction. Once a house or community building is in
 * Building status with a nonzero UserBuildID, that method starts a Building countdown from the
 * building's own remaining and total times. No code shown clears _isConstructionStarted after
 * BeginCountDown sets it, so this automatic start happens at most once per component. GetIsFinish
 * is only the inverse of the counting flag, so it is also true before any countdown has begun.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建筑倒计时（秒，游戏时间）：到时通知所属建筑；建造中的建筑在加载后或购买确认后自动开始建造倒计时
/// </summary>
public class BuildingUITimer : MonoBehaviour
{
    //倒计时显示面板
    [SerializeField]
    private GameObject ui_Panel;
    //剩余时间文本
    [SerializeField]
    private Text txt_Time;
    //进度条
    [SerializeField]
    private Image img_Process;

    private BuildingObjectBase _building;
    private ETimerType _type;
    private float _remainTime;
    private int _totalTime;
    private bool _isCounting;
    private bool _isConstructionStarted;

    public void Init(BuildingObjectBase building)
    {
        _building = building;
    }

    public void Show(bool isShow)
    {
        ui_Panel.SetActive(isShow);
    }

    public void SetTotalTimesAndType(int remainTime, int totalTime, ETimerType type)
    {
        _remainTime = remainTime;
        _totalTime = totalTime;
        _type = type;
        Refresh();
    }

    public void BeginCountDown()
    {
        _isCounting = true;
        _isConstructionStarted = true;
    }

    public bool GetIsFinish()
    {
        return !_isCounting;
    }

    private void Update()
    {
        if (!_isCounting)
        {
            StartConstruction();
            return;
        }

        _remainTime -= Time.deltaTime;
        if (_remainTime > 0f)
        {
            Refresh();
            return;
        }

        // The time is clamped at zero, so the last frame shows 00:00 and a full bar even when
        // deltaTime overshoots the remaining time.
        _remainTime = 0f;
        _isCounting = false;
        Refresh();
        OnCountdownFinished();
    }

    //已确认的建造中建筑（有服务器编号）开始建造倒计时
    private void StartConstruction()
    {
        if (_isConstructionStarted || _building == null || _building.Status != EBuildingStatus.Building || _building.UserBuildID == 0)
        {
            return;
        }

        if (_building is BuildingHouseObject house)
        {
            SetTotalTimesAndType(house.RemainTime, house.TotalTime, ETimerType.Building);
        }
        else if (_building is BuildingCommunityObject community)
        {
            SetTotalTimesAndType(community.RemainTime, community.TotalTime, ETimerType.Building);
        }
        Show(true);
        BeginCountDown();
    }

    private void OnCountdownFinished()
    {
        if (_building is BuildingBaseCampObject baseCamp)
        {
            baseCamp.OnTimerCountdownFinishedInBaseCamp();
        }
        else if (_building is BuildingHouseObject house)
        {
            house.OnTimerCountdownFinished(_type);
        }
        else if (_building is BuildingCommunityObject community)
        {
            community.OnTimerCountdownFinished(_type);
        }
    }

    private void Refresh()
    {
        int day, hour, minute, second;
        // Partial seconds round up, so 4.2 s left gives FloorToInt(5.199) = 5 and shows 00:05,
        // while exactly 4.0 gives FloorToInt(4.999) = 4.
        TimeExtensions.ParseTime(Mathf.FloorToInt(_remainTime + 0.999f), out day, out hour, out minute, out second);
        // Days are folded into the hours, so 1 day and 2 h shows as 26:mm:ss. The hours field is
        // left out entirely when it is zero, giving mm:ss.
        txt_Time.text = (day * 24 + hour > 0 ? (day * 24 + hour).ToString("00") + ":" : string.Empty) + minute.ToString("00") + ":" + second.ToString("00");
        // With no total time the bar stays empty instead of dividing by zero. For example, 30 s
        // left of 120 s fills the bar to 1 - 30/120 = 0.75.
        img_Process.fillAmount = _totalTime > 0 ? 1f - _remainTime / _totalTime : 0f;
    }
}
