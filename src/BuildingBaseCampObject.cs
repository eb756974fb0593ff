/*
 * A base camp building that produces a collectable on a countdown. Init takes the remaining and
 * total production time from the caller and shows either the collect button (remaining time 0) or
 * a countdown timer. Tapping collect plays a sound, sends ReceiveProduce and shows the
 * network-wait panel. OnRefreshReceiveProduce hides the button, flies the icons to the crystal
 * counter and stores the next cycle length. OnAnimationEnd_ShuiJing then refreshes user info and
 * restarts the timer. CanReceiveProduce mirrors whether the button was last shown.
 */
using UnityEngine;

public class BuildingBaseCampObject : BuildingCommunityObject
{
    [SerializeField]
    private GameObject ui_Produce;
    [SerializeField]
    private GameObject ui_TimerProduce;

    [SerializeField]
    private int _produceRemainTime;
    public int ProduceRemainTime
    {
        get { return _produceRemainTime; }
        private set { _produceRemainTime = value; }
    }

    [SerializeField]
    private int _produceTime;
    public int ProduceTime
    {
        get { return _produceTime; }
        private set { _produceTime = value; }
    }

    /// <summary>
    /// Set when OnRefreshReceiveProduce starts the flying animation, so OnAnimationEnd_ShuiJing can
    /// tell a collect flight from any other flight.
    /// </summary>
    private bool _isReceiveProduce;

    public bool CanReceiveProduce = false;

    public void Init(BuildingObjectManager manager, int id, EBuildings mark, int status, int level, Vector3Int position, int userBuildID, int remainTime, int totalTime, int produceRemainTime, int produceTime)
    {
        base.Init(manager, id, mark, status, level, position, userBuildID, remainTime, totalTime);
        ProduceRemainTime = produceRemainTime;
        ProduceTime = produceTime;
        ShowProduceUI(ProduceRemainTime == 0? true: false);
        ShowTimeProduce(ProduceRemainTime, ProduceTime);
        // A finished building status overrides the check above and hides the button even when the
        // remaining time is 0.
        if(Status == EBuildingStatus.Finished)
        {
            ShowProduceUI(false);
        }
    }

    /// <summary>
    /// Next production cycle length from the last collect. Zero or less means no countdown restarts
    /// after the flight.
    /// </summary>
    private int totalTime;

    public override void Dispose()
    {
        base.Dispose();
    }

    public void ShowProduceUI(bool isShow)
    {
        ui_Produce.SetActive(isShow);
        CanReceiveProduce = isShow;
    }

    public void OnRefreshReceiveProduce(int time)
    {
        CanReceiveProduce = false;
        ShowProduceUI(false);
        ani_ShuiJingFlying.Play(UISystemMain.Instance.UIMainInfo.CrystalsPosition);
        _isReceiveProduce = true;
        totalTime = time;
    }

    void ShowTimeProduce(int remainTime, int totalTime)
    {
        // Zero or negative remaining time starts no countdown; for example, remaining 0 leaves
        // only the collect button.
        if (remainTime <=0)
        {
            return;
        }
        ui_Timer.SetTotalTimesAndType(remainTime, totalTime, ETimerType.Building);
        ui_Timer.Show(true);
        ui_Timer.BeginCountDown();
    }

    private void OnRefreshReceiveProduceFail()
    {
        ShowProduceUI(true);
        ui_Timer.Show(false);
    }

    /// <summary>
    /// 点击领取水晶按钮
    /// </summary>
    public void OnButtonClick_Crystals()
    {
        Debug.Log("点击");
        ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ReceiveRewards",
            (AudioClip o) =>
            {
                AudioManager.Instance.PlayMultipleSound(o);
            });
        HttpMessage.Instance.ReceiveProduce();

        if (UISystemMain.Instance != null && UISystemMain.Instance.UINetWaiting != null)
        {
            UISystemMain.Instance.UINetWaiting.Show(true);
        }
    }

    public void OnTimerCountdownFinishedInBaseCamp()
    {
        CanReceiveProduce = true;
        ui_Timer.Show(false);
        ui_Produce.SetActive(true);
        // The button stays hidden while this building is picked or being edited, though
        // CanReceiveProduce is already true.
        if (BuildingObjectManager.Instance.CurrentPickedBuilding != null && BuildingObjectManager.Instance.CurrentPickedBuilding == this)
        {
            ui_Produce.SetActive(false);
        }
        if (BuildingObjectManager.Instance.CurrentEditBuilding != null && BuildingObjectManager.Instance.CurrentEditBuilding == this)
        {
            ui_Produce.SetActive(false);
        }
    }

    public void OnAnimationEnd_ShuiJing()
    {
        if (_isReceiveProduce)
        {
            HttpMessage.Instance.GetUserInfo();
            _isReceiveProduce = false;
            // The restarted countdown runs a full cycle; for example, time 3600 sets remaining
            // 3600 of total 3600.
            if(totalTime > 0)
            {
                ui_Timer.SetTotalTimesAndType(totalTime, totalTime, ETimerType.Building);
                ui_Timer.Show(true);
                ui_Timer.BeginCountDown();
            }           
        }
        else
        {
            
            // A flight not started by a collect only refreshes the crystal display and starts the
            // next animation.
            UISystemMain.Instance.UIMainInfo.SetCrystals();
            OnAnimationStart_MoFaLi();
        }
    }

    public void SetProducePosition(int level)
    {
        // Both UI anchors copy the per-level layout returned by LevelPosition(level).
        ui_TimerProduce.GetComponent<RectTransform>().Copy(LevelPosition(level).TimerProducePosition);
        ui_Produce.GetComponent<Transform>().Copy(LevelPosition(level).ProducePosition);
    }
}
