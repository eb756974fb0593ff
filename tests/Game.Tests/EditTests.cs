/*
 * Covers editing placed buildings through the game's text device: dragging a house on the grid,
 * selling it, upgrading a community building, a house and the base camp, and the cases where an
 * upgrade is refused. Constants ending in a slash are joined directly with a button name. Some
 * tests first change server state through direct form posts, so the game loads that state when it
 * starts.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J11 移动；J12 出售；J13 升级；J14 基地升级
    /// </summary>
    public class EditTests
    {
        private const string HOUSE = "Buildings/ob_MushroomHouse3";
        private const string EDIT = "UISystemMain/ui_BuildingEdit/ui_RecyclePanel/";
        private const string UPGRADE = "UISystemMain/ui_BuildingUpgradePanel/img_Background/";
        private const string INFO_UPGRADE = "click UISystemMain/ui_BuildingInfo/btn_Upgrade";

        [Fact]
        public void LongPressHouse_MovesCellByCell_BlockedIsRed_QuitReturns_ConfirmIsKept()
        {
            using (GameRun run = new GameRun())
            {
                // At 0.6 seconds the press shows the upgrade-arrow animation on the house canvas,
                // and by 1.6 seconds edit mode shows the grid and edit panel. The house snaps to
                // grid positions: pointer 858,628 puts it at 925,695, shown red, and 1060,400 puts
                // it at 1127,425 with confirm off. Quitting returns it to 790,628.
                string output = run.Play("wait 1", "press 790 628", "wait 0.6", "show " + HOUSE + "/ui_Canvas", "wait 1", "show _GeziTmx",
                    "show UISystemMain/ui_BuildingEdit", "move 858 628", "show " + HOUSE, "move 925 628", "show " + HOUSE, "move 1060 400",
                    "show " + HOUSE, "show " + EDIT + "btn_RecycleConfirm", "move 925 628", "release", "click " + EDIT + "btn_RecycleQuit", "show " + HOUSE, "show _GeziTmx",
                    "press 790 628", "wait 1.6", "release", "click " + EDIT + "btn_RecycleConfirm", "wait 0.1", "show " + HOUSE);
                // 退出后不拖动直接确定：服务器上仍是原来的格子
                string restart = run.Play("wait 1", "show Buildings", "press 790 628", "wait 1.6", "move 925 628", "release", "click " + EDIT + "btn_RecycleConfirm", "wait 0.1");

                Assert.Matches("(?s)ani_BuildingUpgrade image=spr_UpgradeArrow.*_GeziTmx\\s+ui_BuildingEdit\\s+ui_RecyclePanel\\s+btn_RecycleRecycle.*btn_RecycleConfirm image=btn_Confirm button\\s"
                    + ".*ob_MushroomHouse3 at=925,695.*color=red.*ob_MushroomHouse3 at=992,695.*spr_MushroomHouse\\s"
                    + ".*ob_MushroomHouse3 at=1127,425.*color=red.*btn_RecycleConfirm image=btn_Confirm button=off"
                    + ".*回收编辑面板-退出！.*ob_MushroomHouse3 at=790,628.*?sprite=spr_MushroomHouse\\s.*_GeziTmx \\(inactive\\).*回收编辑面板-确定！.*ob_MushroomHouse3 at=790,628", output);
                // Any numbered house object counts, as long as one is placed at 790,628 after
                // reloading.
                Assert.Matches("ob_MushroomHouse\\d+ at=790,628", restart);
                // Reads the server's map directly: user build 2 must still be recorded at grid
                // cell x 0, y 8.
                Assert.Contains("\"user_build_id\":2,\"tmx_position\":{\"x\":0,\"y\":8", run.Post("map/init", "uid=1"));
            }
        }

        [Fact]
        public void Recycle_ShowsSalePanel_CancelBacksToEdit_SellRemovesHouse_BaseCampHasNoSell()
        {
            using (GameRun run = new GameRun())
            {
                const string PANEL = "UISystemMain/ui_RecyclePanel";
                // Closing the sale panel must fall back to the edit panel, and the second recycle
                // goes through with the sale. A long press on the base camp at 790,358 then opens
                // its edit panel.
                string output = run.Play("wait 1", "press 790 628", "wait 1.6", "release", "click " + EDIT + "btn_RecycleRecycle", "wait 0.1", "show " + PANEL,
                    "click " + PANEL + "/img_Background/btn_Close", "show UISystemMain/ui_BuildingEdit", "click " + EDIT + "btn_RecycleRecycle", "wait 0.1",
                    "click " + PANEL + "/img_Background/btn_Sell", "show " + PANEL + "/ani_ShuiJingFlying", "wait 1.5", "show " + PANEL, "show Buildings",
                    "show UISystemMain/ui_MainInfo/img_Crystals", "press 790 358", "wait 1.6", "release", "show UISystemMain/ui_BuildingEdit");

                // The sale is worth 100, so the crystal count moves from 5000 to 5100.
                Assert.Matches("(?s)txt_Title \"出售房屋\"\\s+img_Icon image=icon_MushroomHouse\\s+txt_Content \"确定要卖掉蘑菇屋吗？\".*txt_Crystals \"\\+100\""
                    + ".*ui_BuildingEdit\\s+ui_RecyclePanel\\s+btn_RecycleRecycle.*卖钱成功.*ani_ShuiJingFlying\\s+rt_ShuiJing1 image=spr_ShuiJing"
                    + ".*ui_RecyclePanel \\(inactive\\).*txt_CrystalsNumber \"5100\".*ui_BuildingEdit\\s+ui_RecyclePanel\\s+btn_RecycleQuit", output);
                // Only output after the sale message is searched, because the house was listed at
                // a position before the sale.
                Assert.DoesNotContain("ob_MushroomHouse3 at=", output.Substring(output.IndexOf("卖钱成功")));
                // The last edit panel printed is the base camp's, and it must lack a recycle
                // button.
                Assert.DoesNotContain("btn_RecycleRecycle", output.Substring(output.LastIndexOf("ui_BuildingEdit")));
            }
        }

        [Fact]
        public void UpgradeCommunity_TimerThenRewards_UpgradeHouse_CrystalsFly()
        {
            using (GameRun run = new GameRun())
            {
                const string POLICE = "Buildings/ob_PoliceOffice2";
                // The police office upgrade costs 500, taking crystals from 5000 to 4500, and runs
                // a 5-second timer. The house upgrade then runs 20 seconds, and the closing tap
                // shows the house at level 2.
                string output = run.Play("wait 1", "tap 1060 358", "wait 0.1", INFO_UPGRADE, "wait 0.1", "show UISystemMain/ui_BuildingUpgradePanel",
                    "click " + UPGRADE + "btn_Upgrade", "wait 0.1", "show " + POLICE, "show UISystemMain/ui_MainInfo/img_Crystals", "wait 5", "show " + POLICE,
                    "wait 3", "show UISystemMain/ui_MainInfo", "tap 790 628", "wait 0.1", "show " + HOUSE, "wait 20", "show " + HOUSE, "wait 1", "tap 790 628", "wait 0.1", "show " + HOUSE);

                Assert.Matches("(?s)txt_Name \"警察局\"\\s+txt_Level \"LV1 - LV2\"\\s+img_PreIcon image=icon_PoliceOffice.*txt_Experience \"\\+50\".*txt_Population \"\\+4\""
                    + ".*btn_Upgrade image=spr_UpgradeConfirmNormal button.*txt_Crystals \"-500\" color=white.*ani_BuildingCloud.*txt_Time \"00:05\".*txt_CrystalsNumber \"4500\""
                    + ".*建筑的倒计时结束！.*rt_MoFaLi1.*txt_ExperienceCurrentNumber \"100\".*txt_PopulationNumber \"37\".*btn_Shopping image=btn_Shopping button"
                    + ".*ob_MushroomHouse3.*ani_BuildingCloud.*txt_Time \"00:20\".*建筑的倒计时结束！.*ani_ShuiJingFlying\\s+rt_ShuiJing1.*txt_InfoLevel \"2级\"", output);
            }
        }

        [Fact]
        public void UpgradeBaseCamp_LevelPanelShowsLevelRewardAndUnlocks_ConfirmFliesCrystals()
        {
            using (GameRun run = new GameRun())
            {
                const string LEVEL = "UISystemMain/ui_LevelUpgradePanel";
                // Confirming the base camp upgrade opens the level panel rather than a timer. Its
                // confirm button closes it and flies the reward crystals, and the count ends at
                // 3300.
                string output = run.Play("wait 1", "tap 790 358", "wait 0.1", INFO_UPGRADE, "wait 0.1", "click " + UPGRADE + "btn_Upgrade", "wait 0.1",
                    "show " + LEVEL, "click " + LEVEL + "/img_Background/btn_Confirm", "wait 0.1", "show " + LEVEL, "show Buildings/ob_BaseCamp1/ui_Canvas",
                    "wait 1.5", "show UISystemMain/ui_MainInfo/img_Crystals");

                Assert.Matches("(?s)audio: sou_BasecampLevelUpgrade.*txt_Tips \"3\".*txt_Reward \"x300\".*img_Icon image=icon_MapleHouse.*img_Icon image=icon_Cinema"
                    + ".*img_Icon image=icon_PinkCandyTree.*ui_LevelUpgradePanel \\(inactive\\).*ani_ShuiJingFlying\\s+rt_ShuiJing1.*txt_CrystalsNumber \"3300\"", output);
            }
        }

        [Fact]
        public void Upgrade_Refused_CampTooLow_TooFewCrystals_MaxLevel()
        {
            using (GameRun run = new GameRun())
            {
                // 服务器上：警察局 3 级、基地 3 级、剩 1800 水晶
                foreach (string id in new[] { "3", "1", "3" })
                {
                    Post(run, "build/upgrade", id);
                }
                const string TIPS = "show UISystemMain/ui_MessageTips";
                // First the police office is refused because the camp level is too low, with the
                // cost shown red at -1500. Then the base camp is refused for lack of crystals and
                // the crystals help appears. Each 2.5-second wait spaces the tips apart.
                string output = run.Play("wait 1", "tap 1060 358", "wait 0.1", INFO_UPGRADE, "wait 0.1", "show " + UPGRADE + "btn_Upgrade", "click " + UPGRADE + "btn_Upgrade",
                    "wait 0.1", TIPS, "wait 2.5", "tap 790 358", "wait 0.1", INFO_UPGRADE, "wait 0.1", "click " + UPGRADE + "btn_Upgrade", "wait 0.1", TIPS, "wait 2.5",
                    "show UISystemMain/ui_HelpPanel");

                Assert.Matches("(?s)btn_Upgrade image=spr_UpgradeConfirmDisable button.*txt_Crystals \"-1500\" color=red.*txt_Content \"先去升级大本营的等级吧！\""
                    + ".*txt_Content \"水晶不足！\".*ui_CrystalsHelp image=spr_CrystalsHelp", output);

                // 收取产出攒够水晶后：基地 5 级、警察局 5 级（最高）
                for (int i = 0; i < 200; i++)
                {
                    // Two hundred production collects, each posted with user build id 0, supply
                    // the crystals for the four upgrades that follow.
                    Post(run, "build/produce", "0");
                }
                foreach (string id in new[] { "1", "1", "3", "3" })
                {
                    Post(run, "build/upgrade", id);
                }
                // At the top level the upgrade tap only shows a tip. The upgrade panel stays
                // inactive and the shopping button is shown.
                output = run.Play("wait 1", "tap 1060 358", "wait 0.1", INFO_UPGRADE, "wait 0.1", TIPS, "show UISystemMain/ui_BuildingUpgradePanel", "wait 2.5",
                    "show Buildings/ob_PoliceOffice2/ui_Canvas", "show UISystemMain/ui_MainInfo/btn_Shopping");

                Assert.Matches("(?s)txt_Content \"建筑已达到最高等级！\".*ui_BuildingUpgradePanel \\(inactive\\)\\s+ui_Canvas\\s+ui_Timer\\s+btn_Shopping image=btn_Shopping button", output);
            }
        }

        /// <summary>
        /// Sends uid 1, build index 0 and the given user build id. Asserting status 1 makes a
        /// refused server step fail during setup instead of in later output checks.
        /// </summary>
        private static void Post(GameRun run, string path, string buildId)
        {
            Assert.Contains("\"status\":1", run.Post(path, "uid=1&build_index=0&user_build_id=" + buildId));
        }
    }
}
