/*
 * Plays the new-player tutorial and the airship entry. A new account goes through the guide steps
 * across several `Play` sessions, resuming at a saved step. A second account without enough
 * crystals hits the shortage path, and a finished account taps the airship. The long waits give
 * the guide's timed dialogs and camera moves time to finish before the next click.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J17 新手引导；J19 飞船
    /// </summary>
    public class TutorialTests
    {
        private const string Guide = "UISystemMain/ui_NoviceGuidance";

        [Fact]
        public void NewPlayer_GoesThroughFifteenSteps_AndResumesAtSavedStep()
        {
            using (GameRun run = new GameRun())
            {
                // The account is switched to a fresh player, so the guide starts at step 1.
                run.Settings["GAME_DEBUG_ACCOUNT"] = "20,13800000020,123456";
                // The 29 s wait lets the timed dialogs of steps 2 to 7 run before the shop button
                // is clicked.
                string first = run.Play("wait 3", "show " + Guide, "click " + Guide + "/s1_ui_PlayVideo/s1_btn_Accept", "wait 29",
                    "click " + Guide + "/s8_ui_ClickShopping/s8_ui_ShoppingButton", "wait 5", "show " + Guide,
                    "click " + Guide + "/s9_ui_Shopping/btn_ShopItem", "wait 4", "click UISystemMain/ui_BuildingEdit/ui_BuyPanel/btn_BuyConfirm", "wait 1", "show " + Guide);
                // 半途退出后重进：从保存的第 12 步继续
                string second = run.Play("wait 1", "show " + Guide, "wait 11", "tap 992 560", "wait 11", "show " + Guide, "tap 960 911", "wait 0.5");
                // 点飞船完成引导：重进后商城按钮出现
                string third = run.Play("wait 1", "show UISystemMain/ui_MainInfo/btn_Shopping");

                Assert.Contains("video: mov_NoviceGuidanceWelcome.mp4", first);
                Assert.Contains("s1_btn_Accept image=btn_Accept button", first);
                Assert.Contains("步骤2对话完成！", first);
                Assert.Contains("步骤7对话完成！", first);
                Assert.Contains("s9_txt_Name \"蘑菇屋\"", first);
                Assert.Contains("s9_txt_DialogContent \"建造蘑菇房，需要消耗部分水晶。\"", first);
                Assert.Contains("费用足够，购买建筑！", first);
                // The first session is expected to end with the step 12 building view as the last
                // dumped line.
                Assert.EndsWith("  s12_ui_InBuilding", first.TrimEnd());
                // In the resumed session no welcome video is played again.
                Assert.DoesNotContain("video:", second);
                Assert.Contains("s12_ui_InBuilding", second);
                Assert.Contains("步骤13对话完成！", second);
                Assert.Contains("步骤14相机移动完成！", second);
                Assert.Contains("s15_txt_DialogContent \"这是飞船，是我们航行宇宙的住所，进去看看吧~\"", second);
                Assert.Contains("btn_Shopping image=btn_Shopping button", third);
            }
        }

        [Fact]
        public void TooFewCrystalsAtShopItem_ShowsTipAndHelp_ThenStartsOver()
        {
            using (GameRun run = new GameRun())
            {
                // 先在别处花掉水晶：1000 - 500 - 240 - 150 = 110
                foreach (string build in new[] { "12&position=1,3", "9&position=2,8", "23&position=-1,8" })
                {
                    run.Post("build/buy", "uid=21&build_id=" + build);
                }
                run.Settings["GAME_DEBUG_ACCOUNT"] = "21,13800000021,123456";
                run.Play("wait 1", "key LeftControl", "wait 0.5");
                // At the guide's shop item the purchase is refused. Dismissing the help panel is
                // then expected to bring the guide back to its first step.
                string output = run.Play("wait 5", "click " + Guide + "/s9_ui_Shopping/btn_ShopItem", "wait 0.1", "show UISystemMain/ui_MessageTips",
                    "wait 2.5", "show UISystemMain/ui_HelpPanel", "click UISystemMain/ui_HelpPanel/ui_CrystalsHelp/btn_CrystalsIKnow", "wait 1", "show " + Guide);

                Assert.Contains("费用不足，弹出帮助面板", output);
                Assert.Contains("txt_Content \"水晶不足！\"", output);
                Assert.Contains("ui_CrystalsHelp image=spr_CrystalsHelp", output);
                // Searching only after the help dump ensures the video panel reappeared after the
                // shortage, not at the start.
                Assert.Contains("s1_ui_PlayVideo", output.Substring(output.IndexOf("ui_CrystalsHelp")));
            }
        }

        [Fact]
        public void AirshipTapAfterTutorial_ShowsTipThenLoadsPetSpace()
        {
            using (GameRun run = new GameRun())
            {
                // The pinch zooms the camera out before 1381,837 is tapped.
                string output = run.Play("wait 1", "pinch -600", "wait 1", "tap 1381 837", "wait 0.5", "show UISystemMain/ui_MessageTips", "wait 3");

                int tip = output.IndexOf("txt_Content \"即将前往宠物太空！\"");
                // `tip > 0` also rules out a missing tip (-1). The following check requires the
                // pet-space request to come after the tip.
                Assert.True(tip > 0);
                Assert.True(output.IndexOf("android: requestLoadPetSpaceProject") > tip);
            }
        }
    }
}
