/*
 * A modal message box with either one button or a left/right pair, each tied to an optional
 * callback stored until the box closes. The Show overloads fill the texts, store the callbacks and
 * switch which buttons are visible. Closing through Show(false) clears all three callbacks. Each
 * click handler copies its callback, closes the box, then invokes the copy, so the callback may
 * reopen the box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI界面系统：基础UI信息框；挂载在UI物体上
/// </summary>
public class UIMessageBox : UIBase
{
    #region Unity Inspector

    [SerializeField]
    private Text txt_Title; //标题文字
    [SerializeField]
    private Text txt_Content; //内容文字

    [SerializeField]
    private Button btn_Button; //确定按钮
    [SerializeField]
    private Text txt_Button; //确定按钮文字

    [SerializeField]
    private Button btn_LeftButton; //取消按钮
    [SerializeField]
    private Text txt_LeftButton; //取消按钮文字

    [SerializeField]
    private Button btn_RightButton; //确认按钮
    [SerializeField]
    private Text txt_RightButton; //确认按钮文字

    #endregion

    //点击事件回调
    private Action _buttonCallback;
    private Action _leftButtonCallback;
    private Action _rightButtonCallback;

    #region Init

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        this.gameObject.SetActive(isShow);

        //关闭时重置参数
        if (!isShow)
        {
            // Clearing on close means a callback stored for an earlier opening can never fire on a
            // later one.
            _buttonCallback = null;
            _leftButtonCallback = null;
            _rightButtonCallback = null;
        }
    }

    /// <summary>
    /// 显示单按键的消息框
    /// </summary>
    /// <param name="isShow">是否开启页面</param>
    /// <param name="title">标题</param>
    /// <param name="content">文本</param>
    /// <param name="buttonName">按钮名称</param>
    /// <param name="buttonCallback">点击按钮回调</param>
    public void Show(bool isShow, string title, string content, string buttonName, Action buttonCallback = null)
    {
        // The base overload runs first. With isShow false it clears the callbacks before the new
        // one is stored, so the box ends hidden but still holds buttonCallback.
        Show(isShow);

        txt_Title.text = title;
        txt_Content.text = content;
        txt_Button.text = buttonName;

        // Only the single-button callback is set here; the left and right callbacks stay as they
        // were, which is null after any close.
        _buttonCallback = buttonCallback;

        // Which buttons are visible decides which click handler can fire, matching the callback
        // just stored.
        btn_Button.gameObject.SetActive(true);
        btn_LeftButton.gameObject.SetActive(false);
        btn_RightButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示双按键的消息框
    /// </summary>
    /// <param name="isShow">是否开启页面</param>
    /// <param name="title">标题</param>
    /// <param name="content">文本</param>
    /// <param name="leftButtonName">左按钮名称</param>
    /// <param name="rightButtonName">右按钮名称</param>
    /// <param name="leftButtonCallback">点击左按钮回调</param>
    /// <param name="rightButtonCallback">点击右按钮回调</param>
    public void Show(bool isShow, string title, string content, string leftButtonName, string rightButtonName, Action leftButtonCallback = null, Action rightButtonCallback = null)
    {
        // As in the single-button overload, closing clears the callbacks first and then the new
        // pair is stored.
        Show(isShow);

        txt_Title.text = title;
        txt_Content.text = content;
        txt_LeftButton.text = leftButtonName;
        txt_RightButton.text = rightButtonName;

        _leftButtonCallback = leftButtonCallback;
        _rightButtonCallback = rightButtonCallback;

        btn_Button.gameObject.SetActive(false);
        btn_LeftButton.gameObject.SetActive(true);
        btn_RightButton.gameObject.SetActive(true);
    }

    #endregion

    #region UI Event

    /// <summary>
    /// UI界面点击按钮：单按钮
    /// </summary>
    public void OnButtonClick_Button()
    {
        //先关闭再回调：回调里可以再打开消息框
        Action callback = _buttonCallback;
        // Show(false) nulls the field, so the callback must be copied first or nothing would be
        // invoked.
        Show(false);
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// UI界面点击按钮：左边的按钮
    /// </summary>
    public void OnButtonClick_Left()
    {
        //先关闭再回调：回调里可以再打开消息框
        Action callback = _leftButtonCallback;
        Show(false);
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// UI界面点击按钮：右边的按钮
    /// </summary>
    public void OnButtonClick_Right()
    {
        //先关闭再回调：回调里可以再打开消息框
        Action callback = _rightButtonCallback;
        Show(false);
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    #endregion
}
