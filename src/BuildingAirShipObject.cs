/*
 * Places the air ship building at a fixed world position and ties it to the novice guidance flow.
 * Init shows a pointing-hand animation during the late guidance steps. OnTap either completes
 * guidance or, once guidance is done or absent, shows a tip whose callback starts the pet space
 * project load.
 */
using UnityEngine;

public class BuildingAirShipObject : BuildingCommunityObject
{
    public override void Init(BuildingObjectManager manager, int id, EBuildings mark, Vector3Int position)
    {
        base.Init(manager, id, mark, position);
        gameObject.transform.position = CommData.AirShipPositionWorld;
        // Steps compare as ints, so the hand shows for any step from S14_ToBaseCamp up to but not
        // including Finished.
        if(CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.S14_ToBaseCamp && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            ShowDeicticHandAnimation(true);
        }
    }
    public override void OnTap()
    {
        // Only steps S14_ToBaseCamp through S15_InBaseCamp inclusive complete guidance here, and
        // only if the UI and HTTP singletons all exist.
        if(CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2>= (int)ENoviceGuidanceStep.S14_ToBaseCamp && CommData.UserNewStepInfo.new_step_2 <= (int)ENoviceGuidanceStep.S15_InBaseCamp &&
            UISystemMain.Instance != null && UISystemMain.Instance.UINoviceGuidance != null && HttpMessage.Instance != null)
        {
            UISystemMain.Instance.UINoviceGuidance.Show(ENoviceGuidanceStep.Finished);
            HttpMessage.Instance.NewStep(ENoviceGuidanceStep.Finished);
        }
        // Missing step info counts the same as finished guidance, so the tip still shows.
        if (CommData.UserNewStepInfo == null || (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 == (int)ENoviceGuidanceStep.Finished))
        {
            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMessageTips != null)
            {
                UISystemMain.Instance.UIMessageTips.Show(true, ETipsContent.LoadPetSpaceProject.GetContent (), ETipsType.Normal, 2f, () =>
                {
                    GameManager.Instance.StartInnerCoroutine(GameManager.Instance.SDKRequest_LoadPetSpaceProject());
                },true, 0.5f);
            }
        }
    }

}
