/*
 * Drives building scenarios, each against a fresh in-process server: a purchased house finishing
 * construction and paying out on tap, selecting and deselecting a building, the base camp details
 * panel, and collecting base camp production. Each test plays scripted device commands and matches
 * the printed object tree with regexes. Their (?s) flag lets .* span lines, so fragments are
 * checked in output order.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J8 建造与完工；J9 选中；J10 详情；J15 基地产出
    /// </summary>
    public class BuildingTests
    {
        private const string MAIN_INFO = "show UISystemMain/ui_MainInfo";

        [Fact]
        public void HouseUnderConstruction_FinishesThenTapFliesExpAndPopulation()
        {
            using (GameRun run = new GameRun())
            {
                // 开始前在服务器上买一座蘑菇屋（建造 10 秒），游戏加载时它正在建造
                Assert.Contains("\"status\":1", run.Post("build/buy", "uid=1&build_id=1&position=0,6"));
                // The 10-second wait covers the construction time. The shorter waits after it
                // space out the shows so the balloon, the flying reward and the updated counters
                // are captured in sequence.
                string output = run.Play("wait 1", "show Buildings", "wait 10", "show Buildings", "tap 992 560", "wait 0.1", "show Buildings",
                    "wait 1.4", "show Buildings", "wait 1.1", "show Buildings", "wait 1.5", MAIN_INFO, "tap 992 560", "wait 0.1", "show Buildings");

                Assert.Matches("(?s)ani_BuildingCloud.*txt_Time \"00:.*建筑的倒计时结束！.*ui_Finished sprite=spr_BuildFinished"
                    + ".*ani_BuildingQiQiuFlying sprite=spr_QiQiu.*rt_MoFaLi1 image=spr_MoFaLi.*txt_Number \"5\""
                    + ".*txt_ExperienceCurrentNumber \"70\".*txt_PopulationNumber \"38\".*txt_InfoName \"蘑菇屋\"", output);
                Assert.DoesNotContain("exception", output);
            }
        }

        [Fact]
        public void TapCommunityBuilding_ShowsInfo_TapMap_Deselects()
        {
            using (GameRun run = new GameRun())
            {
                string[] show = { "wait 0.1", "show Buildings/ob_PoliceOffice2/ui_Canvas", "show UISystemMain/ui_BuildingInfo", "show UISystemMain/ui_MainInfo/btn_Shopping" };
                // 1060,358 is the police office's position in the printed tree. The tap at
                // 1500,300 is the map tap that the test name says deselects, and the same four
                // steps are repeated after it.
                string output = run.Play("wait 1", "tap 1060 358", show[0], show[1], show[2], show[3], "tap 1500 300", show[0], show[1], show[2], show[3]);

                Assert.Matches("(?s)txt_InfoName \"警察局\"\\s+txt_InfoLevel \"1级\".*txt_Info \"警察局\\(1级\\)\"\\s+btn_Details image=btn_Details button"
                    + "\\s+btn_Upgrade image=btn_Upgrade button\\s+btn_Shopping \\(inactive\\).*ui_Canvas\\s+ui_Timer\\s+ui_BuildingInfo \\(inactive\\)\\s+btn_Shopping image=btn_Shopping button", output);
            }
        }

        [Fact]
        public void BaseCampDetails_ShowsCrystalsAndPopulation_CloseRestoresSelection()
        {
            using (GameRun run = new GameRun())
            {
                const string PANEL = "UISystemMain/ui_BuildingDetailsPanel";
                // Tapping 790,358 selects the base camp. After the details panel closes, the
                // building info must still show the base camp.
                string output = run.Play("wait 1", "tap 790 358", "wait 0.1", "click UISystemMain/ui_BuildingInfo/btn_Details", "wait 0.1",
                    "show " + PANEL, "click " + PANEL + "/btn_Close", "wait 0.1", "show " + PANEL, "show UISystemMain/ui_BuildingInfo");

                Assert.Matches("(?s)txt_Name \"基地\"\\s+txt_Level \"LV2\"\\s+img_Icon image=icon_BaseCamp\\s+ui_Item3"
                    + "\\s+txt_Item3_Describe \"家园的中心，会不断产出水晶。\"\\s+txt_Item3_Crystals \"30\"\\s+txt_Item3_Population \"15\""
                    + ".*ui_BuildingDetailsPanel \\(inactive\\)\\s+ui_BuildingInfo\\s+txt_Info \"基地\\(2级\\)\"", output);
            }
        }

        [Fact]
        public void BaseCampProduce_CollectFliesCrystalsAndRestartsCountdown()
        {
            using (GameRun run = new GameRun())
            {
                const string CAMP = "Buildings/ob_BaseCamp1/ui_Canvas";
                // Waiting 21 seconds brings up the production button. Collecting adds the 30
                // crystals listed in the details test, so 5000 becomes 5030, and the countdown
                // restarts at 00:59.
                string output = run.Play("wait 21", "show " + CAMP, "click " + CAMP + "/ui_Produce", "wait 0.1", "show " + CAMP,
                    "wait 2", "show " + CAMP, MAIN_INFO);

                Assert.Matches("(?s)ui_Produce image=spr_ProduceCrystals button.*收到消息1.*rt_ShuiJing1 image=spr_ShuiJing"
                    + ".*txt_Time \"00:59\".*txt_CrystalsNumber \"5030\"", output);
            }
        }
    }
}
