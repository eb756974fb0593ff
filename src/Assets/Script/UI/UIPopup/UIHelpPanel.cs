/*
 * Toggles three independent help sub-panels, and only the crystals help plays the pop sound when
 * shown. The upgrade panel opens the crystals help from its not-enough-crystals tip. Both crystals
 * buttons hide it and then check the novice guidance step new_step_2. While that step lies from
 * Unfinished up to but not including Finished, they show the guidance at Unfinished and report
 * that step to the server.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 帮助UI
/// </summary>
public class UIHelpPanel : UIBase
{
    [SerializeField]
    private GameObject ui_ExperienceHelp;
    [SerializeField]
    private GameObject ui_PopulationHelp;
    [SerializeField]
    private GameObject ui_CrystalsHelp;


    /// <summary>
    /// 经验UI
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowExperienceHelp(bool isShow)
    {
        ui_ExperienceHelp.SetActive(isShow);
    }


    /// <summary>
    /// 人口UI
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowPopulationHelp(bool isShow)
    {
        ui_PopulationHelp.SetActive(isShow);
    }


    /// <summary>
    /// 水晶UI
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCrystalsHelp(bool isShow)
    {
        // Hiding plays no sound; showing loads the pop sound and plays it from the load callback
        // when both managers exist.
        ui_CrystalsHelp.SetActive(isShow);

        if (isShow)
        {
            //  打开UI打开特效
            if (ResourcesManager.Instance != null && AudioManager.Instance != null)
            {
                ResourcesManager.Instance.Loading<AudioClip>("Audio/GameSounds/sou_PopUIPanel", (AudioClip o) =>
                {
                    AudioManager.Instance.PlayMultipleSound(o, false, 1);
                });
            }
        }
    }


    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnButtonClick_CrystalsClose()
    {
        ShowCrystalsHelp(false);

        //  新手引导
        if (CommData.UserNewStepInfo != null && 
            CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished &&
            UISystemMain.Instance != null && UISystemMain.Instance.UINoviceGuidance != null &&
            HttpMessage.Instance != null)
        {
            // Each singleton used here is null-checked first.
            UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.Unfinished);
            HttpMessage.Instance.NewStep(ENoviceGuidanceStep.Unfinished);
        }
    }




    /// <summary>
    /// 点击我知道了按钮
    /// </summary>
    public void OnButtonClick_CrystalsIKnow()
    {
        ShowCrystalsHelp(false);

        //  新手引导
        if (CommData.UserNewStepInfo != null &&
            CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished &&
            UISystemMain.Instance != null && UISystemMain.Instance.UINoviceGuidance != null &&
            HttpMessage.Instance != null)
        {
            // This button and the close button run identical code.
            UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.Unfinished);
            HttpMessage.Instance.NewStep(ENoviceGuidanceStep.Unfinished);
        }
    }
}
