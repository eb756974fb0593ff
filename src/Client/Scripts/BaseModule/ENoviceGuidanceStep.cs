/// <summary>
/// 新手引导步骤：数值与服务器的 new_step_2 一致
/// </summary>
public enum ENoviceGuidanceStep
{
    Unfinished = 0,         //未开始
    S1_PlayVideo = 1,       //播放视频
    S2_XQDialogue = 2,
    S3_TZDialogue = 3,
    S4_XQDialogue = 4,
    S5_TZDialogue = 5,
    S6_XQDialogue = 6,
    S7_TZDialogue = 7,
    S8_ClickShopping = 8,   //点击商店
    S9_Shopping = 9,        //购买
    S10_ShowHelp = 10,      //帮助
    S11_EditingBuild = 11,  //放置建筑
    S12_InBuilding = 12,    //建造中
    S13_BuildFinish = 13,   //建造完成
    S14_ToBaseCamp = 14,    //回到基地
    S15_InBaseCamp = 15,
    Finished = 16,          //完成
}
