/*
 * End-to-end tests that drive a running game through `GameRun` command scripts (wait, tap, click,
 * press, move, release, pinch, show) and assert on the text dump that `Play` returns. They cover
 * extending into locked ground areas, the help panels opened from the main info bar, and camera
 * zoom limits and follow-while-dragging. Several tests split or search the output by marker text,
 * so the order of `show` commands in a script matters.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J16 扩地；J18 帮助；J22 镜头
    /// </summary>
    public class MapTests
    {
        private const string PANEL = "UISystemMain/ui_ExtendGroundPanel";
        /// <summary>
        /// Each test opens the panel by tapping an area point and then sends this click to buy the
        /// area.
        /// </summary>
        private const string EXTEND = "click UISystemMain/ui_ExtendGroundPanel/img_Background/btn_Extend";
        // 默认镜头下各地块中间的屏幕点
        private const string AREA1 = "tap 486 594", AREA2 = "tap 486 324", AREA3 = "tap 756 54", AREA4 = "tap 756 864", AREA5 = "tap 1330 594", AREA16 = "tap 1600 594";

        [Fact]
        public void Extend_UnlockableArea_PaysAnimatesAndStaysUnlockedAfterRestart()
        {
            using (GameRun run = new GameRun())
            {
                // `Maps` is shown three times at growing delays so the build animation, the reward
                // and the final unlocked state are each captured.
                string output = run.Play("wait 1", AREA5, "show " + PANEL, EXTEND, "wait 0.5", "show Maps", "wait 1", "show Maps", "wait 1.5", "show UISystemMain/ui_MainInfo", "show Maps");

                Assert.Contains("txt_CostCrystals \"100\" color=green", output);
                Assert.Contains("txt_OwnCrystals \"5000\"", output);
                Assert.Contains("txt_AchievePopulation \"0\" color=green", output);
                Assert.Contains("txt_OwnPopulation \"33\"", output);
                Assert.Contains("btn_Extend image=btn_Normal_green button\n", output);
                Assert.Contains("audio: sou_Build", output);
                Assert.Contains("ani_kuodi sprite=spr_ExtendGround", output);
                Assert.Contains("rt_MoFaLi1 image=spr_MoFaLi", output);
                Assert.Contains("audio: sou_ReceiveRewards", output);
                Assert.Contains("txt_CrystalsNumber \"4900\"", output);
                // 树少了一棵；相邻的 12、16 号地块出现扩地牌；重启后仍然如此
                string[] maps = { output.Substring(output.LastIndexOf("Maps\n")), run.Play("wait 1", "show Maps") };
                foreach (string map in maps)
                {
                    // Start has 16 locked plants and 9 sale signs. Unlocking area 5 leaves 15
                    // plants, and the sign count becomes 9 − 1 + 2 (areas 12 and 16) = 10.
                    Assert.Equal(15, GameRun.Count(map, "ob_Build sprite=spr_LockedPlant"));
                    // The trailing newline pins the exact sprite name, so names such as
                    // `spr_LockedPlant15` do not match.
                    Assert.DoesNotContain("spr_LockedPlant5\n", map);
                    Assert.Equal(10, GameRun.Count(map, "ob_Sale sprite=spr_Sale"));
                }
            }
        }

        [Fact]
        public void Extend_NotUnlockableArea_Tip_AndTooFewPeople_ButtonOff()
        {
            using (GameRun run = new GameRun())
            {
                // Area 16 is tapped first and expected to be refused. Areas 1 to 4 are then
                // bought, taking crystals from 5000 to 4000 before the area 5 panel is shown.
                string output = run.Play("wait 1", AREA16, "show UISystemMain/ui_MessageTips", "show " + PANEL,
                    AREA1, EXTEND, AREA2, EXTEND, AREA3, EXTEND, AREA4, EXTEND, AREA5, "show " + PANEL);

                Assert.Contains("txt_Content \"需要先解锁相邻的土地！\"", output);
                Assert.Contains("ui_ExtendGroundPanel (inactive)", output);
                // 已解锁 4 块：需要人口 40，只有 33
                Assert.Contains("txt_CostCrystals \"500\" color=green", output);
                Assert.Contains("txt_OwnCrystals \"4000\"", output);
                Assert.Contains("txt_AchievePopulation \"40\" color=red", output);
                Assert.Contains("btn_Extend image=btn_Normal_green button=off", output);
            }
        }

        [Fact]
        public void Help_CrystalsCloseAndIKnow_ExperienceAndPopulationWhileHeld()
        {
            using (GameRun run = new GameRun())
            {
                const string HELP = "show UISystemMain/ui_HelpPanel";
                string output = run.Play("wait 1", "click UISystemMain/ui_MainInfo/img_Crystals/btn_CrystalsHelp", HELP,
                    "click UISystemMain/ui_HelpPanel/ui_CrystalsHelp/btn_CrystalsClose", HELP,
                    "click UISystemMain/ui_MainInfo/img_Crystals/btn_CrystalsHelp", "click UISystemMain/ui_HelpPanel/ui_CrystalsHelp/btn_CrystalsIKnow", HELP,
                    "press UISystemMain/ui_MainInfo/img_ExperienceBar", "wait 1", HELP, "release", HELP,
                    "press UISystemMain/ui_MainInfo/img_Population", "wait 1", HELP, "release", HELP);

                Assert.Contains("打开水晶帮助面板！\naudio: sou_PopUIPanel\nui_HelpPanel\n  ui_CrystalsHelp image=spr_CrystalsHelp", output);
                Assert.Contains("txt_CrystalsIKnow \"我知道了\"", output);
                // The crystals help image appears once, in the dump right after opening. The dumps
                // after Close and after I-Know both lack it.
                Assert.Equal(1, GameRun.Count(output, "ui_CrystalsHelp image"));
                // The exact sequence shows each help image only in the dump taken while the
                // element is held. The dumps before and after show an empty `ui_HelpPanel`.
                Assert.Contains("ui_HelpPanel\nui_HelpPanel\n  ui_ExperienceHelp image=spr_ExperienceHelp\nui_HelpPanel\nui_HelpPanel\n  ui_PopulationHelp image=spr_PopulationHelp\nui_HelpPanel\n", output);
            }
        }

        [Fact]
        public void Camera_PinchClampedTo5And16_FollowsDraggedBuilding()
        {
            using (GameRun run = new GameRun())
            {
                const string CAMP = "show Buildings/ob_BaseCamp1";
                // 基地在尺寸 8 时位于 790,358；尺寸 5 时 688,249；尺寸 16 时 875,449
                string output = run.Play("wait 1", "pinch 300", "wait 1", CAMP, "pinch 300", "wait 1", CAMP,
                    "pinch -700", "wait 1", CAMP, "pinch -700", "wait 1", CAMP);

                Assert.Equal(new[] { "688,249", "688,249", "875,449", "875,449" }, Positions(output, "ob_BaseCamp1"));

                // 长按喷泉进入编辑，拖到屏幕右边缘：镜头向右跟随
                output = run.Play("wait 1", "press 891 662", "wait 1.5", "move 900 662", "move 1850 662", "wait 2", "show Buildings");

                Assert.Matches(@"ob_Fountain\d+ at=18\d\d,6\d\d", output);
                // A negative x for the base camp means the camera scrolled right to follow the
                // dragged fountain.
                Assert.True(int.Parse(Positions(output, @"ob_BaseCamp\d+")[0].Split(',')[0]) < 0);
            }
        }

        /// <summary>
        /// `name` is used as a regex fragment, so callers may pass patterns like `\d+`. The method
        /// returns the "x,y" captures in output order, or an empty array when there is no match.
        /// </summary>
        private static string[] Positions(string output, string name)
        {
            MatchCollection matches = Regex.Matches(output, name + " at=(-?\\d+,-?\\d+)");
            string[] positions = new string[matches.Count];
            for (int i = 0; i < matches.Count; i++)
            {
                positions[i] = matches[i].Groups[1].Value;
            }
            return positions;
        }
    }
}
