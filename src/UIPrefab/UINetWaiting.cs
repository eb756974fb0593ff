/*
 * A network-waiting overlay whose Show runs the base logic, then activates or deactivates the
 * object.
 */
using UnityEngine;

/// <summary>
/// UI界面系统：基础UI等待框
/// </summary>
public class UINetWaiting : UIBase
{
    #region Init

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        this.gameObject.SetActive(isShow);
    }

    #endregion
}
