/*
 * Runs a fifteen-step first-run guide as a chain of UI panels on one component. Show is the single
 * entry point: it stores the step in CommData.UserNewStepInfo.new_step_2, hides every step panel
 * by calling each sN_Show_* method with false, and then shows only the requested one. Most steps
 * move on by themselves from a DOTween completion callback, a camera move or a coroutine that
 * calls Show with the next step. Steps 1, 8 and 9 wait for clicks, and step 9 branches on the
 * crystal balance. HttpMessage events drive the guide from outside: OnRefreshNoviceGuidanceEvent
 * picks the step to resume from the stored value, and OnRefreshBuyCompleteEvent is only subscribed
 * while step 11 is shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Candy;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = Candy.Debug;

/// <summary>
/// 新手指引自定义
/// </summary>
public class UINoviceGuidance : UIBase
{
    #region -- 对话文本  --
    /// <summary>
    /// 来自小趣的对话1
    /// </summary>
    private const string CONTENT_S2 = "那边好像有一只小兔子~";

    /// <summary>
    /// 来自兔子对话1
    /// </summary>
    private const string CONTENT_S3 = "呜呜呜~~~~(>_<)~~~~";

    /// <summary>
    /// 来自小趣的对话2
    /// </summary>
    private const string CONTENT_S4 = "兔子，兔子，我是小趣，你为什么哭了呢？";

    /// <summary>
    /// 来自兔子对话2
    /// </summary>
    private const string CONTENT_S5 = "小趣，我的蘑菇房被毁了，你们愿意帮我建造一个蘑菇房么？";

    /// <summary>
    /// 来自小趣的对话3
    /// </summary>
    private const string CONTENT_S6 = "当然愿意啦，可是我们该怎么做呢？";

    /// <summary>
    /// 来自兔子对话3
    /// </summary>
    private const string CONTENT_S7 = "首先打开商店，在商店里找到蘑菇房。";

    /// <summary>
    /// 蘑菇房介绍
    /// </summary>
    private const string CONTENT_S9 = "建造蘑菇房，需要消耗部分水晶。";

    /// <summary>
    /// 点击建筑
    /// </summary>
    private const string CONTENT_S11 = "建造成功后，你可以拖动蘑菇房进行移动，把它放在任何地方。";

    /// <summary>
    /// 建造完成
    /// </summary>
    private const string CONTENT_S13 = "蘑菇房造好了，我终于有地方住了！谢谢你小趣！";

    /// <summary>
    /// 飞船介绍
    /// </summary>
    private const string CONTENT_S15 = "这是飞船，是我们航行宇宙的住所，进去看看吧~";
    #endregion

    #region -- 对话速     --
    // 屏幕遮罩
    private const float SPEED_SCREENMASK = 1f;

    // 商城物品遮罩
    private const float SPEED_SHOPITEMMASK = 2.7f;

    // 步骤2 文字对话速度
    private const float SPEED_S2 = 3f;

    // 步骤3 文字对话速度
    private const float SPEED_S3 = 3f;

    // 步骤4 文字对话速度
    private const float SPEED_S4 = 4.5f;

    // 步骤5 文字对话速度
    private const float SPEED_S5 = 5.5f;

    // 步骤6 文字对话速度
    private const float SPEED_S6 = 4.5f;

    // 步骤7 文字对话速度
    private const float SPEED_S7 = 5f;

    // 步骤9 文字对话速度
    private const float SPEED_S9 = 4f;

    // 步骤11 文字对话速度
    private const float SPEED_S11 = 4f;

    // 步骤13 文字对话速度
    private const float SPEED_S13 = 4f;

    // 步骤14 相机移动
    private const float SPEED_S14_CAMERA = 2f;

    // 步骤15 文字对话速度
    private const float SPEED_S15 = 3f;
    #endregion

    /// <summary>
    /// Subscribes once when the component starts, so later refresh events from HttpMessage can pick
    /// and show the current step.
    /// </summary>
    private void Start()
    {
        AddEventListener();
    }

    /// <summary>
    /// Removes the handler, so the HttpMessage singleton holds no delegate to this component after
    /// it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        RemoveEventListener();
    }

    #region -- 添加/移除事件 --
    /// <summary>
    /// 添加事件
    /// </summary>
    private void AddEventListener()
    {
        // If the HttpMessage singleton does not exist yet when Start runs, no handler is attached,
        // and the guide never reacts to refresh events from then on.
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshNoviceGuidanceEvent += OnRefreshNoviceGuidance;
        }
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    private void RemoveEventListener()
    {
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshNoviceGuidanceEvent -= OnRefreshNoviceGuidance;
        }
    }

    /// <summary>
    /// Maps the stored step number to a panel. Unfinished starts at the video. A value strictly
    /// between Unfinished and Finished resumes at that step. Missing step info or Finished calls
    /// Show(Finished), which only hides panels. A stored value below Unfinished or above Finished
    /// matches no branch and leaves the panels as they are.
    /// </summary>
    private void OnRefreshNoviceGuidance()
    {
        if (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 == (int)ENoviceGuidanceStep.Unfinished)
        {
            Show(ENoviceGuidanceStep.S1_PlayVideo);
        }
        else if (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 > (int)ENoviceGuidanceStep.Unfinished && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            // The cast relies on the stored integer matching an ENoviceGuidanceStep value.
            Show((ENoviceGuidanceStep)CommData.UserNewStepInfo.new_step_2);
        }
        else if (CommData.UserNewStepInfo == null || (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 == (int)ENoviceGuidanceStep.Finished))
        {
            Show(ENoviceGuidanceStep.Finished);
        }

        // Show has already written the chosen step back into new_step_2, so this block reads the
        // new value. For example, a stored Unfinished becomes S1_PlayVideo here, which is not
        // Finished, so the shopping button is hidden.
        if (CommData.UserNewStepInfo != null)
        {
            // Once the guide is finished, the normal shopping button returns. In Release mode the
            // game background music also starts.
            if (CommData.UserNewStepInfo.new_step_2 == (int)ENoviceGuidanceStep.Finished)
            {
                // -- 显示小趣头像 --
                UISystemMain systemMain = MonoSingleton<UISystemMain>.Instance;
                if (systemMain != null && systemMain.UIMainInfo != null)
                {
                    systemMain.UIMainInfo.ShowShoppingButton(true);
                }

                // -- 播放背景音乐 --
                if (GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Release && Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    // Loading takes a callback, so the music starts whenever the clip arrives, not
                    // within this call.
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_GameBgMusic", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayBackgroundMusic(o);
                    });
                }
            }
            else
            {
                // -- 隐藏小趣头像 --
                UISystemMain systemMain = MonoSingleton<UISystemMain>.Instance;
                // While any step is in progress, the main shopping button is hidden; step 8 shows
                // its own shopping button instead.
                if (systemMain != null && systemMain.UIMainInfo != null)
                {
                    systemMain.UIMainInfo.ShowShoppingButton(false);
                }
            }
        }
    }
    #endregion

    #region -- 显示当前步骤 --
    /// <summary>
    /// 显示当前步骤
    /// </summary>
    public void Show(ENoviceGuidanceStep step = ENoviceGuidanceStep.Finished)
    {
        // The step is recorded before any panel changes, so handlers that run during the panel
        // switch already see the new step. Called with no argument, Show uses Finished, which
        // hides every step panel.
        if (CommData.UserNewStepInfo != null)
        {
            CommData.UserNewStepInfo.new_step_2 = (int)step;
        }

        if (Singleton<HttpMessage>.Instance != null)
        {
            // Removing a delegate that is not attached does nothing in C#. Unsubscribing on every
            // call and re-adding only for step 11 keeps the buy-complete handler attached at most
            // once and only during that step.
            Singleton<HttpMessage>.Instance.OnRefreshBuyCompleteEvent -= s11_OnRefreshBuildingBuyComplete;
        }

        // Each hide call kills its tweens without completing them and clears its text. This keeps
        // an OnComplete from the previous step from firing and jumping to another step after the
        // switch.
        s1_Show_PlayVideo(false);
        s2_Show_Dialogue(false);
        s3_Show_Dialogue(false);
        s4_Show_Dialogue(false);
        s5_Show_Dialogue(false);
        s6_Show_Dialogue(false);
        s7_Show_Dialogue(false);
        s8_Show_ClickShopping(false);
        s9_Show_Shopping(false);
        s10_Show_ShowHelp(false);
        s11_Show_EditingBuild(false);
        s12_Show_InBuilding(false);
        s13_Show_BuildFinish(false);
        s14_Show_ToBaseCamp(false);
        s15_Show_InBaseCamp(false);
        // Exactly one panel is re-shown. Finished shows none.
        switch (step)
        {
            // Unfinished falls through to the video, but new_step_2 keeps the Unfinished value
            // written above.
            case ENoviceGuidanceStep.Unfinished:
            case ENoviceGuidanceStep.S1_PlayVideo: s1_Show_PlayVideo(true); break;
            case ENoviceGuidanceStep.S2_XQDialogue: s2_Show_Dialogue(true); break;
            case ENoviceGuidanceStep.S3_TZDialogue: s3_Show_Dialogue(true); break;
            case ENoviceGuidanceStep.S4_XQDialogue: s4_Show_Dialogue(true); break;
            case ENoviceGuidanceStep.S5_TZDialogue: s5_Show_Dialogue(true); break;
            case ENoviceGuidanceStep.S6_XQDialogue: s6_Show_Dialogue(true); break;
            case ENoviceGuidanceStep.S7_TZDialogue: s7_Show_Dialogue(true); break;
            case ENoviceGuidanceStep.S8_ClickShopping: s8_Show_ClickShopping(true); break;
            case ENoviceGuidanceStep.S9_Shopping: s9_Show_Shopping(true); break;
            case ENoviceGuidanceStep.S10_ShowHelp: s10_Show_ShowHelp(true); break;
            // The handler for the buy-complete event is attached before the panel is shown, so a
            // purchase made on the opened buy panel is heard.
            case ENoviceGuidanceStep.S11_EditingBuild:
                {
                    if (Singleton<HttpMessage>.Instance != null)
                    {
                        Singleton<HttpMessage>.Instance.OnRefreshBuyCompleteEvent += s11_OnRefreshBuildingBuyComplete;
                    }

                    s11_Show_EditingBuild(true);
                }
                break;
            case ENoviceGuidanceStep.S12_InBuilding: s12_Show_InBuilding(true); break;
            case ENoviceGuidanceStep.S13_BuildFinish: s13_Show_BuildFinish(true); break;
            case ENoviceGuidanceStep.S14_ToBaseCamp: s14_Show_ToBaseCamp(true); break;
            case ENoviceGuidanceStep.S15_InBaseCamp: s15_Show_InBaseCamp(true); break;
            case ENoviceGuidanceStep.Finished: break;
        }
    }
    #endregion

    #region -- 步骤-1：播放视频 --
    [SerializeField]
    private GameObject s1_ui_PlayVideo = null;

    [SerializeField]
    private UIVideoPlayer s1_ui_Video = null;

    [SerializeField]
    private Button s1_btn_Accept = null;

    /// <summary>
    /// 显示步骤-1 播放视频
    /// </summary>
    public void s1_Show_PlayVideo(bool isShow)
    {
        // The video is stopped and the accept button hidden on every call. The button only comes
        // back from s1_OnVideoPlayComplete_Video.
        s1_ui_Video.Stop();
        s1_btn_Accept.gameObject.SetActive(false);
        s1_ui_PlayVideo.SetActive(isShow);

        if (isShow)
        {
            // Path.Combine may insert backslashes on Windows; replacing them with forward slashes
            // gives a URL-style path for the video player.
            s1_ui_Video.Play(Path.Combine(GlobalDefine.URL_RESOURCES_VIDEO, EVideos.mov_NoviceGuidanceWelcome.ToString() + ".mp4").Replace("\\", "/"));

            if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
            {
                // Replaces the background track with the guide music while the video plays.
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_BgMusic", (AudioClip o) =>
                {
                    Singleton<AudioManager>.Instance.PlayBackgroundMusic(o);
                });
            }
        }
    }

    /// <summary>
    /// 播放视频完成（当前步骤的视频播放完成后触发）
    /// </summary>
    public void s1_OnVideoPlayComplete_Video()
    {
        s1_btn_Accept.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击步骤-1的“接收”按钮
    /// </summary>
    public void s1_OnButtonClick_Accept()
    {
        // Moves to step 2 first, then switches the background back to the game music track.
        Show(ENoviceGuidanceStep.S2_XQDialogue);

        // -- 音频 --
        {
            if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
            {
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_GameBgMusic", (AudioClip o) =>
                {
                    Singleton<AudioManager>.Instance.PlayBackgroundMusic(o);
                });
            }
        }
    }
    #endregion

    #region -- 步骤-2：来自小趣的对话1 --
    [SerializeField]
    private GameObject s2_ui_Dialogue = null;

    [SerializeField]
    private Image s2_img_TopScreenMask = null;

    [SerializeField]
    private Image s2_img_BottomScreenMask = null;

    [SerializeField]
    private GameObject s2_ui_DialogBox = null;

    [SerializeField]
    private Text s2_txt_DialogContent = null;

    /// <summary>
    /// 显示步骤-2 来自小趣的对话1
    /// </summary>
    public void s2_Show_Dialogue(bool isShow)
    {
        // -- 屏幕遮罩 --
        {
            // Both masks are forced to alpha 0 and any running fade is killed without completing.
            // Each entry therefore starts from transparent, and a stale fade cannot start the
            // dialogue.
            s2_img_TopScreenMask.DOKill(false);
            s2_img_TopScreenMask.color = new Color(s2_img_TopScreenMask.color.r, s2_img_TopScreenMask.color.g, s2_img_TopScreenMask.color.b, 0);

            s2_img_BottomScreenMask.DOKill(false);
            s2_img_BottomScreenMask.color = new Color(s2_img_BottomScreenMask.color.r, s2_img_BottomScreenMask.color.g, s2_img_BottomScreenMask.color.b, 0);
        }

        s2_ui_DialogBox.SetActive(false);
        s2_txt_DialogContent.DOKill(false);
        s2_txt_DialogContent.text = string.Empty;
        // The panel is toggled after the reset, so a hidden panel is also left in its reset state.
        s2_ui_Dialogue.SetActive(isShow);

        if (isShow)
        {
            // -- 屏幕遮罩 --
            {
                // Only the top mask's fade carries the callback, so the dialogue starts exactly
                // once, after SPEED_SCREENMASK (1 s). The bottom fade runs alongside it with no
                // callback.
                s2_img_TopScreenMask.DOFade(1, SPEED_SCREENMASK).OnComplete(s2_OnTweenerComplete_ScreenMask);
                s2_img_BottomScreenMask.DOFade(1, SPEED_SCREENMASK);
            }
        }
    }

    /// <summary>
    /// 执行步骤-2的对话显示功能
    /// </summary>
    private void s2_OnTweenerComplete_ScreenMask()
    {
        s2_ui_DialogBox.SetActive(true);
        // DOText types the whole string over SPEED_S2 seconds, whatever its length. Step 2 alone
        // passes richText true; the later steps pass false.
        s2_txt_DialogContent.DOText(CONTENT_S2, SPEED_S2, true).OnComplete(s2_OnTweenerComplete_DialogContent);

        // -- 音频 --
        {
            if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
            {
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s2_XQDialogue", (AudioClip o) =>
                {
                    // Dialogue voice clips use PlayMultipleSound, so they play over the background
                    // music instead of replacing it.
                    Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                });
            }
        }
    }

    /// <summary>
    /// 处理步骤-2 小趣对话完成
    /// </summary>
    private void s2_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤2对话完成！");
        // Typing finishing is the only trigger that moves to step 3; the player does not click.
        Show(ENoviceGuidanceStep.S3_TZDialogue);
    }
    #endregion

    #region -- 步骤-3：来自兔子的对话1 --
    [SerializeField]
    private GameObject s3_ui_Dialogue = null;

    [SerializeField]
    private Text s3_txt_DialogContent = null;

    /// <summary>
    /// 显示步骤-3 来自兔子的对话1
    /// </summary>
    public void s3_Show_Dialogue(bool isShow)
    {
        // The running typing tween is killed before the text is cleared. Otherwise it would keep
        // writing into the cleared text and could fire its completion after the step changed.
        s3_txt_DialogContent.DOKill(false);
        s3_txt_DialogContent.text = string.Empty;
        s3_ui_Dialogue.SetActive(isShow);

        if (isShow)
        {
            // The typing speed comes from the fixed duration. For example, CONTENT_S3 types in
            // SPEED_S3 = 3 s and then chains to step 4.
            s3_txt_DialogContent.DOText(CONTENT_S3, SPEED_S3, false).OnComplete(s3_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s3_TZDialogue", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
    }

    /// <summary>
    /// 处理步骤-3 兔子对话完成
    /// </summary>
    private void s3_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤3对话完成！");
        // Continues the automatic chain to step 4.
        Show(ENoviceGuidanceStep.S4_XQDialogue);
    }
    #endregion

    #region -- 步骤-4：来自小趣的对话2 --
    [SerializeField]
    private GameObject s4_ui_Dialogue = null;

    [SerializeField]
    private Text s4_txt_DialogContent = null;

    /// <summary>
    /// 显示步骤-4 来自小趣的对话2
    /// </summary>
    public void s4_Show_Dialogue(bool isShow)
    {
        // Same reset as steps 3 and 5–7: kill, clear, then toggle the panel.
        s4_txt_DialogContent.DOKill(false);
        s4_txt_DialogContent.text = string.Empty;
        s4_ui_Dialogue.SetActive(isShow);

        if (isShow)
        {
            // CONTENT_S4 has 19 characters typed over SPEED_S4 = 4.5 s, about 4.2 characters per
            // second. When it finishes, step 5 starts.
            s4_txt_DialogContent.DOText(CONTENT_S4, SPEED_S4, false).OnComplete(s4_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s4_XQDialogue", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
    }

    /// <summary>
    /// 处理步骤-4 小趣对话完成
    /// </summary>
    private void s4_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤4对话完成！");
        // Continues the automatic chain to step 5.
        Show(ENoviceGuidanceStep.S5_TZDialogue);
    }
    #endregion

    #region -- 步骤-5：来自兔子的对话2 --
    [SerializeField]
    private GameObject s5_ui_Dialogue = null;

    [SerializeField]
    private Text s5_txt_DialogContent = null;

    /// <summary>
    /// 显示步骤-5 来自兔子的对话2
    /// </summary>
    public void s5_Show_Dialogue(bool isShow)
    {
        // The reset runs for both showing and hiding, so a hidden panel never keeps half-typed
        // text.
        s5_txt_DialogContent.DOKill(false);
        s5_txt_DialogContent.text = string.Empty;
        s5_ui_Dialogue.SetActive(isShow);

        if (isShow)
        {
            // SPEED_S5 is the longest typing time (5.5 s), given to the longest line in the chain.
            s5_txt_DialogContent.DOText(CONTENT_S5, SPEED_S5, false).OnComplete(s5_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s5_TZDialogue", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
    }

    /// <summary>
    /// 处理步骤-5 兔子对话完成
    /// </summary>
    private void s5_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤5对话完成！");
        // Continues the automatic chain to step 6.
        Show(ENoviceGuidanceStep.S6_XQDialogue);
    }
    #endregion

    #region -- 步骤-6：来自小趣的对话3 --
    [SerializeField]
    private GameObject s6_ui_Dialogue = null;

    [SerializeField]
    private Text s6_txt_DialogContent = null;

    /// <summary>
    /// 显示步骤-6 来自小趣的对话3
    /// </summary>
    public void s6_Show_Dialogue(bool isShow)
    {
        s6_txt_DialogContent.DOKill(false);
        s6_txt_DialogContent.text = string.Empty;
        s6_ui_Dialogue.SetActive(isShow);

        if (isShow)
        {
            // Typing completion leads to step 7.
            s6_txt_DialogContent.DOText(CONTENT_S6, SPEED_S6, false).OnComplete(s6_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s6_XQDialogue", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
    }

    /// <summary>
    /// 处理步骤-6 小趣对话完成
    /// </summary>
    private void s6_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤6对话完成！");
        // Continues the automatic chain to step 7.
        Show(ENoviceGuidanceStep.S7_TZDialogue);
    }
    #endregion

    #region -- 步骤-7：来自兔子的对话3 --
    [SerializeField]
    private GameObject s7_ui_Dialogue = null;

    [SerializeField]
    private Text s7_txt_DialogContent = null;

    /// <summary>
    /// 显示步骤-7 来自兔子的对话3
    /// </summary>
    public void s7_Show_Dialogue(bool isShow)
    {
        s7_txt_DialogContent.DOKill(false);
        s7_txt_DialogContent.text = string.Empty;
        s7_ui_Dialogue.SetActive(isShow);

        if (isShow)
        {
            // This is the last automatic dialogue; its completion leads to step 8, which waits for
            // a click.
            s7_txt_DialogContent.DOText(CONTENT_S7, SPEED_S7, false).OnComplete(s7_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s7_TZDialogue", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
    }

    /// <summary>
    /// 处理步骤-7 兔子对话完成
    /// </summary>
    private void s7_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤7对话完成！");
        // Ends the automatic dialogue chain.
        Show(ENoviceGuidanceStep.S8_ClickShopping);
    }
    #endregion

    #region -- 步骤-8：对话结束，引导点击商城按钮 --
    [SerializeField]
    private GameObject s8_ui_ClickShopping = null;

    [SerializeField]
    private Image s8_img_TopScreenMask = null;

    [SerializeField]
    private Image s8_img_BottomScreenMask = null;

    [SerializeField]
    private GameObject s8_ui_ShoppingButton = null;

    /// <summary>
    /// 显示步骤-8 对话结束，引导点击商城按钮
    /// </summary>
    public void s8_Show_ClickShopping(bool isShow)
    {
        // -- 屏幕遮罩 --
        {
            // Unlike step 2, the masks are reset to fully opaque (alpha 1) and then faded to 0,
            // which uncovers the screen.
            s8_img_TopScreenMask.DOKill(false);
            s8_img_TopScreenMask.color = new Color(s8_img_TopScreenMask.color.r, s8_img_TopScreenMask.color.g, s8_img_TopScreenMask.color.b, 1);

            s8_img_BottomScreenMask.DOKill(false);
            s8_img_BottomScreenMask.color = new Color(s8_img_BottomScreenMask.color.r, s8_img_BottomScreenMask.color.g, s8_img_BottomScreenMask.color.b, 1);
        }

        // The guide's shopping button stays hidden until the top mask has finished fading out.
        s8_ui_ShoppingButton.SetActive(false);
        s8_ui_ClickShopping.SetActive(isShow);

        if (isShow)
        {
            // -- 屏幕遮罩 --
            {
                // Only the top fade reports completion. After SPEED_SCREENMASK (1 s) the shopping
                // button appears.
                s8_img_TopScreenMask.DOFade(0, SPEED_SCREENMASK).OnComplete(s8_OnTweenerComplete_ScreenMask);
                s8_img_BottomScreenMask.DOFade(0, SPEED_SCREENMASK);
            }
        }
    }

    /// <summary>
    /// 执行步骤-8显示商城按钮功能
    /// </summary>
    private void s8_OnTweenerComplete_ScreenMask()
    {
        s8_ui_ShoppingButton.SetActive(true);
    }

    /// <summary>
    /// 点击步骤-8的“商城按钮”
    /// </summary>
    public void s8_OnButtonClick_Shopping()
    {
        Debug.Log("打开商城！");
        // The click moves to step 9, which shows the shop item for the guide's building.
        Show(ENoviceGuidanceStep.S9_Shopping);
    }
    #endregion

    #region -- 步骤-9：来自小趣的对话4 --
    [SerializeField]
    private GameObject s9_ui_Shopping = null;

    [SerializeField]
    private GameObject s9_ani_DeicticHand = null;

    [SerializeField]
    private Text s9_txt_Level = null;

    [SerializeField]
    private Image s9_img_Icon = null;

    [SerializeField]
    private Text s9_txt_Name = null;

    [SerializeField]
    private Text s9_txt_Counts = null;

    [SerializeField]
    private Text s9_txt_Experience = null;

    [SerializeField]
    private Text s9_txt_Population = null;

    [SerializeField]
    private Text s9_txt_Crystals = null;

    [SerializeField]
    private Image s9_img_LockMask = null;

    [SerializeField]
    private GameObject s9_ui_Dialogue = null;

    [SerializeField]
    private Text s9_txt_DialogContent = null;

    /// <summary>
    /// 显示步骤-9 来自小趣的对话4
    /// </summary>
    public void s9_Show_Shopping(bool isShow)
    {
        // On every call the lock mask returns to opaque and active, and the pointing hand is
        // hidden, so each entry replays the same reveal.
        s9_ui_Shopping.SetActive(isShow);
        s9_ani_DeicticHand.SetActive(false);
        s9_ui_Dialogue.SetActive(isShow);
        s9_img_LockMask.DOKill(false);
        s9_img_LockMask.color = new Color(s9_img_LockMask.color.r, s9_img_LockMask.color.g, s9_img_LockMask.color.b, 1);
        s9_img_LockMask.gameObject.SetActive(true);
        s9_txt_DialogContent.DOKill(false);
        s9_txt_DialogContent.text = string.Empty;

        // Item fields are filled only when the step info carries a build. Otherwise the else
        // branch writes zero placeholders. In that case no dialogue types, so the pointing hand
        // never appears.
        if (isShow && CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.build != null)
        {
            s9_txt_Level.text = CommData.UserNewStepInfo.build.unlock_camp_level.ToString();

            if (MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources != null)
            {
                // Enum.Parse throws an ArgumentException if build.mark is not an EBuildings name.
                s9_img_Icon.sprite = MonoSingleton<UISystemMain>.Instance.UIBuildingIconResources.GetIconByMarkLevel((EBuildings)System.Enum.Parse(typeof(EBuildings), CommData.UserNewStepInfo.build.mark), CommData.UserNewStepInfo.build.unlock_camp_level);
            }

            s9_txt_Name.text = CommData.UserNewStepInfo.build.name;
            // Shown as owned over maximum, for example has_num 0 and max_num 1 gives "0 / 1".
            s9_txt_Counts.text = CommData.UserNewStepInfo.build.has_num.ToString() + " / " + CommData.UserNewStepInfo.build.max_num.ToString();
            s9_txt_Experience.text = CommData.UserNewStepInfo.build.xp_get.ToString();
            s9_txt_Population.text = CommData.UserNewStepInfo.build.people_get.ToString();
            s9_txt_Crystals.text = CommData.UserNewStepInfo.build.shop_magic_stone_cost.ToString();

            s9_txt_DialogContent.DOText(CONTENT_S9, SPEED_S9, false).OnComplete(s9_OnTweenerComplete_DialogContent);
            // The lock mask fades over SPEED_SHOPITEMMASK (2.7 s) and is then deactivated. The
            // text finishes at SPEED_S9 (4 s), so the item is uncovered before the hand points at
            // it.
            s9_img_LockMask.DOFade(0, SPEED_SHOPITEMMASK).OnComplete(() =>
            {
                s9_img_LockMask.gameObject.SetActive(false);
            });

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s9_Shopping", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
        else
        {
            s9_txt_Level.text = "0";
            s9_txt_Name.text = "";
            s9_txt_Counts.text = "0 / 0";
            s9_txt_Experience.text = "0";
            s9_txt_Population.text = "0";
            s9_txt_Crystals.text = "0";
        }
    }

    /// <summary>
    /// 处理步骤-9 对话完毕
    /// </summary>
    private void s9_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤9对话完成！");
        // The hand is the only cue that the item can now be clicked; this step waits for
        // s9_OnButtonClick_ShopItem.
        s9_ani_DeicticHand.SetActive(true);
    }

    /// <summary>
    /// 点击步骤-9的某个物品
    /// </summary>
    public void s9_OnButtonClick_ShopItem()
    {
        // The purchase needs available crystals at least equal to the cost. For example, 100
        // available against a cost of 100 goes to step 11, and 99 goes to step 10. Missing user or
        // build data also goes to step 10.
        if (CommData.UserInfo != null && CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.build != null && CommData.UserInfo.magic_stone_available >= CommData.UserNewStepInfo.build.shop_magic_stone_cost)
        {
            Debug.Log("费用足够，购买建筑！");
            Show(ENoviceGuidanceStep.S11_EditingBuild);
        }
        else
        {
            Debug.Log("费用不足，弹出帮助面板");
            Show(ENoviceGuidanceStep.S10_ShowHelp);
        }
    }
    #endregion

    #region -- 步骤-10：帮助面板引导 --
    [SerializeField]
    private GameObject s10_ui_ShowHelp = null;
    
    /// <summary>
    /// 显示步骤-10 帮助面板引导
    /// </summary>
    public void s10_Show_ShowHelp(bool isShow)
    {
        // Nothing in this step calls Show again, so the guide stays at step 10 here.
        s10_ui_ShowHelp.SetActive(isShow);
        
        if (isShow)
        {
            UISystemMain systemMain = MonoSingleton<UISystemMain>.Instance;
            if (systemMain != null && systemMain.UIMessageTips != null && systemMain.UIHelpPanel != null)
            {
                // The error tip is shown for 2 s. Its callback then opens the crystals help panel,
                // looking up the UISystemMain instance again when it runs.
                systemMain.UIMessageTips.Show(true, ETipsContent.CrystalsNotEnough.GetContent(), ETipsType.Error, 2f, () =>
                {
                    MonoSingleton<UISystemMain>.Instance.UIHelpPanel.ShowCrystalsHelp(true);
                });
            }
        }
    }
    #endregion

    #region -- 步骤-11：拥有建筑 --
    [SerializeField]
    private GameObject s11_ui_EditingBuild = null;

    [SerializeField]
    private Image s11_img_Mask = null;

    [SerializeField]
    private GameObject s11_ui_Dialogue = null;

    [SerializeField]
    private Text s11_txt_DialogContent = null;
    
    /// <summary>
    /// 显示步骤-11 编辑建筑
    /// </summary>
    public void s11_Show_EditingBuild(bool isShow)
    {
        // The mask is turned on for both showing and hiding. It stays active until the step-11
        // dialogue finishes typing.
        s11_ui_EditingBuild.SetActive(isShow);
        s11_img_Mask.gameObject.SetActive(true);
        s11_txt_DialogContent.DOKill(false);
        s11_txt_DialogContent.text = string.Empty;
        s11_ui_Dialogue.SetActive(isShow);

        if (isShow)
        {
            s11_txt_DialogContent.DOText(CONTENT_S11, SPEED_S11, false).OnComplete(s11_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s11_EditingBuild", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }

            // The building is created at the camera centre and the buy panel is opened, but only
            // when the build data and all three singletons exist. Otherwise only the dialogue
            // runs.
            if (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.build != null && MonoSingleton<BuildingObjectManager>.Instance != null && MonoSingleton<UISystemMain>.Instance != null && MonoSingleton<UISystemMain>.Instance.UIBuildingEdit != null)
            {
                // Uses the same Enum.Parse of build.mark as step 9, with the same exception for an
                // unknown name.
                MonoSingleton<BuildingObjectManager>.Instance.OnObjectCreateInCameraCenter((EBuildings)System.Enum.Parse(typeof(EBuildings), CommData.UserNewStepInfo.build.mark));
                MonoSingleton<UISystemMain>.Instance.UIBuildingEdit.ShowBuyPanel(true, false);
            }
        }
    }

    private void s11_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤11对话完成！");
        // Typing completion removes the mask, so the building can only be worked with after the
        // text is done.
        s11_img_Mask.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新步骤-11 建筑购买完成
    /// </summary>
    private void s11_OnRefreshBuildingBuyComplete()
    {
        // This hides the step-11 overlay but does not call Show, so new_step_2 stays at step 11 as
        // far as this class is concerned.
        Debug.Log("步骤11购买完成！");
        s11_ui_EditingBuild.SetActive(false);
    }
    #endregion

    #region -- 步骤-12：建筑建造中 --
    [SerializeField]
    private GameObject s12_ui_InBuilding = null;
    
    /// <summary>
    /// 显示步骤-12 建造中
    /// </summary>
    public void s12_Show_InBuilding(bool isShow)
    {
        // Nothing in this step calls Show again, so the guide stays at step 12 here.
        s12_ui_InBuilding.SetActive(isShow);

        if (isShow)
        {
            Debug.Log("步骤12建筑建造中！");
            
            if (MonoSingleton<BuildingObjectManager>.Instance != null)
            {
                // Every mushroom house gets the pointing hand, not just the one created in step
                // 11.
                List<BuildingObjectBase> list = MonoSingleton<BuildingObjectManager>.Instance.Get(EBuildings.mushroomHouse);
                foreach (BuildingObjectBase item in list)
                {
                    item.ShowDeicticHandAnimation(true);
                }
            }
        }
    }
    #endregion

    #region -- 步骤-13：建筑完成跳动动画 --
    [SerializeField]
    private GameObject s13_ui_BuildFinish = null;

    [SerializeField]
    private GameObject s13_ui_Dialogue = null;

    [SerializeField]
    private Text s13_txt_DialogContent = null;

    /// <summary>
    /// Holds the running delay coroutine, so a later Show can stop it before it reports step 14.
    /// </summary>
    private IEnumerator s13_ie_BuildAnimationFinish;
    
    /// <summary>
    /// 显示步骤-13 建造完成
    /// </summary>
    public void s13_Show_BuildFinish(bool isShow)
    {
        s13_ui_BuildFinish.SetActive(isShow);
        s13_txt_DialogContent.DOKill(false);
        s13_txt_DialogContent.text = string.Empty;
        s13_ui_Dialogue.SetActive(isShow);

        // Stopping the coroutine on every call means that leaving step 13 within the 1.2 s delay
        // cancels both the server step report and the move to step 14.
        if (s13_ie_BuildAnimationFinish != null)
        {
            StopCoroutine(s13_ie_BuildAnimationFinish);
            s13_ie_BuildAnimationFinish = null;
        }

        if (isShow)
        {
            if (MonoSingleton<BuildingObjectManager>.Instance != null)
            {
                List<BuildingObjectBase> list = MonoSingleton<BuildingObjectManager>.Instance.Get(EBuildings.mushroomHouse);
                // Turns off the hands that step 12 turned on for the mushroom houses.
                foreach (BuildingObjectBase item in list)
                {
                    item.ShowDeicticHandAnimation(false);
                }
            }

            s13_txt_DialogContent.DOText(CONTENT_S13, SPEED_S13, false).OnComplete(s13_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s13_BuildFinish", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
    }

    private void s13_OnTweenerComplete_DialogContent()
    {
        Debug.Log("步骤13对话完成！");
        // The coroutine is stored before it starts, so s13_Show_BuildFinish can stop this exact
        // instance.
        s13_ie_BuildAnimationFinish = s13_OnAnimationComplete_BuildFinish();
        StartCoroutine(s13_ie_BuildAnimationFinish);
    }

    private IEnumerator s13_OnAnimationComplete_BuildFinish()
    {
        // Waits 1.2 s after the text has finished before moving on.
        yield return new WaitForSeconds(1.2f);
        
        if (Singleton<HttpMessage>.Instance != null)
        {
            // The server is told about step 14 before the panel changes. Without HttpMessage, both
            // calls are skipped and the guide stays at step 13.
            Singleton<HttpMessage>.Instance.NewStep(ENoviceGuidanceStep.S14_ToBaseCamp);
            Show(ENoviceGuidanceStep.S14_ToBaseCamp);
        }
    }
    #endregion

    #region -- 步骤-14：营地相机移动 --
    [SerializeField]
    private GameObject s14_ui_ToBaseCamp = null;
    
    /// <summary>
    /// 显示步骤-14 到营地引导
    /// </summary>
    public void s14_Show_ToBaseCamp(bool isShow)
    {
        s14_ui_ToBaseCamp.SetActive(isShow);

        if (MonoSingleton<CameraController>.Instance != null && MonoSingleton<CameraController>.Instance.MainCamera != null)
        {
            // Any running camera move is killed without completing, whether showing or hiding. A
            // pending move therefore cannot trigger step 15 after the step has changed.
            MonoSingleton<CameraController>.Instance.MainCamera.gameObject.transform.DOKill(false);
        }
        
        if (isShow && MonoSingleton<BuildingObjectManager>.Instance != null)
        {
            // Every airship gets the pointing hand, but only the first one in the list becomes the
            // camera target.
            List<BuildingObjectBase> list = MonoSingleton<BuildingObjectManager>.Instance.Get(EBuildings.airShip);
            foreach (BuildingObjectBase item in list)
            {
                item.ShowDeicticHandAnimation(true);
            }

            // With no airship, the camera does not move and nothing moves the guide on to step 15.
            if (list.Count > 0)
            {
                BuildingObjectBase target = list[0];
                if (MonoSingleton<CameraController>.Instance != null && MonoSingleton<CameraController>.Instance.MainCamera != null)
                {
                    Vector3 t = target.gameObject.transform.position;
                    Vector3 c = MonoSingleton<CameraController>.Instance.MainCamera.gameObject.transform.position;
                    // The camera keeps its own depth, follows the target's x, and uses the
                    // target's y divided by 1.5. For example, a target at (12, 9, 0) with the
                    // camera at z = -10 gives (12, 6, -10).
                    Vector3 v = new Vector3(t.x, t.y / 1.5f, c.z);
                    // The move takes SPEED_S14_CAMERA (2 s), and its completion shows step 15.
                    MonoSingleton<CameraController>.Instance.MainCamera.gameObject.transform.DOMove(v, SPEED_S14_CAMERA).OnComplete(s14_OnTweenerComplete_Camera);
                }
            }
        }
    }

    private void s14_OnTweenerComplete_Camera()
    {
        Debug.Log("步骤14相机移动完成！");
        Show(ENoviceGuidanceStep.S15_InBaseCamp);
    }
    #endregion

    #region -- 步骤-15：对话引导 --
    [SerializeField]
    private GameObject s15_ui_InBaseCamp = null;
    
    [SerializeField]
    private GameObject s15_ui_DialogBox = null;

    [SerializeField]
    private Text s15_txt_DialogContent = null;
    
    /// <summary>
    /// 显示步骤-15 营地中
    /// </summary>
    public void s15_Show_InBaseCamp(bool isShow)
    {
        s15_ui_InBaseCamp.SetActive(isShow);
        s15_txt_DialogContent.DOKill(false);
        s15_txt_DialogContent.text = string.Empty;
        // The same kill, clear and toggle reset is used for the dialogue box.
        s15_ui_DialogBox.SetActive(isShow);

        if (isShow)
        {
            // CONTENT_S15 types over SPEED_S15 (3 s). Its completion only logs.
            s15_txt_DialogContent.DOText(CONTENT_S15, SPEED_S15, false).OnComplete(s15_OnTweenerComplete_DialogContent);

            // -- 音频 --
            {
                if (Singleton<ResourcesManager>.Instance != null && Singleton<AudioManager>.Instance != null)
                {
                    Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/NoviceGuidanceSounds/sou_NG_s15_InBaseCamp", (AudioClip o) =>
                    {
                        Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                    });
                }
            }
        }
    }

    private void s15_OnTweenerComplete_DialogContent()
    {
        // Nothing here calls Show, so step 15 stays on screen until something else changes the
        // step.
        Debug.Log("步骤15对话完成！");
    }
    #endregion
}
