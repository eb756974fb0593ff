/*
 * Shows a transient tip in a colour set by its type, with an optional dimming mask. A coroutine
 * hides it after a delay and then runs the callback. Each Show call stops any pending hide, so
 * only the latest tip's timer and callback apply.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI界面系统：基础UI提示框
/// </summary>
public class UIMessageTips : UIBase
{
    //界面背景遮罩
    [SerializeField]
    private Image img_Mask;
    //提示文本
    [SerializeField]
    private Text txt_Content;

    //提示框
    private IEnumerator ie_OnDisplaying;

    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="isShow">是否显示</param>
    /// <param name="contents">文本内容</param>
    /// <param name="type">显示样式</param>
    /// <param name="delay">显示时间</param>
    /// <param name="callback">提示回调函数</param>
    /// <param name="isShowMask">是否显示背景遮罩</param>
    /// <param name="maskTransparency">背景遮罩透明度</param>
    public void Show(bool isShow, string contents = "", ETipsType type = ETipsType.Normal, float delay = 2f, System.Action callback = null, bool isShowMask = false, float maskTransparency = 0.5f)
    {
        img_Mask.gameObject.SetActive(isShowMask);
        Color maskColor = img_Mask.color;
        maskColor.a = maskTransparency;
        img_Mask.color = maskColor;

        this.gameObject.SetActive(isShow);

        txt_Content.text = contents;

        Color txtColor = Color.black;
        // Any type not listed keeps black.
        switch (type)
        {
            case ETipsType.Normal:
                txtColor = Color.black;
                break;
            case ETipsType.Warning:
                txtColor = new Color(1f, 0.6f, 0f);
                break;
            case ETipsType.Error:
                txtColor = Color.red;
                break;
        }
        txt_Content.color = txtColor;

        if (ie_OnDisplaying != null)
        {
            // Stopping the earlier coroutine also drops its callback, so a tip that is replaced
            // never calls back.
            StopCoroutine(ie_OnDisplaying);
            ie_OnDisplaying = null;
        }

        // A delay of zero or less keeps the tip up until Show(false) is called, with no callback.
        // With isShow false no timer starts. Example: a delay of 2 hides the tip after 2 seconds
        // of scaled game time.
        if (isShow && delay > 0)
        {
            ie_OnDisplaying = OnDisplaying(delay, callback);
            StartCoroutine(ie_OnDisplaying);
        }
    }

    private IEnumerator OnDisplaying(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);

        //关闭
        this.gameObject.SetActive(false);
        //执行回调函数
        if (callback != null)
        {
            callback.Invoke();
        }
    }
}
