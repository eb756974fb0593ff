/*
 * Covers game start-up: the loading screen, debug-mode login with the initial player state and
 * map, and release-mode login through the Android host, including quitting when the host provides
 * no login. Each test plays a short `GameRun` script and inspects the dumped text.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J1 启动与加载；J2、J3 登录与启动数据
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void Start_LoadsSplashToHundredPercentThenMain()
        {
            using (GameRun run = new GameRun())
            {
                // Dumping before and after a short wait catches the bar at 0% and at 100%,
                // followed by the switch to the `Main` scene.
                string output = run.Play("show UISystemLoading", "wait 0.04", "show UISystemLoading", "wait 0.1");

                Assert.Contains("txt_Process \"加载中...0%\"", output);
                Assert.Contains("sld_Process slider=1.00", output);
                Assert.Contains("txt_Process \"加载中...100%\"", output);
                Assert.Contains("scene: Main", output);
            }
        }

        [Fact]
        public void DebugStart_LogsInAndShowsPlayerBuildingsAndLockedAreas()
        {
            using (GameRun run = new GameRun())
            {
                // `show` with no path dumps the whole scene, so all the state assertions below
                // search one dump.
                string output = run.Play("wait 1", "show");

                Assert.DoesNotContain("exception", output);
                Assert.DoesNotContain("ui_NetWaiting", output);
                Assert.Contains("txt_ExperienceLevel \"3\"", output);
                // The experience bar fill is expected at 0.17 for this account.
                Assert.Contains("img_Experience image=spr_ExperienceFill fill=0.17", output);
                Assert.Contains("txt_CrystalsNumber \"5000\"", output);
                Assert.Contains("txt_PopulationNumber \"33\"", output);
                Assert.Contains("img_BagRemind", output);
                Assert.Contains("txt_DebugInfo \"当前模式：调试模式\"", output);
                // 建筑在各自的格子上（基地 (-3,3)、警察局 (1,3)、喷泉 (-1,8)）
                Assert.Matches(@"ob_BaseCamp\d+ at=790,358", output);
                Assert.Matches(@"ob_PoliceOffice\d+ at=1060,358", output);
                Assert.Matches(@"ob_Fountain\d+ at=891,662", output);
                // For the airship only its presence is checked, not its position.
                Assert.Matches(@"ob_AirShip-1 at=", output);
                // 16 块未解锁地块，只有 1-9 可以扩地
                Assert.Equal(16, GameRun.Count(output, "ob_Build sprite=spr_LockedPlant"));
                Assert.Equal(9, GameRun.Count(output, "ob_Sale sprite=spr_Sale"));
            }
        }

        [Fact]
        public void ReleaseStart_LogsInThroughAndroidHostWithoutDebugLabel()
        {
            using (GameRun run = new GameRun())
            {
                run.Settings["GAME_ENVIRONMENT"] = "Release";
                string output = run.Play("wait 1", "show UISystemMain/ui_MainInfo");

                Assert.Contains("android: requestGetAuthTokenAndUserID", output);
                // The log line is expected to carry the user id supplied by the host and the
                // environment name.
                Assert.Contains("userid=1 environment:Release", output);
                Assert.Contains("txt_CrystalsNumber \"5000\"", output);
                Assert.DoesNotContain("txt_DebugInfo", output);
            }
        }

        [Fact]
        public void ReleaseStart_WithoutTokenAndUid_Quits()
        {
            using (GameRun run = new GameRun())
            {
                run.Settings["GAME_ENVIRONMENT"] = "Release";
                // The host login setting is replaced, and the test expects the missing token or
                // user id to lead to a quit request.
                run.Settings["GAME_ANDROID_LOGIN"] = "nothing";
                string output = run.Play("wait 1");

                Assert.Contains("CommData.Auth_token为空或者CommData.UserID为-1", output);
                Assert.Contains("android: requestUnityQuit", output);
            }
        }
    }
}
